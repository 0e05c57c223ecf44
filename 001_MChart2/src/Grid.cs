/*
 * Draws grid lines with one stored pen. Setting Color or Width builds a new pen, so the line
 * callbacks from GridBase.Draw use the current style.
 */
using System.Drawing;

namespace MChart2 {
	public class Grid : GridBase {
		Color mColor;
		float mWidth;
		Pen mPen;

		public Grid() {
			mColor = Color.Silver;
			mWidth = 1;
			mPen = new Pen(mColor, mWidth);
		}

		public Color Color {
			get { return mColor; }
			set {
				mColor = value;
				mPen = new Pen(mColor, mWidth);
			}
		}
		public float Width {
			get { return mWidth; }
			set {
				mWidth = value;
				mPen = new Pen(mColor, mWidth);
			}
		}

		protected override void DrawHorizontal(Graphics gr, float y, float x1, float x2) {
			gr.DrawLine(mPen, x1, y, x2, y);
		}

		protected override void DrawVertical(Graphics gr, float x, float y1, float y2) {
			gr.DrawLine(mPen, x, y1, x, y2);
		}

	}
}
