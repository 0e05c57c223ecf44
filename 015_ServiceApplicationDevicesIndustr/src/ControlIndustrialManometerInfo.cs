using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceApplication.Devices.IndustrialManometer
{
    /// <summary>
    /// Панель данных технического манометра (GetCustomDataControl): число делений шкалы,
    /// шаг, пределы погрешности и вариации контактов и уставки двух контактов.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlIndustrialManometerInfo : UserControl
    {
        private IndustrialManometer mLibObject;

        private NumericUpDown numDivisionCount;
        private NumericUpDown numStep;
        private NumericUpDown numContactsMaxError;
        private NumericUpDown numContactsMaxVariation;
        private DataGridView dgvPreset1;
        private DataGridView dgvPreset2;

        public ControlIndustrialManometerInfo(IndustrialManometer libObject)
        {
            mLibObject = libObject;

            // In the two-column table, each AddNumeric call fills one row, with the label on the
            // left and the editor on the right, in call order.
            TableLayoutPanel tlp = new TableLayoutPanel();
            tlp.Dock = DockStyle.Fill;
            tlp.ColumnCount = 2;
            numDivisionCount = AddNumeric(tlp, "Число делений шкалы:", 10, 1000, 0);
            numStep = AddNumeric(tlp, "Шаг:", 0.001M, 1000, 3);
            numContactsMaxError = AddNumeric(tlp, "Предел погрешности контактов, %:", 0, 100, 3);
            numContactsMaxVariation = AddNumeric(tlp, "Предел вариации контактов, %:", 0, 100, 3);
            dgvPreset1 = AddPresets(tlp, "Уставки контакта №1", mLibObject.TablePreset1);
            dgvPreset2 = AddPresets(tlp, "Уставки контакта №2", mLibObject.TablePreset2);
            Controls.Add(tlp);

            // Values are loaded before the ValueChanged handlers are attached. Setting Value
            // raises ValueChanged, so the initial load does not write back into mLibObject.
            UpdateValues();

            numDivisionCount.ValueChanged += OnValueChanged;
            numStep.ValueChanged += OnValueChanged;
            numContactsMaxError.ValueChanged += OnValueChanged;
            numContactsMaxVariation.ValueChanged += OnValueChanged;
        }

        private NumericUpDown AddNumeric(TableLayoutPanel tlp, string title, decimal minimum, decimal maximum, int decimalPlaces)
        {
            NumericUpDown num = new NumericUpDown();
            num.Minimum = minimum;
            num.Maximum = maximum;
            num.DecimalPlaces = decimalPlaces;
            num.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tlp.Controls.Add(new Label { Text = title, AutoSize = true, Anchor = AnchorStyles.Left });
            tlp.Controls.Add(num);
            return num;
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the table's "value" column is shown. A table without
        /// that column gives empty cells. The grid spans both columns of the layout.
        /// </summary>
        private DataGridView AddPresets(TableLayoutPanel tlp, string title, System.Data.DataTable table)
        {
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = "value";
            col.HeaderText = title;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv.Columns.Add(col);
            dgv.DataSource = table;
            tlp.Controls.Add(dgv);
            tlp.SetColumnSpan(dgv, 2);
            return dgv;
        }

        /// <summary>
        /// Only the field whose control raised the event is written, converted from decimal to
        /// double.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (sender == numDivisionCount)
                mLibObject.DivisionCount = Convert.ToDouble(numDivisionCount.Value);
            if (sender == numStep)
                mLibObject.Step = Convert.ToDouble(numStep.Value);
            if (sender == numContactsMaxError)
                mLibObject.ContactsMaxError = Convert.ToDouble(numContactsMaxError.Value);
            if (sender == numContactsMaxVariation)
                mLibObject.ContactsMaxVariation = Convert.ToDouble(numContactsMaxVariation.Value);
        }

        /// <summary>
        /// Показывает значения прибора (после LoadFromXml).
        /// </summary>
        public void UpdateValues()
        {
            // Setting Value outside Minimum..Maximum throws, so device values are clamped first.
            // For example, DivisionCount 5 shows as 10 and Step 0 shows as 0.001. When this runs
            // after the constructor, the handlers are attached, so a clamped value is also written
            // back to the device. Convert.ToDecimal throws OverflowException for NaN, infinity or
            // magnitudes beyond decimal.
            numDivisionCount.Value = Math.Max(numDivisionCount.Minimum, Math.Min(numDivisionCount.Maximum, Convert.ToDecimal(mLibObject.DivisionCount)));
            numStep.Value = Math.Max(numStep.Minimum, Math.Min(numStep.Maximum, Convert.ToDecimal(mLibObject.Step)));
            numContactsMaxError.Value = Math.Max(numContactsMaxError.Minimum, Math.Min(numContactsMaxError.Maximum, Convert.ToDecimal(mLibObject.ContactsMaxError)));
            numContactsMaxVariation.Value = Math.Max(numContactsMaxVariation.Minimum, Math.Min(numContactsMaxVariation.Maximum, Convert.ToDecimal(mLibObject.ContactsMaxVariation)));
        }
    }
}
