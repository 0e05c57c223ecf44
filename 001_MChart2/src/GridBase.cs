/*
 * Computes evenly spaced marks about 40 pixels apart inside a rectangle and draws grid lines at
 * them. Draw uses the positions-only GetMarks and passes each line to DrawVertical and
 * DrawHorizontal, which do nothing here, so derived types do the drawing. The overload that also
 * returns values is used for axis labels.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MChart2 {
	public class GridBase {

		#region ================== Параметры сетки
		// Количество отметок снизу
		protected virtual bool GetMarks(RectangleF rect, out float[] pointsX, out float[] pointsY) {
			bool res = false;
			List<float> ptsX = new List<float>();
			List<float> ptsY = new List<float>();
			if ((rect.Width > 0) && (rect.Height > 0)) {
				float dist = 40.0f;
				// nx counts intervals, so nx+1 points cover both edges; width 200 gives nx 5, step
				// 40, points at X through X+200, while Y points climb from Bottom.
				int nx = Convert.ToInt32(Math.Round(rect.Width / dist));
				int ny = Convert.ToInt32(Math.Round(rect.Height / dist));
				float stepx = rect.Width / nx;
				float stepy = rect.Height / ny;
				for (int i = 0; i <= nx; i++) {
					ptsX.Add(rect.X + stepx * i);
				}
				for (int i = 0; i <= ny; i++) {
					ptsY.Add(rect.Bottom - stepy * i);
				}
				res = true;
			}
			pointsX = ptsX.ToArray();
			pointsY = ptsY.ToArray();
			return res;
		}

		protected virtual bool GetMarks(RectangleF rect, double minX, double maxX, double minY, double maxY, out float[] pointsX, out float[] pointsY, out double[] valuesX, out double[] valuesY) {
			bool res = false;
			List<float> ptsX = new List<float>();
			List<float> ptsY = new List<float>();
			List<double> valX = new List<double>();
			List<double> valY = new List<double>();
			if ((rect.Width > 0) && (rect.Height > 0)) {
				float dist = 40.0f;
				int nx = Convert.ToInt32(Math.Round(rect.Width / dist));
				int ny = Convert.ToInt32(Math.Round(rect.Height / dist));
				// A side of 20 pixels or less rounds to zero intervals, and the method then
				// returns false with empty arrays.
				if ((nx > 0) && (ny > 0)) {
					double stepx = (maxX - minX) / nx;
					double stepy = (maxY - minY) / ny;
					float stepPtsx = rect.Width / nx;
					float stepPtsy = rect.Height / ny;
					for (int i = 0; i <= nx; i++) {
						valX.Add(minX + stepx * i);
						ptsX.Add(rect.Left + stepPtsx * i);
					}
					for (int i = 0; i <= ny; i++) {
						// Values fall from maxY while points grow from Top, so the top mark
						// carries maxY. Example: height 100 gives 2.5, which Math.Round takes to 2
						// (to even), so 0..100 yields 100, 50 and 0 at Top, Top+50 and Top+100.
						valY.Add(maxY - stepy * i);
						ptsY.Add(rect.Top + stepPtsy * i);
					}
					res = true;
				}
			}
			valuesX = valX.ToArray();
			valuesY = valY.ToArray();
			pointsX = ptsX.ToArray();
			pointsY = ptsY.ToArray();
			return res;
		}
		#endregion

		#region ======================= Отображение сетки
		public void Draw(Graphics gr, ref RectangleF area, RectangleF rect) {
			float[] xpoints, ypoints;
			if (GetMarks(rect, out xpoints, out ypoints)) {
				foreach (var xpt in xpoints) {
					var x = (float)xpt;
					// The 5-pixel tolerance keeps edge lines whose float positions drift slightly
					// past rect.
					if ((x >= rect.Left - 5) && (x <= rect.Right + 5)) {
						DrawVertical(gr, x, rect.Top, rect.Bottom);
					}
				}
				foreach (var ypt in ypoints) {
					var y = (float)ypt;
					if ((y >= rect.Top - 5) && (y <= rect.Bottom + 5)) {
						DrawHorizontal(gr, y, rect.Left, rect.Right);
					}
				}
			}
		}

		protected virtual void DrawVertical(Graphics gr, float x, float y1, float y2) {
		}
		protected virtual void DrawHorizontal(Graphics gr, float y, float x1, float x2) {
		}
		#endregion
	}
}
