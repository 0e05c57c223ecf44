/*
 * Lays out and draws value labels and a title along one side of a plot rectangle. It takes mark
 * positions and values from GridBase.GetMarks and turns each value into text with GetString, which
 * derived axes override. CorrectRectangle measures labels and title the same way and takes the
 * room they need out of the shared area. Draw paints them just outside the plot rectangle and
 * leaves area as it is. AxisBaseConverter supplies a property list with Alignment and Format
 * first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace MChart2 {
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class AxisBase : GridBase {

        #region ======================= Константы
        Font mFont;				// Шрифт
		Brush mTextBrush;			// Кисть для текста
        AxisAlignment mAlignment;					// Расположение оси
		string mTitle;								// Наименование оси
		protected string mFormat;					// Представление в строку	
		#endregion

		/// <summary>
		/// Defaults are the dialog font, navy text, the left side, a "{0}" format pattern and an
		/// empty title; with an empty title CorrectRectangle reserves no title space.
		/// </summary>
		public AxisBase() {
			mFont = SystemFonts.DialogFont;
			mTextBrush = new SolidBrush(Color.Navy);
            mAlignment = AxisAlignment.Left;
            mFormat = "{0}";
			mTitle = string.Empty;
		}

		/// <summary>
		/// Only side and title are copied; font, brush and format keep the defaults set by this(),
		/// and a null template gives a default axis.
		/// </summary>
		public AxisBase(AxisBase template)
			: this() {
			if (template != null) {
				mAlignment = template.Alignment;
				mTitle = template.Title;
			}
		}

		#region ======================= Доступ к атрибутам
		public AxisAlignment Alignment{
			get { return mAlignment; }
			set { mAlignment = value; }
		}
		public virtual AxisValueType ValueType { get { return AxisValueType.None; } }
		public string Format{
			get { return mFormat; }
			set { mFormat = value; }
		}
		public string Title{
			get { return mTitle; }
			set { mTitle = value; }
		}
		#endregion

		#region ======================= Измерения для отображения
		/// <summary>
		/// Labels are drawn only when GetMarks returns true, which gives at least two values, so
		/// reading the last value always has an element.
		/// </summary>
		public void Draw(Graphics gr, ref RectangleF area, RectangleF rect, double minX, double maxX, double minY, double maxY) {
			float[] xpoints, ypoints;
			double[] xvalues, yvalues;
			if (GetMarks(rect, minX, maxX, minY, maxY, out xpoints, out ypoints, out xvalues, out yvalues)) {
				//--- Нижняя алигнация оси
				float prevSize = 0;
				// prevSize is the far edge of the last printed label; a later label prints only if
				// it starts past that edge, so printed labels do not overlap.
				bool printIt = false;
				if ((mAlignment == AxisAlignment.Bottom) || (mAlignment == AxisAlignment.Top)) {
					// last is where the final label starts when pushed flush right; inner labels
					// reaching it are skipped to keep room for the end label. Example: Right 300
					// and a final label 30 wide give 270, so a label at 250 that is 25 wide is
					// dropped.
					float last = rect.Right - gr.MeasureString(GetString(minX, maxX, xvalues[xvalues.Length - 1]), mFont).Width;
					for (int i = 0; i < xpoints.Length; i++) {
						string s = GetString(minX, maxX, xvalues[i]);
						SizeF size = gr.MeasureString(s, mFont);
						// Each label is centered on its mark, then clamped inside rect so the end
						// labels do not spill past it.
						float x = (float)(xpoints[i] - size.Width / 2);
						if (x < rect.Left)
							x = rect.Left;
						if (x + size.Width > rect.Right)
							x = rect.Right - size.Width;
						printIt = false;
						if (i > 0) {
							if (x > prevSize) {
								if (x + size.Width < last)
									printIt = true;
								else if (i == xvalues.Length - 1)
									printIt = true;
							}
						} else
							printIt = true;
						if (printIt) {
							if (mAlignment == AxisAlignment.Bottom) {
								gr.DrawString(s, mFont, mTextBrush, x, rect.Bottom);
							} else if (mAlignment == AxisAlignment.Top) {
								gr.DrawString(s, mFont, mTextBrush, x, rect.Top - size.Height);
							}
							prevSize = x + size.Width;
						}
					}
					{//Отображение title оси, если он есть
						// The title band starts one title height past rect, leaving that first
						// height to the tick labels, and is centered across rect's width.
						SizeF size = gr.MeasureString(mTitle, mFont);
						float height = size.Height;
						StringFormat sf1 = new StringFormat();
						sf1.Alignment = StringAlignment.Center;
						sf1.LineAlignment = StringAlignment.Center;
						if (mAlignment == AxisAlignment.Bottom) {
							gr.DrawString(mTitle, mFont, mTextBrush, RectangleF.FromLTRB(rect.Left, rect.Bottom + height, rect.Right, rect.Bottom + height * 2), sf1);
						}
						if (mAlignment == AxisAlignment.Top) {
							gr.DrawString(mTitle, mFont, mTextBrush, RectangleF.FromLTRB(rect.Left, rect.Top - height * 2, rect.Right, rect.Top - height), sf1);
						}
					}
				}
				//--------------- Выравнивание по y
				if ((mAlignment == 0) || (mAlignment == AxisAlignment.Right)) {
					float last = rect.Bottom - gr.MeasureString(GetString(minY, maxY, yvalues[yvalues.Length - 1]), mFont).Height;
					// width starts at rect's inner edge and moves to the outermost label edge;
					// example: left axis, Left 60, widest label 40 gives 20, so the title band
					// spans 20 - height to 20.
					float width = 0;
					if (mAlignment == AxisAlignment.Left) {
						width = rect.Right;
					}
					if (mAlignment == AxisAlignment.Right) {
						width = rect.Left;
					}
					for (int i = 0; i < ypoints.Length; i++) {
						string s = GetString(minY, maxY, yvalues[i]);
						SizeF size = gr.MeasureString(s, mFont);
						float y = (float)(ypoints[i] - size.Height / 2);
						if (y < rect.Top)
							y = rect.Top;
						if (y + size.Height > rect.Bottom)
							y = rect.Bottom - size.Height;
						printIt = false;
						if (i > 0) {
							if (y > prevSize) {
								if (y + size.Height < last)
									printIt = true;
								else if (i == yvalues.Length - 1)
									printIt = true;
							}
						} else
							printIt = true;
						if (printIt) {
							if (mAlignment == AxisAlignment.Left) {
								gr.DrawString(s, mFont, mTextBrush, rect.Left - size.Width, y);
								if (rect.Left - size.Width < width)
									width = rect.Left - size.Width;
							} else if (mAlignment == AxisAlignment.Right) {
								gr.DrawString(s, mFont, mTextBrush, rect.Right, y);
								if (rect.Right + size.Width > width)
									width = rect.Right + size.Width;
							}
							prevSize = y + size.Height;
						}
					}
					{//Отображение title оси, если он есть
						float height = gr.MeasureString(mTitle, mFont).Height;
						// The title uses vertical text in a band one text height wide, centered
						// along rect's height; only the left axis also sets DirectionRightToLeft.
						StringFormat sf1 = new StringFormat(StringFormatFlags.DirectionVertical);
						sf1.Alignment = StringAlignment.Center;
						sf1.LineAlignment = StringAlignment.Center;
						if (mAlignment == AxisAlignment.Left) {
							sf1.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
							gr.DrawString(mTitle, mFont, mTextBrush, RectangleF.FromLTRB(width - height, rect.Top, width, rect.Bottom), sf1);
						}
						if (mAlignment == AxisAlignment.Right) {
							gr.DrawString(mTitle, mFont, mTextBrush, RectangleF.FromLTRB(width, rect.Top, width + height, rect.Bottom), sf1);
						}
					}
				}
			}
		}

		/// <summary>
		/// The room reserved is the largest label extent plus the title's text height. If GetMarks
		/// finds no marks, the arrays are empty and area keeps its size. Example: on a bottom axis,
		/// labels 13 high and a title 13 high cut area.Height by 26 and leave area.Y alone. A top
		/// axis also moves area.Y down by 26.
		/// </summary>
		public void CorrectRectangle(Graphics gr, ref RectangleF area, RectangleF rect, double minX, double maxX, double minY, double maxY) {
			float[] xpoints, ypoints;
			double[] xvalues, yvalues;
			GetMarks(rect, minX, maxX, minY, maxY, out xpoints, out ypoints, out xvalues, out yvalues);
			float width = 0;
			float width1 = 0;
			float height = 0;
			float height1 = 0;
			//--- Нижняя алигнация оси
			if ((mAlignment == AxisAlignment.Bottom) || (mAlignment == AxisAlignment.Top)) {
				for (int i = 0; i < xpoints.Length; i++) {
					string s = GetString(minX, maxX, xvalues[i]);
					SizeF size = gr.MeasureString(s, mFont);
					float height_title = 0;
					if (!string.IsNullOrEmpty(mTitle)) {
						SizeF size_title = gr.MeasureString(mTitle, mFont);
						height_title = size_title.Height;
					}
					if (mAlignment == AxisAlignment.Bottom)
						height1 = Math.Max(height1, size.Height + height_title);
					else if (mAlignment == AxisAlignment.Top)
						height = Math.Max(height, size.Height + height_title);
				}
				//----- Сдвиг области отображения по размеру максимального элемента
				area.Y += height;
				area.Height -= height;
				area.Height -= height1;
			}
			//--------------- Выравнивание по y
			if ((mAlignment == 0) || (mAlignment == AxisAlignment.Right)) {
				for (int i = 0; i < ypoints.Length; i++) {
					string s = GetString(minY, maxY, yvalues[i]);
					SizeF size = gr.MeasureString(s, mFont);
					float width_title = 0;
					if (!string.IsNullOrEmpty(mTitle)) {
						// The title runs vertically here, so its text height is what it takes from
						// the width.
						width_title = gr.MeasureString(mTitle, mFont).Height;
					}
					if (mAlignment == AxisAlignment.Left)
						width = Math.Max(width, size.Width + width_title);
					else if (mAlignment == AxisAlignment.Right)
						width1 = Math.Max(width1, size.Width + width_title);
				}
				//----- Сдвиг области отображения по размеру максимального элемента
				area.X += width;
				area.Width -= width;
				area.Width -= width1;
			}
		}

		/// <summary>
		/// Every value becomes this fixed text unless a derived axis overrides the method; min and
		/// max pass the axis range along.
		/// </summary>
		protected virtual string GetString(double min, double max, double value) {
			return "###";
		}
		#endregion
	}
    public class AxisBaseConverter : ExpandableObjectConverter {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            // Alignment and Format come first and the remaining properties follow alphabetically,
            // as PropertyDescriptorCollection.Sort orders a name list.
            return TypeDescriptor.GetProperties(typeof(AxisBase), attributes).Sort(new String[] { "Alignment", "Format"});
        }
        public override Boolean GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            return base.ConvertFrom(context, culture, value);
        }
    }

}
