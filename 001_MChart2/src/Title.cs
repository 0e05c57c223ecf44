/*
 * Draws a one-line chart caption at the top of the shared area and removes the space it uses, so
 * later elements lay out below it; with empty text nothing is drawn and area is unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MChart2 {
	public class Title {
		#region ======================= Константы
		Padding mMargin;		            	// Поля
		Font mFont;				// Шрифт
		Brush mTextBrush;			// Кисть для текста
		StringFormat mStringFormat;	// Параметры выравнивания Text
		HorizontalAlignment mTitleAlign;		    	   // Выравнивание заголовка
		String mTitle;										// Собственно заголовок 
		#endregion

		public Title() {
			mMargin = new Padding(10);
			mFont = SystemFonts.DialogFont;
			mTextBrush = new SolidBrush(Color.Navy);
			mStringFormat = new StringFormat();
			mStringFormat.Alignment = StringAlignment.Center;
			mStringFormat.LineAlignment = StringAlignment.Center;
			mTitle = string.Empty;
			mTitleAlign = HorizontalAlignment.Center;
		}

		#region ======================= Доступ к атрибутам
		public HorizontalAlignment TitleAlign {
			get { return mTitleAlign; }
			set { mTitleAlign = value; }
		}
		public string TitleText {
			get { return mTitle; }
			set { mTitle = value; }
		}
		#endregion

		#region ======================= Отображение
		public void Draw(Graphics gr, ref RectangleF area) {
			//-------- Отображение Title
			if (!string.IsNullOrEmpty(mTitle)) {
				SizeF size = gr.MeasureString(mTitle, mFont);
				var rc = area;
				// Every alignment moves area down by the text height; Left and Right also take the
				// text width, and Left shifts area right. Example: a 100 by 13 caption centered in
				// a 400-wide area sits 150 in and leaves area 13 shorter.
				switch (mTitleAlign) {
					case HorizontalAlignment.Center:
						rc.Size = size;
						rc.X = (area.Width - rc.Width) / 2 + area.Left;
						rc.Y = area.Top;
						area.Y += rc.Height;
						area.Height -= rc.Height;
						break;
					case HorizontalAlignment.Left:
						rc.Size = size;
						rc.X = area.Left;
						rc.Y = area.Top;
						area.Y += rc.Height;
						area.Height -= rc.Height;
						area.Width -= rc.Width;
						area.X += rc.Width;
						break;
					case HorizontalAlignment.Right:
						rc.Size = size;
						rc.X = -rc.Width + area.Right;
						rc.Y = area.Top;
						area.Y += rc.Height;
						area.Height -= rc.Height;
						area.Width -= rc.Width;
						break;
				}
				gr.DrawString(mTitle, mFont, mTextBrush, rc);
			}
		}
		#endregion
	}
}
