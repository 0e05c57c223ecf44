using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.InternalControls.Subranges
{
    /// <summary>
    /// Редактор одной точки пользовательского диапазона: заголовок, значение, число знаков и
    /// единицы измерения (из таблицы единиц модуля).
    /// </summary>
    [ToolboxItem(false)]
    public class UserRangeEdit : UserControl
    {
        Label lTitle;
        NumericUpDown numValue;
        NumericUpDown numPrecision;
        ComboBox cbUnits;

        public UserRangeEdit()
        {
            lTitle = new Label();
            lTitle.AutoSize = false;
            lTitle.SetBounds(0, 4, 32, 20);
            numValue = new NumericUpDown();
            numValue.SetBounds(32, 0, 90, 20);
            numValue.Minimum = -1000000;
            numValue.Maximum = 1000000;
            numPrecision = new NumericUpDown();
            numPrecision.SetBounds(124, 0, 36, 20);
            numPrecision.Minimum = 0;
            numPrecision.Maximum = 6;
            // Display precision follows the precision field, so 3 shows 1.235 for 1.2345.
            numPrecision.ValueChanged += delegate { numValue.DecimalPlaces = (int)numPrecision.Value; };
            cbUnits = new ComboBox();
            cbUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            cbUnits.SetBounds(162, 0, 90, 20);
            // Codes 0..9 can map to the same HART unit, so duplicates are skipped and each unit
            // appears once.
            for (int i = 0; i < 10; i++) {
                HartUnits unit = Selroren518Module.Units518ToHart(i);
                if (!cbUnits.Items.Contains(unit)) {
                    cbUnits.Items.Add(unit);
                }
            }
            cbUnits.Format += delegate(object sender, ListControlConvertEventArgs e) {
                e.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(e.ListItem);
            };
            cbUnits.FormattingEnabled = true;
            // The first unit is preselected, so Units can be read before the user chooses.
            cbUnits.SelectedIndex = 0;
            Controls.Add(lTitle);
            Controls.Add(numValue);
            Controls.Add(numPrecision);
            Controls.Add(cbUnits);
            Size = new System.Drawing.Size(256, 24);
        }

        public string Title
        {
            get { return lTitle.Text; }
            set { lTitle.Text = value; }
        }

        public double Value
        {
            get { return Convert.ToDouble(numValue.Value); }
            // The value is clamped to ±1,000,000; for example, 2e6 becomes 1e6. NaN or infinity
            // throws in Convert.ToDecimal before the clamp.
            set { numValue.Value = Math.Max(numValue.Minimum, Math.Min(numValue.Maximum, Convert.ToDecimal(value))); }
        }

        public HartUnits Units
        {
            get { return (HartUnits)cbUnits.SelectedItem; }
            set {
                // A unit outside the module table is appended so it can still be selected.
                if (!cbUnits.Items.Contains(value)) {
                    cbUnits.Items.Add(value);
                }
                cbUnits.SelectedItem = value;
            }
        }

        public int Precision
        {
            get { return (int)numPrecision.Value; }
            // Precision is clamped to 0..6; for example, 9 becomes 6, which also updates
            // DecimalPlaces.
            set { numPrecision.Value = Math.Max(0, Math.Min(6, value)); }
        }
    }
}
