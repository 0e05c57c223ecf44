/*
 * Shows a generator's load series as a tree, with a button through which an operator confirms that
 * a requested signal value has been set. A caller posts a request with QuerySignal or
 * QuerySignalChange, which only stores the values, clears mReady and resets WaitTempEvent. The 500
 * ms UI timer later picks up the request, enables and labels the button, and highlights the point
 * in the tree. A button click, or the timer itself when the manual control is hidden, sets the
 * event and restores mReady, so anyone waiting on WaitTempEvent or polling Ready sees the
 * confirmation.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using ServiceApplication.Types;
using System.Drawing;
using ServiceApplication.Devices.VirtualGen.Classes;

namespace ServiceApplication.Devices.VirtualGen.ExternalControls.Calibration
{
    [ToolboxItem(false)]
    public partial class DataDisplayControl : UserControl
    {
        /// <summary>
        /// Reset by each request and set on confirmation; being an AutoResetEvent, each Set lets
        /// one waiter through.
        /// </summary>
        private AutoResetEvent mWaitTempEvent;
        /// <summary>
        /// False from a request until its confirmation; it also drives the blinking of the button
        /// label.
        /// </summary>
        private bool mReady;
        /// <summary>
        /// Written by the request methods and cleared by the timer once handled, so each request
        /// updates the controls exactly once.
        /// </summary>
        private bool mUserQuery;
        private bool mUserChangeQuery;
        /// <summary>
        /// Copied by QuerySignal for the timer to display; the mSignal fields below serve
        /// QuerySignalChange the same way.
        /// </summary>
        private LoadPoint mShowUrv;
        private LoadPoint mShowLrv;
        private LoadPoint mShowValue;
        private LoadPoint mSignalFrom;
        private LoadPoint mSignalTo;
        private bool mQuickly;
        private bool mAbort;
        private bool mManualControlHidden;
        private VirtualGen mLibObject; 


        public DataDisplayControl(VirtualGen libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            // The tree is filled only when a series exists for the current mode; the document's
            // "range" element is the root handed to the tree, and PointClick is wired only in that
            // case.
            if ((mLibObject.Mode == GeneratorMode.Voltage) &&
                (mLibObject.Vars.Ugen.XmlLoadSeries != null))
            {
                System.Xml.XmlNode docElem = mLibObject.Ugen.XmlLoadSeries.DocumentElement;
                System.Xml.XmlNode Node = docElem["range"];
                ltv1.ApplyData(Node);
                ltv1.ExpandAll();
                ltv1.PointClick += new EventHandler<PointClickEventArgs>(ltv1_PointClick);
            }

            if ((mLibObject.Mode == GeneratorMode.Current) &&
                (mLibObject.Vars.Igen.XmlLoadSeries != null))
            {
                System.Xml.XmlNode docElem = mLibObject.Igen.XmlLoadSeries.DocumentElement;
                System.Xml.XmlNode Node = docElem["range"];
                ltv1.ApplyData(Node);
                ltv1.ExpandAll();
                ltv1.PointClick += new EventHandler<PointClickEventArgs>(ltv1_PointClick);
            }

            mWaitTempEvent = new AutoResetEvent(false);
            mReady = true;
            mUserQuery = false;
            mUserChangeQuery = false;
            mQuickly = false;
            mAbort = false;

            // From here on the timer polls the request flags every 500 ms.
            timerGraphicUpdate.Start();
        }

        private void ltv1_PointClick(object sender, PointClickEventArgs e)
        {
            // Clicks count only while a request is pending, that is, while the button is enabled.
            // A one-index click picks a top-level node and moves to its child at index 0.
            if ((mLibObject.Enum != null) && (bSetAngle.Enabled))
            {
                if (e.Indexes.Length == 1)
                    mLibObject.Enum.MoveTo(mLibObject.Enum.ReverseMode, new int[] { e.Indexes[0], 0 });
                else if (e.Indexes.Length == 2)
                    mLibObject.Enum.MoveTo(mLibObject.Enum.ReverseMode, e.Indexes[0], e.Indexes[1]);

                // The chosen point becomes the setup point, and its range and "Point" value are
                // posted as a new request, so the next tick relabels the button for that value.
                mLibObject.SetupPointValue = mLibObject.Enum.Current as Variable;

                QuerySignal(new LoadPoint(mLibObject.SetupPointValue.URV, mLibObject.SetupPointValue.UsedUnits),
                            new LoadPoint(mLibObject.SetupPointValue.LRV, mLibObject.SetupPointValue.UsedUnits),
                            new LoadPoint(mLibObject.SetupPointValue.SubValues["Point"].Value, mLibObject.SetupPointValue.UsedUnits));
            }
        }

        private void bSetSignal_Click(object sender, EventArgs e)
        {
            // Releases one waiter, marks the request as confirmed and disables the button until
            // the next request.
            mWaitTempEvent.Set();
            mReady = true;
            bSetAngle.Enabled = false;
        }

        /// <summary>
        /// Запрос значения сигнала
        /// </summary>
        public void QuerySignal(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            // No control is touched here; the timer applies the stored values on its next tick.
            mUserQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;

            mShowLrv = lrv;
            mShowUrv = urv;

            mShowValue = value;
        }

        /// <summary>
        /// Изменение значения сигнала
        /// </summary>
        public void QuerySignalChange(LoadPoint from, LoadPoint to, bool quickly)
        {
            // Uses a separate flag, so both kinds of request can be pending in the same tick; the
            // change request's label is written second and is the one shown.
            mUserChangeQuery = true;
            mWaitTempEvent.Reset();
            mReady = false;

            mSignalFrom = from;
            mSignalTo = to;
            
            mQuickly = quickly;
        }

        public AutoResetEvent WaitTempEvent
        {
            // Later resets and sets act on whatever instance is stored here.
            get { return mWaitTempEvent; }
            set { mWaitTempEvent = value; }
        }

        public bool Ready
        {
            get
            {
                return mReady;
            }
        }

        /// <summary>
        /// Принудительно прерывает ожидание нажатия кнопки.
        /// </summary>
        public void Abort()
        {
            // Only raises a flag; the button is disabled on the next tick, and WaitTempEvent is
            // not set here.
            mAbort = true;
        }

        private void timerGraphicUpdate_Tick(object sender, EventArgs e)
        {
            //рисование кнопки с указанием, что необходимо установить
            if (bSetAngle.Enabled == true)
            {
                // While a request awaits confirmation, the label alternates between red and blue
                // on every tick, so each colour lasts 500 ms.
                if (mReady)
                {
                    if (bSetAngle.ForeColor == Color.Red)
                        bSetAngle.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    if (bSetAngle.ForeColor == Color.Red)
                        bSetAngle.ForeColor = Color.Blue;
                    else
                        bSetAngle.ForeColor = Color.Red;
                }
            }

            if (mUserQuery)
            {
                mUserQuery = false;
                bSetAngle.Enabled = true;
                bSetAngle.Text = string.Format("{0} {1} установлено", mShowValue.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mShowValue.Units));

                // Repeats the constructor's condition, so a point is selected only when the tree
                // was filled.
                if (((mLibObject.Mode == GeneratorMode.Voltage) && (mLibObject.Vars.Ugen.XmlLoadSeries != null)) ||
                    ((mLibObject.Mode == GeneratorMode.Current) && (mLibObject.Vars.Igen.XmlLoadSeries != null)))
                    ltv1.SelectPoint(mShowValue, mShowLrv, mShowUrv);

                // With the button hidden the query is confirmed at once, as in the sibling
                // panels; otherwise a waiter would never be released.
                if (mManualControlHidden)
                    bSetSignal_Click(bSetAngle, EventArgs.Empty);
            }

            if (mUserChangeQuery)
            {
                mUserChangeQuery = false;
                bSetAngle.Enabled = true;
                bSetAngle.Text = string.Format("Изменёно от {0} {1} до {2} {3}", 
                    mSignalFrom.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mSignalFrom.Units),
                    mSignalTo.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mSignalTo.Units));

                // With the control hidden, the change is confirmed within this same tick.
                if (mManualControlHidden)
                    bSetSignal_Click(bSetAngle, EventArgs.Empty);
            }

            // Checked after the requests, so an abort that arrives together with a request leaves
            // the button disabled.
            if (mAbort)
            {
                mAbort = false;
                bSetAngle.Enabled = false;
            }

            // скрытие кнопки
            if (mManualControlHidden && bSetAngle.Visible)
                bSetAngle.Hide();
            
            // кнопка видна
            if (!mManualControlHidden && !bSetAngle.Visible)
                bSetAngle.Show();
        }

        /// <summary>
        /// Read only by the timer; setting it while a request is already displayed does not confirm
        /// that request; only requests handled afterwards are confirmed automatically.
        /// </summary>
        public bool ManualControlHidden
        {
            get
            {
                return mManualControlHidden;
            }
            set
            {
                mManualControlHidden = value;
            }
        }
    }
}
