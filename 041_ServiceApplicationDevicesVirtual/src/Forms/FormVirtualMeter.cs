/*
 * Lets the user set the pressure, voltage and current that a virtual meter reports, each through a
 * slider paired with a numeric box. One handler, OnValueChanged, serves every control and the
 * timer. User edits set the baseline "Orig" values. Every 250 ms tick rewrites the sliders to the
 * baseline plus a random offset scaled by the instability percentage and by each slider's range.
 * The mChangeByInstability flag marks those timer writes, so the sliders update the reported
 * values but leave the baselines and numeric boxes alone. Pressure range and units come from the
 * meter's Pmeas, and instability and the top-most setting persist through SavedContainer<Options>.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.VirtualMeter.Classes;
using Options = ServiceApplication.Devices.VirtualMeter.Classes.Options;

namespace ServiceApplication.Devices.VirtualMeter.Forms
{
    /// <summary>
    /// Окно управления эмулятора средств измерения
    /// </summary>
    public partial class FormVirtualMeter : CustomForm
    {
        private VirtualMeter mLibObject;

        #region Переменные класса

        private double mPressureMax = 160;
        private double mPressure;
        private double mPressureMin;
        private double mCurrent;
        private double mVoltage;
        private double mPressureOrig;       // Текущее давление без изменения с учетом нестабильности
        private double mCurrentOrig;        // Текущий ток без изменения с учетом нестабильности
        private double mVoltageOrig;        // Текущее напряжение без изменения с учетом нестабильности


        private HartUnits mPressureUnits;

        private Random mRand;
        /// <summary>
        /// True only while the timer tick is writing the sliders. The slider branches check it so
        /// jitter never overwrites the baselines or the numeric boxes.
        /// </summary>
        private bool mChangeByInstability;
        /// <summary>
        /// Percent of each slider's range. It is loaded from saved options here and written back
        /// only on a close that the form does not cancel.
        /// </summary>
        private double mInstabilty;

        #endregion

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public FormVirtualMeter(VirtualMeter libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            // The same range and units setup is repeated in SetupPressure.
            mPressureUnits = mLibObject.Pmeas.UsedUnits;
            mPressureMax = mLibObject.Pmeas.URV;
            mPressureMin = mLibObject.Pmeas.LRV;

            rtbPressureValue.Maximum = mPressureMax;
            rtbPressureValue.Minimum = mPressureMin;
            numPressureValue.Maximum = Convert.ToDecimal( mPressureMax );
            numPressureValue.Minimum = Convert.ToDecimal( mPressureMin );

            // The pressure slider gets its text from a handler instead of Format, because the unit
            // name comes from the device.
            rtbPressureValue.TextNeed += new EventHandler<TextNeedEventArgs>(tbPressureValue_TextNeed);

            cbTop.Checked = SavedContainer<Options>.Instance.TopMost;

            mInstabilty = SavedContainer<Options>.Instance.Instability;

            rtbInstability.Value = mInstabilty;

            mRand = new Random();
            mChangeByInstability = false;

            // Runs from construction until a non-user close. Each tick is routed to
            // OnValueChanged.
            timerInstability.Start();

            // Each slider's start color becomes its end color at alpha 25 of 255, a faint tint of
            // the same hue.
            rtbCurrentValue.ColorStart = Color.FromArgb(25, rtbCurrentValue.ColorEnd);
            rtbVoltageValue.ColorStart = Color.FromArgb(25, rtbVoltageValue.ColorEnd);
            rtbPressureValue.ColorStart = Color.FromArgb(25, rtbPressureValue.ColorEnd);
            rtbInstability.ColorStart = Color.FromArgb(25, rtbInstability.ColorEnd);
        }

        void tbPressureValue_TextNeed(object sender, TextNeedEventArgs e)
        {
            if (sender == rtbPressureValue)
            {
                // Shows mPressure, the jittered value rather than the baseline, rounded to three
                // decimals, followed by the unit name from the HartUnits converter.
                string result = string.Format("{0} {1}", Math.Round(mPressure,3), GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureUnits));
                e.Text = result;
            }
        }

        #region Public methods

        /// <summary>
        /// These setters change only the field; no control or baseline is updated.
        /// </summary>
        public double Pressure
        {
            get { return mPressure; }
            set { mPressure = value; }
        }

        public double Current
        {
            get { return mCurrent; }
            set { mCurrent = value; }
        }

        public double Voltage
        {
            get { return mVoltage; }
            set { mVoltage = value; }
        }

        /// <summary>
        /// Нестабильность, % (сохраняется прибором при выгрузке)
        /// </summary>
        public double Instability
        {
            get { return mInstabilty; }
        }

        #endregion

        #region Private methods

        private HartUnits PressureUnits
        {
            get { return mPressureUnits; }
            set { mPressureUnits = value; }
        }

        #endregion

        /// <summary>
        /// Событие закрытия окна
        /// </summary>
        private void FormVirtualControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // User closing is refused, and ControlBox is off as well. Only other close reasons
            // reach the timer stop and the instability save.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                return;
            }

            timerInstability.Stop();
            SavedContainer<Options>.Instance.Instability = mInstabilty;
        }

        /// <summary>
        /// Обработка событий контролов
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (sender == rtbCurrentValue)
            {
                // The slider value becomes the reported current. Only a user move also makes it
                // the baseline and copies it into the numeric box.
                this.mCurrent = rtbCurrentValue.Value;
                if (!mChangeByInstability)
                {
                    mCurrentOrig = mCurrent;
                    numCurrentValue.Value = Convert.ToDecimal( mCurrentOrig );
                }
            }

            if ( sender == numCurrentValue )
            {
                // A numeric box edit changes only the baseline. The slider follows it on the next
                // timer tick.
                mCurrentOrig = Convert.ToDouble(numCurrentValue.Value);
            }

            if (sender == rtbVoltageValue)
            {
                this.mVoltage = rtbVoltageValue.Value;
                if (!mChangeByInstability)
                {
                    mVoltageOrig = mVoltage;
                    numVoltageValue.Value = Convert.ToDecimal(mVoltageOrig);
                }
            }

            if ( sender == numVoltageValue )
            {
                mVoltageOrig = Convert.ToDouble(numVoltageValue.Value);
            }

            if (sender == rtbPressureValue)
            {
                mPressure = rtbPressureValue.Value;
                if (!mChangeByInstability)
                {
                    mPressureOrig = rtbPressureValue.Value;
                    numPressureValue.Value = Convert.ToDecimal(mPressureOrig);
                }
            }

            if ( sender == numPressureValue )
            {
                mPressureOrig = Convert.ToDouble(numPressureValue.Value);
            }

            if (sender == cbTop)
            {
                // The setting is saved immediately as well as applied to the form.
                SavedContainer<Options>.Instance.TopMost = cbTop.Checked;
                this.TopMost = cbTop.Checked;
            }

            if (sender == rtbInstability)
            {
                // The tick writes mInstabilty back into this slider while the flag is set, so this
                // branch skips that echo.
                if (!mChangeByInstability)
                {
                    mInstabilty = rtbInstability.Value;
                    numInstabilityValue.Value = Convert.ToDecimal(mInstabilty);
                }
            }

            if ( sender == numInstabilityValue )
            {
                mInstabilty = Convert.ToDouble( numInstabilityValue.Value );
            }

            if (sender == timerInstability)
            {
                mChangeByInstability = true;
                // NextDouble is in [0,1), so the factor is in [-0.5,0.5), times instability/100.
                // With instability 0.1 and a 0..22 current range, the offset is at most about
                // ±0.011. With a 0..160 pressure range it is about ±0.08. One draw is shared, so
                // all three signals shift by the same fraction of their ranges.
                double randomAdded = (mRand.NextDouble() - 0.5) * mInstabilty * 0.01;

                rtbPressureValue.Value = mPressureOrig + randomAdded * (rtbPressureValue.Maximum - rtbPressureValue.Minimum);
                rtbCurrentValue.Value = mCurrentOrig + randomAdded * (rtbCurrentValue.Maximum - rtbCurrentValue.Minimum);
                rtbVoltageValue.Value = mVoltageOrig + randomAdded * (rtbVoltageValue.Maximum - rtbVoltageValue.Minimum);

                rtbInstability.Value = mInstabilty;

                // Cleared so later slider moves count as user edits and update the baselines.
                mChangeByInstability = false;
            }
        }

        /// <summary>
        /// Расчет давления от процентного значения
        /// </summary>
        private double GetPressureFromPercent(double percent, double max, double min)
        {
            // Maps a percent linearly onto the current LRV..URV range. For example, 50 percent of
            // 0..160 gives 80.
            return ((mPressureMax - mPressureMin) * percent / 100) + mPressureMin;
        }

        /// <summary>
        /// Обновление максимума и минимума для давления после конфигурирования прибора
        /// </summary>
        public void SetupPressure()
        {
            // Call this after the device is reconfigured. It refreshes units and limits but leaves
            // mPressureOrig unchanged.
            mPressureUnits = mLibObject.Pmeas.UsedUnits;
            mPressureMax = mLibObject.Pmeas.URV;
            mPressureMin = mLibObject.Pmeas.LRV;

            rtbPressureValue.Maximum = mPressureMax;
            rtbPressureValue.Minimum = mPressureMin;
            numPressureValue.Maximum = Convert.ToDecimal( mPressureMax );
            numPressureValue.Minimum = Convert.ToDecimal( mPressureMin );
        }
    }
}
