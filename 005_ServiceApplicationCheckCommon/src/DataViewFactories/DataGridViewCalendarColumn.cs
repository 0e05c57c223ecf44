using System;
using System.Windows.Forms;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    /// <summary>
    /// Столбец дат: ячейки показывают дату и редактируются выбором в DateTimePicker.
    /// </summary>
    public class DataGridViewCalendarColumn : DataGridViewColumn
    {
        public DataGridViewCalendarColumn() : base(new CalendarCell())
        {
        }

        private class CalendarCell : DataGridViewTextBoxCell
        {
            public CalendarCell()
            {
                this.Style.Format = "d";
            }

            public override Type EditType
            {
                get { return typeof(CalendarEditingControl); }
            }

            public override Type ValueType
            {
                get { return typeof(DateTime); }
            }

            public override object DefaultNewRowValue
            {
                get { return DateTime.Now; }
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                var control = (CalendarEditingControl)DataGridView.EditingControl;
                object value = this.GetValue(rowIndex);
                control.Value = (value is DateTime) ? (DateTime)value : DateTime.Now;
            }
        }

        private class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
        {
            private bool mValueChanged;

            public CalendarEditingControl()
            {
                this.Format = DateTimePickerFormat.Short;
            }

            public DataGridView EditingControlDataGridView { get; set; }

            public int EditingControlRowIndex { get; set; }

            public object EditingControlFormattedValue
            {
                get { return this.Value.ToShortDateString(); }
                set
                {
                    if (value is string)
                    {
                        this.Value = DateTime.Parse((string)value);
                    }
                }
            }

            public bool EditingControlValueChanged
            {
                get { return mValueChanged; }
                set { mValueChanged = value; }
            }

            public Cursor EditingPanelCursor
            {
                get { return base.Cursor; }
            }

            public bool RepositionEditingControlOnValueChange
            {
                get { return false; }
            }

            public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
            {
                return EditingControlFormattedValue;
            }

            public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
            {
                this.Font = dataGridViewCellStyle.Font;
            }

            public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
            {
                switch (key & Keys.KeyCode)
                {
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Right:
                    case Keys.Home:
                    case Keys.End:
                    case Keys.PageDown:
                    case Keys.PageUp:
                        return true;
                    default:
                        return !dataGridViewWantsInputKey;
                }
            }

            public void PrepareEditingControlForEdit(bool selectAll)
            {
            }

            protected override void OnValueChanged(EventArgs eventargs)
            {
                mValueChanged = true;
                if (EditingControlDataGridView != null)
                {
                    EditingControlDataGridView.NotifyCurrentCellDirty(true);
                }
                base.OnValueChanged(eventargs);
            }
        }
    }
}
