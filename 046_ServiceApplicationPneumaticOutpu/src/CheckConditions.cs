/*
 * A page where the operator sets up a check: ambient temperature, atmospheric pressure, humidity,
 * date, working medium, check site, variation method, gamma-K use, autocheck and the delay at each
 * point. Most edits are written straight into the shared
 * SavedContainer<CheckConfiguration>.Instance, and each numeric box and its track bar keep each
 * other in step. A background worker can read the ambient values from a configured measuring
 * device; any value that is present and in range is filled in and locked. Next hands the
 * configuration to the check schema and, if the stand initializes, shows HermeticTest through the
 * ControlViewer. Dispose disposes the viewer and asks the worker to cancel.
 */
using System;
using System.Drawing;
using System.Linq;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.Core.DB;
using ServiceApplication.PneumaticOutputCheck.Extensions;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Условия поверки
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class CheckConditions : System.Windows.Forms.UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// Alpha (0–255) for each track bar's start colour, so the gradient runs from a faint copy
        /// of the end colour (25/255, about 10% opacity) up to the full colour.
        /// </summary>
        public const int TRACK_BAR_ALPHA = 25;

        private LibCheck mLibObject;                // поверяющий модуль, нужен для перехода к следующей странице...
        /// <summary>
        /// Assigning a new control to this viewer shows the next page. The viewer is disposed when
        /// this page is disposed and when PrepareControlBackFromStack runs.
        /// </summary>
        private ControlViewer mControlViewer;       // специальный класс для работы со стеком контролов...
        
        /// <summary>
        /// Applies one measured value. If the point exists and lies within the numeric box's
        /// Minimum..Maximum, the value is written and both inputs are disabled so it can't be
        /// edited. Otherwise both inputs are re-enabled for manual entry. Example: pressure 750
        /// fits 620..800, so it is set and locked; 850 leaves the old value in place and editable.
        /// </summary>
        private void ViewMeasureResult(LoadPoint result, System.Windows.Forms.NumericUpDown numericUpDown, 
            RTrackBar rTrackBar, HartUnits hartUnits) {
            if (result != null && (decimal)result.Value >= numericUpDown.Minimum && (decimal)result.Value <= numericUpDown.Maximum) {
                numericUpDown.Value = (decimal)result.Value;
                numericUpDown.Enabled = false;
                rTrackBar.Enabled = false;
            } else {
                numericUpDown.Enabled = true;
                rTrackBar.Enabled = true;
            }
        }
        /// <summary>
        /// Selects the saved method only if all of its flag bits are in the schema's allowed mask;
        /// otherwise it falls back to the first item. Either assignment raises
        /// SelectedIndexChanged, which writes the choice back to the configuration, so the fallback
        /// replaces the saved method.
        /// </summary>
        private void InitComboBoxVariationComputingMethodType() {
            comboBoxVariationComputingMethodType.Items.AddRange(mLibObject.CheckSchema.AllowedVariationComputingMethodsAsObjectArray);

            if ((mLibObject.CheckSchema.VariationComputingMethodFlags & SavedContainer<CheckConfiguration>.Instance.VariationComputingMethodType) 
                == SavedContainer<CheckConfiguration>.Instance.VariationComputingMethodType) {
                    comboBoxVariationComputingMethodType.SelectedItem = SavedContainer<CheckConfiguration>.Instance.VariationComputingMethodType;
            } else {
                if (comboBoxVariationComputingMethodType.Items.Count>0) {
                    comboBoxVariationComputingMethodType.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// CancelAsync only sets a cancellation request; it does not wait for a read already
        /// running on the worker thread.
        /// </summary>
        private void BeforeDisposing() {
            mControlViewer.Dispose();
            backgroundCheckAmbientConditionsMeasurer.CancelAsync();
        }
        //---

        /// <summary>
        /// Инициализация класса...
        /// </summary>
        public CheckConditions(LibCheck libObject)
        {
            // Must run first, because every later line uses controls that it creates.
            InitializeComponent();
            mControlViewer = new ControlViewer(libObject);

            mLibObject = libObject;

            Text = "Условия поверки";
            
            // DoWork uses the device without checking for null, so the button is enabled only when
            // a device is set.
            buttonMeasureAmbientConditions.Enabled = (mLibObject.CheckSchema.AmbientConditionsMeasurer.Device!=null);
            //---
            InitComboBoxVariationComputingMethodType();

            // Replaces the designer's start colours with a translucent version of each end colour.
            tbTemperature.ColorStart = Color.FromArgb(TRACK_BAR_ALPHA, tbTemperature.ColorEnd);
            tbAtmosphericPressure.ColorStart = Color.FromArgb(TRACK_BAR_ALPHA, tbAtmosphericPressure.ColorEnd);
            tbHumidity.ColorStart = Color.FromArgb(TRACK_BAR_ALPHA, tbHumidity.ColorEnd);
            //---

            vbMedium2.SetParams(SavedContainer<CheckConfiguration>.Instance.WorkingMedium, Database.VocabularyItemTypes.Medium);
            vbCheckSite2.SetParams(SavedContainer<CheckConfiguration>.Instance.CheckSite, Database.VocabularyItemTypes.Site);

            dtpCheckDate.Value = DateTime.Now;

            // Each saved value must lie within its box's range (10–35, 620–800, 10–80), or
            // NumericUpDown throws ArgumentOutOfRangeException. Setting a value raises
            // ValueChanged, which moves the track bar and saves the value back.
            numTemperature.Value = Convert.ToDecimal(SavedContainer<CheckConfiguration>.Instance.Temperature);
            numAtmosphericPressure.Value = Convert.ToDecimal(SavedContainer<CheckConfiguration>.Instance.AtmosphericPressure);
            numHumidity.Value = Convert.ToDecimal(SavedContainer<CheckConfiguration>.Instance.Humidity);

            tbTemperature.Value = SavedContainer<CheckConfiguration>.Instance.Temperature;
            tbAtmosphericPressure.Value = SavedContainer<CheckConfiguration>.Instance.AtmosphericPressure;
            tbHumidity.Value = SavedContainer<CheckConfiguration>.Instance.Humidity;

            cbUseGammaK.Checked = SavedContainer<CheckConfiguration>.Instance.IsUseGammaK;
            // The saved delay is read before the checkbox is set, because
            // cbAutocheck_CheckedChanged resets nReadyDelay and that change overwrites ReadyDelay
            // in the configuration.
            int l_readyDelay = SavedContainer<CheckConfiguration>.Instance.ReadyDelay;
            cbAutocheck.Checked = SavedContainer<CheckConfiguration>.Instance.IsAutoCheck;
            // Restores the saved delay after the checkbox handler has reset it. Example: with
            // saved delay 30 and autocheck on, the handler sets 10 and this line puts back 30. A
            // delay outside the box's range leaves it at 10.
            if (cbAutocheck.Checked && l_readyDelay >= nReadyDelay.Minimum && l_readyDelay <= nReadyDelay.Maximum) {
                nReadyDelay.Value = l_readyDelay;
            }
        }
        //---
        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
            // Called when navigation returns to this page; disposes the viewer that held the
            // following page.
            mControlViewer.Dispose();
        }
        //---

        /// <summary>
        /// не реализован...
        /// </summary>
        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
            // ignored...
        }

        /// <summary>
        /// не реализован...
        /// </summary>
        [Obsolete("Не реализован")]
        public void InitializeData()
        {
            // ignored...
        }
        #endregion
        /// <summary>
        /// BeforeDisposing runs on every call, whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing) {
            BeforeDisposing();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //---

        void comboBoxVariationComputingMethodType_SelectedIndexChanged(object sender, EventArgs e) {
            // SelectedItem is cast to the enum; the items come from the schema's allowed-methods
            // array.
            SavedContainer<CheckConfiguration>.Instance.VariationComputingMethodType = (Check.Common.CheckMethod)comboBoxVariationComputingMethodType.SelectedItem;
        }
        //---

        void numTemperature_ValueChanged(object sender, EventArgs e) {
            // Each numeric box and its track bar update each other in their handlers. The loop
            // stops because NumericUpDown raises ValueChanged only when the new value differs from
            // the current one.
            tbTemperature.Value = Convert.ToDouble(numTemperature.Value);
            SavedContainer<CheckConfiguration>.Instance.Temperature = Convert.ToDouble(numTemperature.Value);
        }
        void tbTemperature_ValueChanged(object sender, EventArgs e) {
            numTemperature.Value = Convert.ToDecimal(tbTemperature.Value);
            SavedContainer<CheckConfiguration>.Instance.Temperature = Convert.ToDouble(tbTemperature.Value);
        }
        //---

        void numAtmosphericPressure_ValueChanged(object sender, EventArgs e) {
            tbAtmosphericPressure.Value = Convert.ToDouble(numAtmosphericPressure.Value);
            SavedContainer<CheckConfiguration>.Instance.AtmosphericPressure = Convert.ToDouble(numAtmosphericPressure.Value);
        }
        void tbAtmosphericPressure_ValueChanged(object sender, EventArgs e) {
            numAtmosphericPressure.Value = Convert.ToDecimal(tbAtmosphericPressure.Value);
            SavedContainer<CheckConfiguration>.Instance.AtmosphericPressure = Convert.ToDouble(tbAtmosphericPressure.Value);
        }
        //---        

        void numHumidity_ValueChanged(object sender, EventArgs e) {
            tbHumidity.Value = Convert.ToDouble(numHumidity.Value);
            SavedContainer<CheckConfiguration>.Instance.Humidity = Convert.ToDouble(numHumidity.Value);
        }
        void tbHumidity_ValueChanged(object sender, EventArgs e) {
            numHumidity.Value = Convert.ToDecimal(tbHumidity.Value);
            SavedContainer<CheckConfiguration>.Instance.Humidity = Convert.ToDouble(tbHumidity.Value);
        }
        //---

        void cbUseGammaK_CheckedChanged(object sender, EventArgs e) {
            SavedContainer<CheckConfiguration>.Instance.IsUseGammaK = cbUseGammaK.Checked;
        }
        //---

        void cbAutocheck_CheckedChanged(object sender, EventArgs e) {
            // The order matters. When autocheck is turned off, Minimum is lowered before Value is
            // set to 0, because setting 0 while Minimum is still 10 would throw. Each Value change
            // also saves ReadyDelay through nReadyDelay_ValueChanged.
            nReadyDelay.Enabled = cbAutocheck.Checked;
            if (cbAutocheck.Checked) {
                nReadyDelay.Value = 10;
                nReadyDelay.Minimum = 10;
            } else {
                nReadyDelay.Minimum = 0;
                nReadyDelay.Value = 0;
            }
            SavedContainer<CheckConfiguration>.Instance.IsAutoCheck = cbAutocheck.Checked;
        }
        void nReadyDelay_ValueChanged(object sender, EventArgs e) {
            SavedContainer<CheckConfiguration>.Instance.ReadyDelay = (int)nReadyDelay.Value;
        }
        //---
        
        #region bNext...

        void bNext_Click(object sender, EventArgs e) {
            // The shared configuration is assigned to the schema before the two Set calls that
            // follow. If StandInitialize returns false, no new page is shown and the operator
            // stays here.
            mLibObject.CheckSchema.CheckConfiguration = SavedContainer<CheckConfiguration>.Instance;
            mLibObject.CheckSchema.SetCheckingDevicesCheckStateData();
            mLibObject.CheckSchema.SetCheckingDeivesXmlCheckData();
            
            if (mLibObject.ObjectInstanceCollection.StandInitialize()) {
                mControlViewer.Control = new HermeticTest(mLibObject);
            }
        }

        #endregion
        //---

        #region vbMedium2...

        void vbMedium2_ValueChanged(object sender, EventArgs e) {
            SavedContainer<CheckConfiguration>.Instance.WorkingMediumId = vbMedium2.TextGuid;
            SavedContainer<CheckConfiguration>.Instance.WorkingMedium = vbMedium2.TextValue;
        }

        #endregion
        //---

        #region vbCheckSite2...
        void vbCheckSite2_ValueChanged(object sender, EventArgs e) {
            SavedContainer<CheckConfiguration>.Instance.CheckSiteId = vbCheckSite2.TextGuid;
            SavedContainer<CheckConfiguration>.Instance.CheckSite = vbCheckSite2.TextValue;
        }
        #endregion
        //---

        #region buttonMeasureAmbientConditions...

        void buttonMeasureAmbientConditions_Click(object sender, EventArgs e) {
            // The IsBusy check keeps a second click from calling RunWorkerAsync while a run is in
            // progress, which would throw InvalidOperationException. Next stays disabled until the
            // completed handler runs.
            if (!backgroundCheckAmbientConditionsMeasurer.IsBusy) {
                bNext.Enabled = false;
                backgroundCheckAmbientConditionsMeasurer.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so it touches no controls and passes its values back through
        /// e.Result. If Connect fails, Result stays null, and the completed handler then only
        /// re-enables Next.
        /// </summary>
        void backgroundCheckAmbientConditionsMeasurer_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            var l_result = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.Connect();
            if (l_result) {
                Variable l_pressureVariable = null;
                Variable l_humidityVariable = null;
                Variable l_temperatureVariable = null;
                Statuses.Instance.Show((int)ExchangeStatuses.ExecutedSuccessfully, 1, "Измерение условий окружающей среды...");
                // Each of the three signals is read only if the device lists it as supported and
                // GetValue succeeds. Otherwise its variable stays null, and ViewMeasureResult
                // leaves that input editable.
                if (mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.SupportedSignals.Contains(Variable.PressureId)) {
                    bool l_readResult = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetValue(Variable.PressureId);
                    if (l_readResult) {
                        l_pressureVariable = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetVariable(Variable.PressureId);
                    }
                }
                if (mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.SupportedSignals.Contains(Variable.HumidityId)) {
                    bool l_readResult = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetValue(Variable.HumidityId);
                    if (l_readResult) {
                        l_humidityVariable = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetVariable(Variable.HumidityId);
                    }
                }
                if (mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.SupportedSignals.Contains(Variable.TemperatureId)) {
                    bool l_readResult = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetValue(Variable.TemperatureId);
                    if (l_readResult) {
                        l_temperatureVariable = mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.GetVariable(Variable.TemperatureId);
                    }
                }
                e.Result = new AmbientConditions(l_humidityVariable, l_temperatureVariable, l_pressureVariable);
                // Disconnect runs after all reads, and only on the path where Connect succeeded.
                mLibObject.CheckSchema.AmbientConditionsMeasurer.Device.Disconnect();
                Statuses.Instance.Show((int)ExchangeStatuses.Finished, 1, "Измерение условий окружающей среды...");
            }
        }

        /// <summary>
        /// Runs on the UI thread when the worker was started from it, so controls can be updated
        /// here. Each accepted value fires ValueChanged, which syncs the track bar and saves the
        /// value into the configuration.
        /// </summary>
        void backgroundCheckAmbientConditionsMeasurer_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            if (e.Error == null && !e.Cancelled && e.Result is AmbientConditions) {
                AmbientConditions l_result = e.Result as AmbientConditions;
                ViewMeasureResult(l_result.Humidity, numHumidity, tbHumidity, HartUnits.percent);
                ViewMeasureResult(l_result.Pressure, numAtmosphericPressure, tbAtmosphericPressure, HartUnits.millimeters_of_mercury_per_0_degress_C);
                ViewMeasureResult(l_result.Temperature, numTemperature, tbTemperature, HartUnits.Celsius);
            }
            // Next is re-enabled on every outcome: error, cancellation or an empty result.
            bNext.Enabled = true;
        }

        #endregion
    }
}
