using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m530.ExternalControls.Calibration
{
    /// <summary>
    /// Окно задатчика при проверке: точки нагрузки (выбор точки щелчком), ход, выбранный
    /// поддиапазон, последнее давление и готовность (как у задатчика 025).
    /// </summary>
    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        Selroren530 mLibObject;
        LoadPoint mSelUrv, mSelLrv, mSelValue;
        bool mSelChanged;
        bool mManualControlHidden;
        bool mReverseStroke;
        bool mChangeStrokeEnabled;

        public DataDisplayControl(Selroren530 libObject)
        {
            InitializeComponent();
            mLibObject = libObject;
            Text = mLibObject.InstanceName;

            XmlNode range = null;
            if (mLibObject.Vars.Pstandard.XmlLoadSeries != null) {
                // "//range" takes the first range element anywhere in the load series.
                range = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
                ltvPoints.ApplyData(range);
                ltvPoints.ExpandAll();
            }
            // Обратный ход доступен, только если он есть в серии нагрузок.
            rbForw.Enabled = range != null && range.Attributes["back"] != null && Convert.ToBoolean(range.Attributes["back"].Value);
            // Both stroke buttons are enabled or disabled together. Without a load series both are
            // disabled.
            rbRev.Enabled = rbForw.Enabled;

            // All three start as the same 0 kPa point.
            mSelLrv = mSelUrv = mSelValue = new LoadPoint(0, HartUnits.kilopascals);
            mSelChanged = false;
            mChangeStrokeEnabled = true;
            timerUpdate.Start();
        }

        /// <summary>
        /// Only stores the points and raises the flag. The tree is updated on the next timer tick.
        /// </summary>
        public void ShowPoint(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            mSelLrv = lrv;
            mSelUrv = urv;
            mSelValue = value;
            mSelChanged = true;
        }

        public void SetStroke(bool reverse)
        {
            mReverseStroke = reverse;
        }

        public bool ManualControlHidden
        {
            get { return mManualControlHidden; }
            set
            {
                mManualControlHidden = value;
                ltvPoints.Enabled = !value;
            }
        }

        void timerUpdate_Tick(object sender, EventArgs e)
        {
            DateTime lastNotReady = mLibObject.LastNotReadyTime;
            // MinValue means no not-ready moment has been recorded yet. Otherwise the time since
            // it is shown, for example 90 s as 00:01:30. The hours field wraps at 24.
            if (lastNotReady != DateTime.MinValue) {
                TimeSpan dt = DateTime.Now.Subtract(lastNotReady);
                lStatus.Text = string.Format("{0} {1:D2}:{2:D2}:{3:D2}", mLibObject.Ready ? "Готов" : "Ожидание готовности", dt.Hours, dt.Minutes, dt.Seconds);
                lStatus.BackColor = mLibObject.Ready ? Color.LightGreen : Color.Khaki;
            } else {
                lStatus.Text = "Не готов";
                lStatus.BackColor = Color.LightGray;
            }
            if (mSelChanged) {
                mSelChanged = false;
                ltvPoints.SelectPoint(mSelValue, mSelLrv, mSelUrv);
            }
            lRange.Text = mLibObject.RangeString;
            lPressure.Text = string.Format("{0:F5}", mLibObject.Vars.Pstandard.SubValues["Value"].Value);

            // Setting Checked raises CheckedChanged. With the flag cleared, that handler neither
            // moves Enum nor reports a user selection.
            mChangeStrokeEnabled = false;
            rbForw.Checked = !mReverseStroke;
            rbRev.Checked = mReverseStroke;
            mChangeStrokeEnabled = true;
        }

        void ltvPoints_PointClick(object sender, PointClickEventArgs e)
        {
            if (mLibObject.Enum != null) {
                // One index is a top-level point, with sub-index 0. Two indexes are a nested
                // point. Any other count leaves the position unchanged.
                if (e.Indexes.Length == 1) mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], 0);
                else if (e.Indexes.Length == 2) mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], e.Indexes[1]);

                mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;
                // SetupNextPoint always runs. The selection is reported only if it succeeds and
                // the stroke is not being set by the timer.
                if (mLibObject.SetupNextPoint() && mChangeStrokeEnabled) {
                    mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
                }
            }
        }

        /// <summary>
        /// Only rbForw is subscribed. The two buttons share a container, so switching either one
        /// changes rbForw too.
        /// </summary>
        void rbForw_CheckedChanged(object sender, EventArgs e)
        {
            if (mChangeStrokeEnabled && mLibObject.Enum != null) {
                mReverseStroke = rbRev.Checked;
                if (ltvPoints.SelectedNode != null) {
                    // A root node is addressed by its own index. A child node is addressed by its
                    // parent index and its own index.
                    if (ltvPoints.SelectedNode.Parent == null)
                        mLibObject.Enum.MoveTo(mReverseStroke, ltvPoints.SelectedNode.Index);
                    else
                        mLibObject.Enum.MoveTo(mReverseStroke, ltvPoints.SelectedNode.Parent.Index, ltvPoints.SelectedNode.Index);
                    mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped first so that no tick runs while the control is being disposed.
            timerUpdate.Enabled = false;
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Timer timerUpdate;
        private TableLayoutPanel tlpMain;
        private RadioButton rbForw;
        private RadioButton rbRev;
        private LoadsTreeView ltvPoints;
        private Label lRange;
        private Label lPressure;
        private Label lStatus;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.timerUpdate = new Timer(this.components);
            this.tlpMain = new TableLayoutPanel();
            this.rbForw = new RadioButton();
            this.rbRev = new RadioButton();
            this.ltvPoints = new LoadsTreeView();
            this.lRange = new Label();
            this.lPressure = new Label();
            this.lStatus = new Label();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            this.timerUpdate.Interval = 500;
            this.timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.rbForw, 0, 0);
            this.tlpMain.Controls.Add(this.rbRev, 1, 0);
            this.tlpMain.Controls.Add(this.ltvPoints, 0, 1);
            this.tlpMain.SetColumnSpan(this.ltvPoints, 2);
            this.tlpMain.Controls.Add(this.lRange, 0, 2);
            this.tlpMain.Controls.Add(this.lPressure, 1, 2);
            this.tlpMain.Controls.Add(this.lStatus, 0, 3);
            this.tlpMain.SetColumnSpan(this.lStatus, 2);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Name = "tlpMain";
            this.rbForw.Anchor = AnchorStyles.None;
            this.rbForw.AutoSize = true;
            this.rbForw.Checked = true;
            this.rbForw.Name = "rbForw";
            this.rbForw.Text = "Прямой ход";
            this.rbForw.CheckedChanged += new EventHandler(this.rbForw_CheckedChanged);
            this.rbRev.Anchor = AnchorStyles.None;
            this.rbRev.AutoSize = true;
            this.rbRev.Name = "rbRev";
            this.rbRev.Text = "Обратный ход";
            this.ltvPoints.Dock = DockStyle.Fill;
            this.ltvPoints.Name = "ltvPoints";
            this.ltvPoints.PointClick += new EventHandler<PointClickEventArgs>(this.ltvPoints_PointClick);
            this.lRange.AutoSize = true;
            this.lRange.Name = "lRange";
            this.lPressure.AutoSize = true;
            this.lPressure.Name = "lPressure";
            this.lStatus.AutoSize = true;
            this.lStatus.Name = "lStatus";
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tlpMain);
            this.Name = "DataDisplayControl";
            this.Size = new Size(603, 366);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
