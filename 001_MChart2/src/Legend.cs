/*
 * Sizes and draws a legend box. For each series in the shared list it shows a short line in the
 * series color and width, followed by the legend text. Draw measures the box with Measure, places
 * it in area by LegendAlign and takes its space out of area. It then splits the box into equal
 * slots, one per series, along the chosen orientation. The list is held by reference, so later
 * changes to it show on the next draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MChart2 {
	public class Legend {

		#region ======================= Константы
		readonly List<ChartSerie> mSeries;
		Orientation mOrientation;	// Взаиморасположение элементов
		Padding mElementMargin;		// Отступы между элементами
		Font mFont;					// Шрифт
		Brush mTextBrush;			// Кисть для текста
		StringFormat mStringFormat;	// Параметры выравнивания Text
		ContentAlignment mLegendAlign;			// Выравнивание легенды в рамке
		/// <summary>
		/// Measure and DrawElement both reserve the length plus two paddings for the sample line,
		/// so the two must stay in step.
		/// </summary>
		int mLineTemplateLength;			// Длина линий шаблона легенды
		int mLineTemplatePadding;			// Отступ линий шаблона от текста
		#endregion

		public Legend(List<ChartSerie> series) {
			mSeries = series;
			mOrientation = Orientation.Vertical;
			mElementMargin = new Padding(10);
			mFont = SystemFonts.DialogFont;
			mTextBrush = new SolidBrush(Color.Navy);
			mStringFormat = new StringFormat();
			mStringFormat.Alignment = StringAlignment.Center;
			mStringFormat.LineAlignment = StringAlignment.Center;
			mLegendAlign = ContentAlignment.MiddleRight;
			mLineTemplateLength = 10;
			mLineTemplatePadding = 4;
		}

		#region ======================= Измерение параметров легенды
		//Размеры легенды, необходимые для отображения
		public SizeF Measure(Graphics gr) {
			// Each entry adds both margins and the sample-line block to its text size. Horizontal
			// legends sum the widths and keep the tallest entry; vertical ones sum the heights and
			// keep the widest. Example: text 50 by 13 gives an entry 88 by 33, so three vertical
			// entries need 88 by 99.
			SizeF sizMax = new SizeF(0, 0);
			SizeF sizCur;
			foreach (var serie in mSeries) {
				sizCur = gr.MeasureString(serie.Legend, mFont);
				sizCur.Height += mElementMargin.Vertical;
				sizCur.Width += mElementMargin.Horizontal + mLineTemplateLength + mLineTemplatePadding * 2;
				switch (mOrientation) {
					case Orientation.Horizontal:
						if (sizMax.Height < sizCur.Height) {
							sizMax.Height = sizCur.Height;
						}
						sizMax.Width += sizCur.Width;
						break;
					case Orientation.Vertical:
						if (sizMax.Width < sizCur.Width) {
							sizMax.Width = sizCur.Width;
						}
						sizMax.Height += sizCur.Height;
						break;
				}
			}
			return sizMax;
		}
		#endregion

		#region ======================= Отображение
		//Дорисовка легенды
		private void DrawElement(Graphics gr, ChartSerie serie, RectangleF rect) {
			using (var pen = new Pen(serie.Color, serie.Width)) {
				// The sample line runs at mid height from one padding to two paddings plus the
				// length; the text is then centered in what remains of the slot.
				gr.DrawLine(pen, rect.Left + mLineTemplatePadding, rect.Top + rect.Height / 2, rect.Left + mLineTemplatePadding * 2 + mLineTemplateLength, rect.Top + rect.Height / 2);
			}
			rect.Width -= 2 * mLineTemplatePadding + mLineTemplateLength;
			rect.X += 2 * mLineTemplatePadding + mLineTemplateLength;
			gr.DrawString(serie.Legend, mFont, mTextBrush, rect, mStringFormat);
		}

		public ContentAlignment LegendAlign {
			get { return mLegendAlign; }
			set { mLegendAlign = value; }
		}
		public Orientation Orientation {
			get { return mOrientation; }
			set { mOrientation = value; }
		}

		public void Draw(Graphics gr, ref RectangleF area, RectangleF rect) {
			SizeF size = Measure(gr);
			var rc = area;
			// Top and bottom placements take the box height out of area, left and right take its
			// width, and corners take both. MiddleCenter takes nothing, so the legend overlays the
			// plot. Example: MiddleRight with an 88 by 99 box in a 400 by 300 area puts the box
			// 312 right and 100.5 down from area's origin and leaves area 312 wide.
			switch (mLegendAlign) {
				case ContentAlignment.BottomCenter:
					rc.Size = size;
					rc.X = (area.Width - rc.Width) / 2 + area.Left;
					rc.Y = area.Bottom - rc.Height;
					area.Height -= rc.Height;
					break;
				case ContentAlignment.BottomLeft:
					rc.Size = size;
					rc.X = area.Left;
					rc.Y = area.Bottom - rc.Height;
					area.Height -= rc.Height;
					area.Width -= rc.Width;
					area.X += rc.Width;
					break;
				case ContentAlignment.BottomRight:
					rc.Size = size;
					rc.X = -rc.Width + area.Right;
					rc.Y = area.Bottom - rc.Height;
					area.Height -= rc.Height;
					area.Width -= rc.Width;
					break;
				case ContentAlignment.MiddleCenter:
					rc.Size = size;
					rc.X = (area.Width - rc.Width) / 2 + area.Left;
					rc.Y = (area.Height - rc.Height) / 2 + area.Top;
					break;
				case ContentAlignment.MiddleLeft:
					rc.Size = size;
					rc.X = area.Left;
					rc.Y = (area.Height - rc.Height) / 2 + area.Top;
					area.Width -= rc.Width;
					area.X += rc.Width;
					break;
				case ContentAlignment.MiddleRight:
					rc.Size = size;
					rc.X = -rc.Width + area.Right;
					rc.Y = (area.Height - rc.Height) / 2 + area.Top;
					area.Width -= rc.Width;
					break;
				case ContentAlignment.TopCenter:
					rc.Size = size;
					rc.X = (area.Width - rc.Width) / 2 + area.Left;
					rc.Y = area.Top;
					area.Y += rc.Height;
					area.Height -= rc.Height;
					break;
				case ContentAlignment.TopLeft:
					rc.Size = size;
					rc.X = area.Left;
					rc.Y = area.Top;
					area.Y += rc.Height;
					area.Height -= rc.Height;
					area.Width -= rc.Width;
					area.X += rc.Width;
					break;
				case ContentAlignment.TopRight:
					rc.Size = size;
					rc.X = -rc.Width + area.Right;
					rc.Y = area.Top;
					area.Y += rc.Height;
					area.Height -= rc.Height;
					area.Width -= rc.Width;
					break;
			}
			var rc1 = rc;
			float dx = 0, dy = 0;
			//Пересчет высоты отрисовки
			switch (mOrientation) {
				case Orientation.Horizontal:
					// Every series gets an equal share of the box rather than its own measured
					// size; the offset on the other axis stays zero.
					rc1.Width = dx = (rc.Width / Convert.ToSingle(mSeries.Count));
					break;
				case Orientation.Vertical:
					rc1.Height = dy = (rc.Height / Convert.ToSingle(mSeries.Count));
					break;
			}
			foreach (var serie in mSeries) {
				DrawElement(gr, serie, rc1);
				rc1.X += dx;
				rc1.Y += dy;
			}
		}
		#endregion

	}
}
