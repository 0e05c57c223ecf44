/*
 * Draws a progress bar with caller-set text centred on it. The constructor turns on user painting,
 * so OnPaint replaces the native drawing. When visual styles are available, OnPaint draws the
 * themed track and then a chunk strip sized to the value's share of the range. Otherwise it only
 * fills the background. In both branches CustomText is drawn last, so it sits on top.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;


namespace ServiceApplication.Devices.m520.Classes
{
	[ToolboxItem(false)]
	public class CustomProgressBar : ProgressBar
	{
		public CustomProgressBar() : base()
		{
			// UserPaint makes WinForms call OnPaint instead of letting the native control draw,
			// and the double-buffering flags stop flicker on each repaint.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			CustomText = String.Empty;
		}

		public string CustomText { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = this.ClientRectangle;
			Graphics g = e.Graphics;

			if (ProgressBarRenderer.IsSupported)
			{
				ProgressBarRenderer.DrawHorizontalBar(g, rect);

				// Shrinks the area by 3 pixels on every side so chunks and text stay inside the
				// themed border.
				rect.Inflate(-3, -3);
				if (this.Value > 0)
				{
					// As we doing this ourselves we need to draw the chunks on the progress
					// bar ourselves...
					double fillPercent = (Convert.ToDouble(this.Value - this.Minimum) / Convert.ToDouble(this.Maximum - this.Minimum));
					// The clamp keeps the chunk inside the bar; e.g. Minimum 0, Maximum 200 and
					// Value 50 give 0.25, so a 100-pixel inner width yields a 25-pixel chunk.
					if (fillPercent < 0.0) fillPercent = 0.0;
					if (fillPercent > 1.0) fillPercent = 1.0;
					int width = Convert.ToInt32(fillPercent * Convert.ToDouble(rect.Width));

					// the rectangle is then smaller than we'd need as the rounded progress
					// bar look is so different...
					Rectangle rectBound = new Rectangle(rect.X, rect.Y, width, rect.Height);
					ProgressBarRenderer.DrawHorizontalChunks(g, rectBound);
				}
				// Draw text
				StringFormat frm = new StringFormat();
				frm.Alignment = StringAlignment.Center;
				frm.Trimming = StringTrimming.EllipsisWord;

				g.SmoothingMode = SmoothingMode.HighSpeed;
				g.DrawString(CustomText, this.Font, new SolidBrush(this.ForeColor), rect, frm);
			}
			else
			{
				// Without visual styles no progress is drawn, only the background and the text.
				g.FillRectangle(new SolidBrush(this.BackColor), rect);

				StringFormat frm = new StringFormat();
				frm.Alignment = StringAlignment.Center;
				frm.Trimming = StringTrimming.EllipsisWord;

				g.SmoothingMode = SmoothingMode.HighSpeed;
				g.DrawString(CustomText, this.Font, new SolidBrush(this.ForeColor), rect, frm);
			}
		}

		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
	}
}
