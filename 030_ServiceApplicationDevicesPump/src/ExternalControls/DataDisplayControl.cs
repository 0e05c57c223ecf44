/*
 * Shows a pump standard's load-point tree, a button for confirming pressure and forward/reverse
 * stroke selectors, and passes pressure requests between callers and the operator. QueryPressure
 * or QueryPressureChange stores a request, clears Ready and resets WaitTempEvent. A 500 ms timer
 * then reads those flags, writes the button text, selects the point in the tree and makes the
 * button flash. Pressing the button, or the timer itself when ManualControlHidden is set, signals
 * WaitTempEvent and sets Ready again. Clicking a tree point or changing stroke moves the pump's
 * Enum and reports the choice through CallPointSelected.
 */
namespace ServiceApplication.Devices.Pump.ExternalControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ServiceApplication.Types;

    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        /// <summary>
        /// Each query resets this event and each confirmation sets it. An AutoResetEvent releases
        /// one waiting thread per Set and then goes back to unsignalled.
        /// </summary>
        private AutoResetEvent mWaitTempEvent;
        private bool mReady;
        /// <summary>
        /// The query methods raise these two flags and leave every control alone; the timer clears
        /// them and updates the UI, up to 500 ms later.
        /// </summary>
        private bool mUserQuery;
        private bool mUserChangeQuery;
        private LoadPoint mShowUrv;
        private LoadPoint mShowLrv;
        private LoadPoint mShowValue;
        private LoadPoint mPressureFrom;
        private LoadPoint mPressureTo;
        private bool mQuickly;
        /// <summary>
        /// Starts true, so the first timer tick also disables the button.
        /// </summary>
        private bool mAbort;
        private bool mReverseStroke;
        /// <summary>
        /// When true, the button is hidden and the timer confirms each request by itself.
        /// </summary>
        private bool mManualControlHidden;
        /// <summary>
        /// False only while the timer syncs the radio buttons, so StrokeChanged ignores those
        /// programmatic changes.
        /// </summary>
        private bool mChangeStrokeEnabled;
        private Pump mLibObject;
        private IContainer components;
        private Button bSetPressure;
        private System.Windows.Forms.Timer timerGraphicUpdate;
        private LoadsTreeView ltv1;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton rbRev;
        private RadioButton rbForw;

        public DataDisplayControl(Pump libObject)
        {
            this.InitializeComponent();

            mLibObject = libObject;
            // Without a load series the tree stays empty and point clicks are never wired up.
            if (mLibObject.Vars.Pstandard.XmlLoadSeries != null)
            {
                XmlNode node = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement;
                XmlNode rangeNode = node["range"];
                ltv1.ApplyData(rangeNode);
                ltv1.ExpandAll();
                ltv1.PointClick += ltv1_PointClick;
            }
            mWaitTempEvent = new AutoResetEvent(false);
            mReady = true;
            mUserQuery = false;
            mUserChangeQuery = false;
            mQuickly = false;
            mAbort = true;
            mReverseStroke = false;
            mChangeStrokeEnabled = true;
            try
            {
                // A null load series, a missing range node or back attribute, or a value that is
                // not a boolean string throws here. The catch then disables both stroke buttons.
                XmlNode node2 = mLibObject.Vars.Pstandard.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
                rbForw.Enabled = Convert.ToBoolean(node2.Attributes["back"].Value);
            }
            catch
            {
                rbForw.Enabled = false;
            }
            rbRev.Enabled = rbForw.Enabled;
            timerGraphicUpdate.Start();
        }

        /// <summary>
        /// Acts only while a confirmation is pending (button enabled) or manual control is hidden.
        /// Indexes {2} moves to point 0 of group 2, and {2,1} moves to point 1 of group 2. Any
        /// other length moves nothing, but the current point is still queried again.
        /// </summary>
        void ltv1_PointClick(object sender, PointClickEventArgs e)
        {
            if (mLibObject.Enum != null)
            {
                if (mManualControlHidden || bSetPressure.Enabled)
                {
                    if (e.Indexes.Length == 1)
                        mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], 0);
                    else
                        if (e.Indexes.Length == 2)
                            mLibObject.Enum.MoveTo(mReverseStroke, e.Indexes[0], e.Indexes[1]);
                    mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;
                    // This only records the request; the timer shows it and selects it in the tree
                    // on its next tick.
                    QueryPressure(new LoadPoint(mLibObject.SetupPointValue.URV, mLibObject.SetupPointValue.UsedUnits),
                                  new LoadPoint(mLibObject.SetupPointValue.LRV, mLibObject.SetupPointValue.UsedUnits),
                                  new LoadPoint(mLibObject.SetupPointValue.SubValues["Point"].Value, mLibObject.SetupPointValue.UsedUnits)
                        );
                    if (mChangeStrokeEnabled)
                    {
                        mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
                    }
                }
            }
        }

        public void SetStroke(bool rev)
        {
            mReverseStroke = rev;
        }

        /// <summary>
        /// Releases one waiter and disables the button. Further point clicks are then ignored until
        /// a new request arrives, unless manual control is hidden.
        /// </summary>
        private void bSetPressure_Click(object sender, EventArgs e)
        {
            mWaitTempEvent.Set();
            mReady = true;
            bSetPressure.Enabled = false;
        }

        public void QueryPressure(LoadPoint urv, LoadPoint lrv, LoadPoint pressure)
        {
            mUserQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;
            mShowLrv = lrv;
            mShowUrv = urv;
            mShowValue = pressure;
        }

        public void QueryPressureChange(LoadPoint from, LoadPoint to, bool quickly)
        {
            mUserChangeQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;
            mPressureFrom = from;
            mPressureTo = to;
            mQuickly = quickly;
        }

        public AutoResetEvent WaitTempEvent
        {
            get { return mWaitTempEvent; }
            set { mWaitTempEvent = value; }
        }

        public bool Ready
        {
            get { return mReady; }
        }

        private void timerGraphicUpdate_Tick(object sender, EventArgs e)
        {
            //обновление кнопки в нажимном состоянии
            if (mReady)
            {
                if (bSetPressure.ForeColor == Color.Red)
                    bSetPressure.ForeColor = SystemColors.ControlText;
            }
            else
            {
                // While a request is unconfirmed, the color swaps between red and blue on each
                // tick, a one-second flash. Once Ready is set, red goes back to the normal text
                // color.
                if (bSetPressure.ForeColor == Color.Red)
                    bSetPressure.ForeColor = Color.Blue;
                else
                    bSetPressure.ForeColor = Color.Red;
            }

            //обновление пользовательских запросов
            if (mUserQuery)
            {
                mUserQuery = false;
                if (!mManualControlHidden)
                {
                    bSetPressure.Enabled = true;
                    bSetPressure.Text = string.Format("Давление {0} {1} установлено",
                                                      mShowValue.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mShowValue.Units));
                }
                if (mLibObject.Vars.Pstandard.XmlLoadSeries != null)
                {
                    ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);
                }
                // With the button hidden, the request is confirmed at once, so a waiter is
                // released within one tick with no operator action.
                if (mManualControlHidden)
                {
                    bSetPressure_Click(bSetPressure, EventArgs.Empty);
                }
            }

            //обновление запросов на установку давления
            if (mUserChangeQuery)
            {
                mUserChangeQuery = false;
                bSetPressure.Enabled = true;
                bSetPressure.Text = string.Format("Давление изменено от {0} {1} до {2} {3}",
                                                  mPressureFrom.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureFrom.Units), mPressureTo.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureTo.Units));

                // Same automatic confirmation for pressure-change requests.
                if (mManualControlHidden)
                {
                    bSetPressure_Click(bSetPressure, EventArgs.Empty);
                }
            }

            //прерывание процесса
            if (mAbort)
            {
                mAbort = false;
                bSetPressure.Enabled = false;
            }

            //переключение видимости кнопки
            if (mManualControlHidden && bSetPressure.Visible)
                bSetPressure.Hide();
            if (!mManualControlHidden && !bSetPressure.Visible)
                bSetPressure.Show();

            // These assignments raise CheckedChanged. Turning the flag off keeps them from moving
            // Enum or reporting a user selection.
            mChangeStrokeEnabled = false;
            rbForw.Checked = !mReverseStroke;
            rbRev.Checked = mReverseStroke;
            mChangeStrokeEnabled = true;
        }

        /// <summary>
        /// Takes effect only on the next timer tick, which disables the button.
        /// </summary>
        internal void Abort()
        {
            mAbort = true;
        }

        public bool ManualControlHidden
        {
            get { return mManualControlHidden; }
            set { mManualControlHidden = value; }
        }

        /// <summary>
        /// Only rbForw's CheckedChanged is wired. Because both radio buttons share one container,
        /// checking rbRev unchecks rbForw, so this handler still runs.
        /// </summary>
        private void StrokeChanged(object sender, EventArgs e)
        {
            if (mChangeStrokeEnabled)
            {
                mReverseStroke = rbRev.Checked;
                if (ltv1.SelectedNode != null && mLibObject.Enum != null)
                {
                    // A root node passes only its own index as the group. A child passes its
                    // parent's index as the group and its own index as the point.
                    if (ltv1.SelectedNode.Parent == null)
                        mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Index);
                    else
                        mLibObject.Enum.MoveTo(mReverseStroke, ltv1.SelectedNode.Parent.Index, ltv1.SelectedNode.Index);
                    mLibObject.CallPointSelected(PointSelectedSource.User, mReverseStroke);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 (30 px) holds the stroke radio buttons, row 1 gives the tree the remaining height,
        /// and row 2 (30 px) holds the button across both columns. The button starts disabled and
        /// the timer fires every 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.bSetPressure = new Button();
            this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
            this.ltv1 = new LoadsTreeView();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.rbForw = new RadioButton();
            this.rbRev = new RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bSetPressure
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.bSetPressure, 2);
            this.bSetPressure.Dock = DockStyle.Fill;
            this.bSetPressure.Enabled = false;
            this.bSetPressure.Location = new Point(3, 529);
            this.bSetPressure.Name = "bSetPressure";
            this.bSetPressure.Size = new Size(293, 24);
            this.bSetPressure.TabIndex = 1;
            this.bSetPressure.Text = "Установите значение 0 Па";
            this.bSetPressure.UseVisualStyleBackColor = true;
            this.bSetPressure.Click += new EventHandler(this.bSetPressure_Click);
            // 
            // timerGraphicUpdate
            // 
            this.timerGraphicUpdate.Interval = 500;
            this.timerGraphicUpdate.Tick += new EventHandler(this.timerGraphicUpdate_Tick);
            // 
            // ltv1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.ltv1, 2);
            this.ltv1.Dock = DockStyle.Fill;
            this.ltv1.Location = new Point(3, 33);
            this.ltv1.Name = "ltv1";
            this.ltv1.Size = new Size(293, 490);
            this.ltv1.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.bSetPressure, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.rbRev, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ltv1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rbForw, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new Size(299, 556);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // rbForw
            // 
            this.rbForw.Anchor = AnchorStyles.None;
            this.rbForw.AutoEllipsis = true;
            this.rbForw.AutoSize = true;
            this.rbForw.Checked = true;
            this.rbForw.Location = new Point(32, 6);
            this.rbForw.Name = "rbForw";
            this.rbForw.Size = new Size(85, 17);
            this.rbForw.TabIndex = 4;
            this.rbForw.TabStop = true;
            this.rbForw.Text = "Прямой ход";
            this.rbForw.UseVisualStyleBackColor = true;
            this.rbForw.CheckedChanged += new EventHandler(this.StrokeChanged);
            // 
            // rbRev
            // 
            this.rbRev.Anchor = AnchorStyles.None;
            this.rbRev.AutoEllipsis = true;
            this.rbRev.AutoSize = true;
            this.rbRev.Location = new Point(176, 6);
            this.rbRev.Name = "rbRev";
            this.rbRev.Size = new Size(96, 17);
            this.rbRev.TabIndex = 4;
            this.rbRev.Text = "Обратный ход";
            this.rbRev.UseVisualStyleBackColor = true;
            // 
            // DataDisplayControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataDisplayControl";
            this.Size = new Size(299, 556);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
