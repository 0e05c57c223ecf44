using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Разделительная линия с градиентом (вертикальная при Dock Left/Right).
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class GradientLine : Control
    {
        public GradientLine()
        {
            // ResizeRedraw repaints the whole control on resize, so the gradient is redrawn across
            // the new size.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // LinearGradientBrush rejects an empty rectangle, so a zero-size control paints
            // nothing.
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            using (var brush = new LinearGradientBrush(ClientRectangle, SystemColors.Window, SystemColors.ControlDark, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
