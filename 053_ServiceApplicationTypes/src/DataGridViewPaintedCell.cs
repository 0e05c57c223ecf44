using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Ячейка со своим редактором, которая сама рисует текст значения. Наследует DataGridViewCell,
	/// а не DataGridViewTextBoxCell: в Mono ячейка-TextBox подменяет редактор своим полем ввода,
	/// а DataGridViewCell не рисует содержимое.
	/// </summary>
	public class DataGridViewPaintedCell : DataGridViewCell
	{
		public override Type FormattedValueType
		{
			// The grid formats the value into a string with the style Format, and Paint draws that
			// string.
			get { return typeof(string); }
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// Selected cells use the selection colors for both background and text.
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
			// A null formatted value draws only background and border.
			if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0 && formattedValue != null)
			{
				// Long text is cut with an ellipsis on one line instead of wrapping.
				TextRenderer.DrawText(graphics, formattedValue.ToString(), cellStyle.Font, cellBounds,
					selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
		}
	}
}
