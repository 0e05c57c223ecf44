using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Столбец дат (DateTime) с редактором DateTimePicker.
	/// </summary>
	public class DataGridViewCalendarColumn : DataGridViewColumn
	{
		public DataGridViewCalendarColumn()
			: base(new DataGridViewCalendarCell())
		{
		}

		public override DataGridViewCell CellTemplate
		{
			get { return base.CellTemplate; }
			set
			{
				if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewCalendarCell)))
				{
					throw new InvalidCastException("Must be a DataGridViewCalendarCell");
				}
				base.CellTemplate = value;
			}
		}
	}

	/// <summary>
	/// Ячейка даты: показывает значение по формату стиля (по умолчанию дата и время),
	/// редактируется DataGridViewCalendarEditingControl.
	/// </summary>
	public class DataGridViewCalendarCell : DataGridViewPaintedCell
	{
		public DataGridViewCalendarCell()
		{
			// "G" is the culture's short date plus long time, the same pattern the editor's
			// CustomFormat builds.
			Style.Format = "G";
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			// The grid creates the control from EditType, so this cast matches EditType below.
			DataGridViewCalendarEditingControl ctl = DataGridView.EditingControl as DataGridViewCalendarEditingControl;
			object value = GetValue(rowIndex);
			// A value that is not a DateTime, such as null on a new row, starts the picker at the
			// current time.
			ctl.Value = value is DateTime ? (DateTime)value : DateTime.Now;
		}

		public override Type EditType
		{
			get { return typeof(DataGridViewCalendarEditingControl); }
		}

		public override Type ValueType
		{
			get { return typeof(DateTime); }
		}

		public override object DefaultNewRowValue
		{
			// New rows start at the current time.
			get { return DateTime.Now; }
		}
	}

	/// <summary>
	/// DateTimePicker внутри DataGridView.
	/// </summary>
	public class DataGridViewCalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
	{
		private DataGridView mDataGridView;
		private bool mValueChanged;
		private int mRowIndex;

		public DataGridViewCalendarEditingControl()
		{
			Format = DateTimePickerFormat.Custom;
			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
			// This mirrors the cell's "G" format, so the editor shows the same text as the painted
			// cell.
			CustomFormat = dtf.ShortDatePattern + " " + dtf.LongTimePattern;
		}

		public object EditingControlFormattedValue
		{
			// DateTime.ToString with a culture uses "G", so this round-trips with the Parse below
			// in the same culture.
			get { return Value.ToString(CultureInfo.CurrentCulture); }
			set
			{
				// Values that are not strings are ignored and leave the current Value.
				if (value is string)
				{
					Value = DateTime.Parse((string)value, CultureInfo.CurrentCulture);
				}
			}
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
			CalendarForeColor = dataGridViewCellStyle.ForeColor;
			CalendarMonthBackground = dataGridViewCellStyle.BackColor;
		}

		public int EditingControlRowIndex
		{
			get { return mRowIndex; }
			set { mRowIndex = value; }
		}

		public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
		{
			// The picker keeps navigation keys to move between and change date parts. Other keys
			// go to the grid whenever the grid wants them.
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

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public DataGridView EditingControlDataGridView
		{
			get { return mDataGridView; }
			set { mDataGridView = value; }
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

		protected override void OnValueChanged(EventArgs eventargs)
		{
			// Marking the cell dirty lets the grid commit the edit. The grid is null until it
			// assigns EditingControlDataGridView.
			mValueChanged = true;
			if (mDataGridView != null)
				mDataGridView.NotifyCurrentCellDirty(true);
			base.OnValueChanged(eventargs);
		}
	}
}
