using System;
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Параметры окна.
    /// </summary>
    [Serializable]
    public class WindowData
    {
        /// <summary>
        /// Левый верхний угол
        /// </summary>
        public int Left;

        /// <summary>
        /// Левый верхний угол
        /// </summary>
        public int Top;

        /// <summary>
        /// Ширина
        /// </summary>
        public int Width;

        /// <summary>
        /// Высота
        /// </summary>
        public int Height;

        /// <summary>
        /// Проверяет свойства элемента на валидность.
        /// </summary>
        /// <param name="control">Проверяемый элемент</param>
        /// <returns></returns>
        public bool IsValid(Control control)
        {
            // A valid window is wider and taller than 10 px and overlaps the working area of the
            // control's screen by at least 20 px on each edge. Example: with a working area 1920
            // px wide starting at 0, any Left of 1900 or more is rejected.
            bool result = true;
            if(Width <= 10) result = false;
            if(Height <= 10) result = false;
            Screen sc = Screen.FromControl(control);
            if (Left >= sc.WorkingArea.Right - 20) result = false;
            if (Top >= sc.WorkingArea.Bottom - 20) result = false;
            if (Left + Width <= sc.WorkingArea.Left + 20) result = false;
            if (Top + Height <= sc.WorkingArea.Top + 20) result = false;
            return result;
        }
    }
}
