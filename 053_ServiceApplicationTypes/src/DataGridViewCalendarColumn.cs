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
	/// редактируется DataGridViewCalendarEditingControl. Наследует DataGridViewCell, а не
	/// DataGridViewTextBoxCell: в Mono ячейка-TextBox подменяет редактор своим полем ввода.
	/// </summary>
	public class DataGridViewCalendarCell : DataGridViewCell
	{
		public DataGridViewCalendarCell()
		{
			Style.Format = "G";
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			DataGridViewCalendarEditingControl ctl = DataGridView.EditingControl as DataGridViewCalendarEditingControl;
			object value = GetValue(rowIndex);
			ctl.Value = value is DateTime ? (DateTime)value : DateTime.Now;
		}

		public override Type FormattedValueType
		{
			get { return typeof(string); }
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
			if ((paintParts & DataGridViewPaintParts.Background) != 0)
			{
				using (SolidBrush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
				{
					graphics.FillRectangle(back, cellBounds);
				}
			}
			if ((paintParts & DataGridViewPaintParts.Border) != 0)
			{
				PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
			}
			if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0 && formattedValue != null)
			{
				TextRenderer.DrawText(graphics, formattedValue.ToString(), cellStyle.Font, cellBounds,
					selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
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
			CustomFormat = dtf.ShortDatePattern + " " + dtf.LongTimePattern;
		}

		public object EditingControlFormattedValue
		{
			get { return Value.ToString(CultureInfo.CurrentCulture); }
			set
			{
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
			mValueChanged = true;
			if (mDataGridView != null)
				mDataGridView.NotifyCurrentCellDirty(true);
			base.OnValueChanged(eventargs);
		}
	}
}
