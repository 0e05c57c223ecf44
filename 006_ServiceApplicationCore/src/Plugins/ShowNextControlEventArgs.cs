/*
 * Event data that carries the Windows Forms control to show next; the control is set at
 * construction and cannot be changed.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Core.Plugins
{
    public class ShowNextControlEventArgs : EventArgs
    {
        private Control mControl;

        public ShowNextControlEventArgs(Control ctrl)
        {
            mControl = ctrl;
        }

        public Control Control
        {
            get { return mControl; }
        }

    }
}
