/*
 * Lets the user edit an ITransducerInfo through a form: signal type, lower and upper output-signal
 * limits, load resistance and supply voltage. The constructor builds a two-row table of signal
 * types, binds it to the combo box and then calls UpdateValues to copy the model into the
 * controls. Every control's change event goes to OnValueChanged, which writes the new value back
 * into the model and then calls CheckData to mark the two limit fields when they are equal.
 */
namespace ServiceApplication.Devices.Transducer
{
    using ServiceApplication.Hart;
    using ServiceApplication.Types;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public partial class ControlTransducerInfo : UserControl
    {
        public ControlTransducerInfo(ITransducerInfo info)
        {
            this.InitializeComponent();
            this.mInfo = info;
            TransducerSignalType signalType = info.SignalType;
            this.mSignalType = new DataTable("signalType");
            this.mSignalType.Columns.Add("type", typeof(TransducerSignalType));
            this.mSignalType.Columns.Add("name", typeof(string));
            this.mSignalType.Rows.Add(new object[] { TransducerSignalType.Current, "Ток, мА" });
            this.mSignalType.Rows.Add(new object[] { TransducerSignalType.Voltage, "Напряжение, В" });
            this.cbSignalType.Items.Clear();
            this.cbSignalType.DataSource = this.mSignalType;
            this.cbSignalType.DisplayMember = "name";
            this.cbSignalType.ValueMember = "type";
            this.cbSignalType.SelectedIndex = 0;
            this.mInfo.SignalType = signalType;
            // These calls lift the 0–20 limits that the Current selection handler may have set,
            // before UpdateValues loads the stored values.
            this.numSignalMinimum.Minimum = decimal.MinValue;
            this.numSignalMinimum.Maximum = decimal.MaxValue;
            this.numSignalMaximum.Minimum = decimal.MinValue;
            this.numSignalMaximum.Maximum = decimal.MaxValue;
            this.UpdateValues();
        }

        private void CheckData()
        {
            // An equal lower and upper limit means a zero-width signal span, so both fields are
            // marked with true; any other pair clears the mark.
            if (this.mInfo.FirstSignalValue == this.mInfo.LastSignalValue)
            {
                ControlSelectHelper.SelectControl(this.numSignalMinimum, true);
                ControlSelectHelper.SelectControl(this.numSignalMaximum, true);
            }
            else
            {
                ControlSelectHelper.SelectControl(this.numSignalMinimum, false);
                ControlSelectHelper.SelectControl(this.numSignalMaximum, false);
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (sender == this.cbSignalType)
            {
                DataRowView selectedItem = this.cbSignalType.SelectedItem as DataRowView;
                if (selectedItem != null)
                {
                    this.mInfo.SignalType = (TransducerSignalType)selectedItem["type"];
                }
                // This is a flag test, so any type with the Current bit set gets the 0–20 mA
                // range, and every other type gets −10…10 V. Narrowing a range clamps the current
                // value: a lower limit of 15 becomes 10 when switching to voltage, which raises
                // ValueChanged and updates the model.
                if ((this.mInfo.SignalType & TransducerSignalType.Current) == TransducerSignalType.Current)
                {
                    this.numSignalMaximum.Maximum = 20M;
                    this.numSignalMaximum.Minimum = 0;
                    this.numSignalMinimum.Maximum = 20M;
                    this.numSignalMinimum.Minimum = 0;
                }
                else
                {
                    this.numSignalMaximum.Maximum = 10M;
                    this.numSignalMaximum.Minimum = -10M;
                    this.numSignalMinimum.Maximum = 10M;
                    this.numSignalMinimum.Minimum = -10M;
                }
            }
            if (sender == this.numSignalMinimum)
            {
                this.mInfo.FirstSignalValue = Convert.ToDouble(this.numSignalMinimum.Value);
            }
            if (sender == this.numSignalMaximum)
            {
                this.mInfo.LastSignalValue = Convert.ToDouble(this.numSignalMaximum.Value);
            }
            if (sender == this.numResistance)
            {
                this.mInfo.Resistance = Convert.ToDouble(this.numResistance.Value);
            }
            if (sender == this.numPowerSupplyVoltage)
            {
                this.mInfo.PowerSupplyVoltage = Convert.ToDouble(this.numPowerSupplyVoltage.Value);
            }
            this.CheckData();
        }

        public void UpdateValues()
        {
            DataRowView view;
            DataRowView view2;
            // The rows are looked up by their type and not by position, so view ends up as the
            // Voltage row and view2 as the Current row. Any type other than exactly Voltage
            // selects the Current row.
            if (((TransducerSignalType)this.mSignalType.DefaultView[0]["type"]) == TransducerSignalType.Voltage)
            {
                view = this.mSignalType.DefaultView[0];
                view2 = this.mSignalType.DefaultView[1];
            }
            else
            {
                view = this.mSignalType.DefaultView[1];
                view2 = this.mSignalType.DefaultView[0];
            }
            if (this.mInfo.SignalType == TransducerSignalType.Voltage)
            {
                this.cbSignalType.SelectedItem = view;
            }
            else
            {
                this.cbSignalType.SelectedItem = view2;
            }
            // Changing a value raises ValueChanged, which writes the value back to the model and
            // reruns CheckData.
            this.numSignalMinimum.Value = Convert.ToDecimal(this.mInfo.FirstSignalValue);
            this.numSignalMaximum.Value = Convert.ToDecimal(this.mInfo.LastSignalValue);
            this.numResistance.Value = Convert.ToDecimal(this.mInfo.Resistance);
            this.numPowerSupplyVoltage.Value = Convert.ToDecimal(this.mInfo.PowerSupplyVoltage);
        }
    }
}
