using System;
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Окно.
    /// </summary>
    public class Win32Window : IWin32Window
    {
        private IntPtr handle;

        /// <summary>
        /// Создает экземпляр окна заданного типа.
        /// </summary>
        /// <param name="window">Тип окна</param>
        public Win32Window(IWin32Window window)
        {
            // The handle is read once here. If the window's handle is recreated later, this object
            // keeps the old one.
            handle = window.Handle;
        }

        #region IWin32Window Members
        IntPtr IWin32Window.Handle
        {
            get { return handle; }
        }
        #endregion
    }
}
