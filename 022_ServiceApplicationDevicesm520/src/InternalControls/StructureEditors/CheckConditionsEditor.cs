/*
 * Edits an ArchiveCheckConditions record through the designer controls. SetValue copies the place,
 * date, temperature, humidity, atmospheric pressure and check method into the controls, and
 * GetValue builds a new record from their current values. The constructor fills the method list
 * with three ArchiveCheckMethod values and the unit list with the pressure units from
 * UnitsConvertor, preselecting kilopascals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    [ToolboxItem(false)]
    public partial class CheckConditionsEditor : UserControl
    {
        #region ---------- Construction ----------

        public CheckConditionsEditor()
        {
            InitializeComponent();

            cbCheckMethod.Items.Add(ArchiveCheckMethod.ByStandard);
            cbCheckMethod.Items.Add(ArchiveCheckMethod.ByCheckingDevice);
            cbCheckMethod.Items.Add(ArchiveCheckMethod.ByError);
            // ByStandard is preselected so GetValue returns a method even if SetValue is never
            // called.
            cbCheckMethod.SelectedItem = ArchiveCheckMethod.ByStandard;

            // Each unit UnitsConvertor returns for the pressure variable becomes one entry, in the
            // order returned.
            List<HartUnits> listUnits = new List<HartUnits>(UnitsConvertor.GetUnits(Variable.PressureId));
            foreach (HartUnits unit in listUnits)
            {
                cbAtmPressureUnits.Items.Add(unit);
            }
            cbAtmPressureUnits.SelectedItem = HartUnits.kilopascals;
        }

        #endregion

        #region ---------- Public methods ----------

        /// <summary>
        /// Метод вывода значения
        /// </summary>
        public void SetValue(ArchiveCheckConditions value)
        {
            tbPlace.Text = value.CheckPlace;
            // DateTimePicker.Value throws for dates outside its MinDate to MaxDate range.
            dtpDate.Value = value.CheckDateTime;
            // Value throws outside Minimum..Maximum; temperature and humidity keep the default
            // range 0 to 100, so the temperature minimum is lowered to fit a negative value.
            decimal temperature = Convert.ToDecimal(value.Temperature);
            if (temperature < numTemperature.Minimum)
            {
                // For -12.5 the minimum becomes -12.5, and the lowered minimum stays for later
                // calls.
                numTemperature.Minimum = temperature;
            }
            numTemperature.Value = temperature;
            // Humidity keeps the range of 0 to 100, so values outside it throw.
            numHumidity.Value = Convert.ToDecimal(value.Humidity);
            // Pressure uses the range set in the designer rather than the default.
            numAtmPressure.Value = Convert.ToDecimal(value.AtmPressure);
            cbCheckMethod.SelectedItem = value.CheckMethod;
        }

        /// <summary>
        /// Метод получения значения
        /// </summary>
        public ArchiveCheckConditions GetValue()
        {
            ArchiveCheckConditions checkStatus = new ArchiveCheckConditions();
            checkStatus.CheckPlace = tbPlace.Text;
            checkStatus.CheckDateTime = dtpDate.Value;
            // Each decimal is narrowed to float, so very precise values may be rounded in the
            // record.
            checkStatus.Temperature = Convert.ToSingle(numTemperature.Value);
            checkStatus.Humidity = Convert.ToSingle(numHumidity.Value);
            checkStatus.AtmPressure = Convert.ToSingle(numAtmPressure.Value);
            // With nothing selected, the method falls back to ByStandard.
            if (cbCheckMethod.SelectedIndex >= 0)
            {
                checkStatus.CheckMethod = (ArchiveCheckMethod)cbCheckMethod.SelectedItem;
            }
            else
            {
                checkStatus.CheckMethod = ArchiveCheckMethod.ByStandard;
            }
            return checkStatus;
        }

        #endregion
    }
}
