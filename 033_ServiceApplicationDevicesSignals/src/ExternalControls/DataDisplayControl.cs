/*
 * A WinForms user control that shows a tree of load points from the board's voltage or current XML
 * series, plus a button the operator presses to confirm that a requested signal has been set.
 * Other code calls QuerySignal or QuerySignalChange, which reset the wait event, clear Ready and
 * store the values to show. The 500 ms timer then reads those flags on the UI thread, enables and
 * relabels the button, and selects the point in the tree. Pressing the button sets WaitTempEvent
 * and restores Ready. Abort and ManualControlHidden also take effect only on the next timer tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard.ExternalControls
{
    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        /// <summary>
        /// Set by the button click and reset by each query, so it is the handshake with whoever
        /// waits for the operator.
        /// </summary>
        private AutoResetEvent mWaitTempEvent;
        private bool mReady;
        /// <summary>
        /// Set by QuerySignal and cleared by the timer tick, so the button and tree are only
        /// touched from the timer.
        /// </summary>
        private bool mUserQuery;
        /// <summary>
        /// Same handshake as mUserQuery, for QuerySignalChange.
        /// </summary>
        private bool mUserChangeQuery;
        private LoadPoint mShowUrv;
        private LoadPoint mShowLrv;
        private LoadPoint mShowValue;
        private LoadPoint mSignalFrom;
        private LoadPoint mSignalTo;
        private bool mQuickly;
        private bool mAbort;
        private bool mManualControlHidden;

        private TestSignalsBoard mLibObject;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bSetSignal = new System.Windows.Forms.Button();
            this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
            this.ltv1 = new LoadsTreeView();
            this.SuspendLayout();
            // 
            // bSetSignal
            // 
            this.bSetSignal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bSetSignal.Enabled = false;
            this.bSetSignal.Location = new System.Drawing.Point(0, 343);
            this.bSetSignal.Name = "bSetSignal";
            this.bSetSignal.Size = new System.Drawing.Size(603, 23);
            this.bSetSignal.TabIndex = 1;
            this.bSetSignal.Text = "Установите значение 0 Па";
            this.bSetSignal.UseVisualStyleBackColor = true;
            this.bSetSignal.Click += new System.EventHandler(this.bSetSignal_Click);
            // 
            // timerGraphicUpdate
            // 
            this.timerGraphicUpdate.Interval = 500;
            this.timerGraphicUpdate.Tick += new System.EventHandler(this.timerGraphicUpdate_Tick);
            // 
            // ltv1
            // 
            this.ltv1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltv1.Location = new System.Drawing.Point(0, 0);
            this.ltv1.Name = "ltv1";
            this.ltv1.Size = new System.Drawing.Size(603, 343);
            this.ltv1.TabIndex = 2;
            // 
            // DataDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ltv1);
            this.Controls.Add(this.bSetSignal);
            this.Name = "DataDisplayControl";
            this.Size = new System.Drawing.Size(603, 366);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Button bSetSignal;
        private System.Windows.Forms.Timer timerGraphicUpdate;
        private LoadsTreeView ltv1;

        /// <summary>
        /// The tree is filled only for the Ugen or Igen mode, and only when that mode's series
        /// exists. Otherwise the tree stays empty and PointClick is never hooked. The timer starts
        /// last, after every flag has its initial value.
        /// </summary>
        public DataDisplayControl(TestSignalsBoard libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            if (mLibObject.Mode == FunctionMode.Ugen)
            {
                if (mLibObject.Voltage.XmlLoadSeries != null)
                {
                    // The tree is built from the "range" child of the series' root element.
                    XmlNode xmlLoadSource = mLibObject.Voltage.XmlLoadSeries.DocumentElement;
                    XmlNode xmlLoadPoint = xmlLoadSource["range"];
                    ltv1.ApplyData(xmlLoadPoint);
                    ltv1.ExpandAll();
                    ltv1.PointClick += new EventHandler<PointClickEventArgs>(ltv1_PointClick);
                }
            }
            if (mLibObject.Mode == FunctionMode.Igen)
            {
                if (mLibObject.Current.XmlLoadSeries != null)
                {
                    XmlNode xmlLoadSource = mLibObject.Current.XmlLoadSeries.DocumentElement;
                    XmlNode xmlLoadPoint = xmlLoadSource["range"];
                    ltv1.ApplyData(xmlLoadPoint);
                    ltv1.ExpandAll();
                    ltv1.PointClick += new EventHandler<PointClickEventArgs>(ltv1_PointClick);
                }
            }

            mWaitTempEvent = new AutoResetEvent(false);
            mReady = true;
            mUserQuery = false;
            mUserChangeQuery = false;
            mQuickly = false;
            mAbort = false;
            timerGraphicUpdate.Start();
        }

        /// <summary>
        /// Clicks act only while the button is enabled, that is, while a query is pending. One
        /// index moves to the first point of that entry, with a second index of 0. Two indexes give
        /// the group and the point. The enumerator's current item then becomes the setup point, and
        /// its URV, LRV and "Point" sub-value are queried in its own units.
        /// </summary>
        void ltv1_PointClick(object sender, PointClickEventArgs e)
        {
            if (mLibObject.Enum != null && bSetSignal.Enabled)
            {
                if (e.Indexes.Length == 1)
                {
                    mLibObject.Enum.MoveTo(mLibObject.Enum.ReverseMode, e.Indexes[0], 0);
                }
                else
                    if (e.Indexes.Length == 2)
                    {
                        mLibObject.Enum.MoveTo(mLibObject.Enum.ReverseMode, e.Indexes[0], e.Indexes[1]);
                    }

                mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;

                QuerySignal(new LoadPoint(mLibObject.SetupPointValue.URV, mLibObject.SetupPointValue.UsedUnits),
                            new LoadPoint(mLibObject.SetupPointValue.LRV, mLibObject.SetupPointValue.UsedUnits),
                            new LoadPoint(mLibObject.SetupPointValue.SubValues["Point"].Value,
                                mLibObject.SetupPointValue.UsedUnits)
                );
            }
        }

        /// <summary>
        /// Releases the waiting side, then disables the button. This also stops tree clicks and the
        /// blinking.
        /// </summary>
        private void bSetSignal_Click(object sender, EventArgs e)
        {
            mWaitTempEvent.Set();
            mReady = true;
            bSetSignal.Enabled = false;
        }

        /// <summary>
        /// Reset clears any unconsumed Set left by an earlier click before Ready drops to false.
        /// </summary>
        public void QuerySignal(LoadPoint urv, LoadPoint lrv, LoadPoint pressure)
        {
            mUserQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;
            mShowLrv = lrv;
            mShowUrv = urv;
            mShowValue = pressure;
        }

        /// <summary>
        /// Same handshake as QuerySignal, but the next tick shows a from/to caption. The quickly
        /// flag is only stored.
        /// </summary>
        public void QuerySignalChange(LoadPoint from, LoadPoint to, bool quickly)
        {
            mUserChangeQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;
            mSignalFrom = from;
            mSignalTo = to;
            mQuickly = quickly;
        }

        /// <summary>
        /// Replacing the event means later clicks and queries use the new object.
        /// </summary>
        public AutoResetEvent WaitTempEvent
        {
            get { return mWaitTempEvent; }
            set { mWaitTempEvent = value; }
        }

        /// <summary>
        /// False from a query until the button is clicked. Abort leaves it false.
        /// </summary>
        public bool Ready
        {
            get { return mReady; }
        }

        /// <summary>
        /// Only raises a flag. The next tick disables the button but does not set the wait event.
        /// </summary>
        public void Abort()
        {
            mAbort = true;
        }

        /// <summary>
        /// While a query is pending, the text colour alternates red and blue every 500 ms, giving a
        /// one-second cycle. Once ready, a red colour is put back to the normal text colour.
        /// Queries are handled before the abort check, so if both are pending in one tick, the
        /// button ends up disabled.
        /// </summary>
        private void timerGraphicUpdate_Tick(object sender, EventArgs e)
        {
            if (bSetSignal.Enabled)
            {
                if (mReady)
                {
                    if (bSetSignal.ForeColor == Color.Red)
                        bSetSignal.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    if (bSetSignal.ForeColor == Color.Red)
                        bSetSignal.ForeColor = Color.Blue;
                    else
                        bSetSignal.ForeColor = Color.Red;
                }
            }

            if (mUserQuery)
            {
                mUserQuery = false;
                bSetSignal.Enabled = true;
                // The unit is shown by its HartUnits display name.
                bSetSignal.Text = String.Format("Угол {0} {1} установлен", mShowValue.Value,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mShowValue.Units)
                );
                // Selects only under the same mode and series condition that filled the tree in
                // the constructor.
                if (mLibObject.Mode == FunctionMode.Igen)
                {
                    if (mLibObject.Current.XmlLoadSeries != null)
                    {
                        ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);
                    }
                }
                if (mLibObject.Mode == FunctionMode.Ugen)
                {
                    if (mLibObject.Voltage.XmlLoadSeries != null)
                    {
                        ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);
                    }
                }
            }
            // No tree selection is made for a change query.
            if (mUserChangeQuery)
            {
                mUserChangeQuery = false;
                bSetSignal.Enabled = true;
                bSetSignal.Text = String.Format("Угол изменён от {0} {1} до {2} {3}", mSignalFrom.Value,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mSignalFrom.Units), mSignalTo.Value,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mSignalTo.Units)
                );
            }
            if (mAbort)
            {
                mAbort = false;
                bSetSignal.Enabled = false;
            }

            // Visibility is brought in line with the flag on every tick, so setting
            // ManualControlHidden takes effect within 500 ms.
            if (mManualControlHidden && bSetSignal.Visible)
            {
                bSetSignal.Hide();
            }
            if (!mManualControlHidden && !bSetSignal.Visible)
            {
                bSetSignal.Show();
            }
        }

        public bool ManualControlHidden
        {
            get { return mManualControlHidden; }
            set { mManualControlHidden = value; }
        }
    }
}
