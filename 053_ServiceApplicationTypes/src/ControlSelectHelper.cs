/*
 * Highlights a control with a fixed orange or clears the highlight; a DataGridView gets its
 * BackgroundColor set instead of BackColor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ServiceApplication.Types
{
    public class ControlSelectHelper
    {
        public static void SelectControl(Control control, bool select)
        {
            if (select)
            {
                if (control is DataGridView)
                    (control as DataGridView).BackgroundColor = Color.FromArgb(242, 188, 87);
                else
                    control.BackColor = Color.FromArgb(242, 188, 87);
            }
            else
            {
                try
                {
                    if (control is DataGridView)
                    {
                        (control as DataGridView).BackgroundColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        control.BackColor = Color.Transparent;
                    }
                }
                catch (ArgumentException)
                {
                    // A control that rejects a transparent BackColor throws ArgumentException, so
                    // it falls back to the window color.
                    control.BackColor = System.Drawing.SystemColors.Window;
                }
            }
        }
    }
}
