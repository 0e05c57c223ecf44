using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Линейный диапазон
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LinearRange<T> where T : new()
    {
        /// <summary>
        /// Пустой линейный диапазон
        /// </summary>
        public static readonly LinearRange<T> Empty = new LinearRange<T>();

        /// <summary>
        /// Начало отрезка
        /// </summary>
        public T StartBorder { get; set; }
        /// <summary>
        /// Конец отрезка
        /// </summary>
        public T EndBorder { get; set; }

        /// <summary>
        /// Состоит из одного элемента
        /// </summary>
        public bool IsSingle
        {
            get
            {
                // This calls Equals on the start border, so a null start border passed to the
                // second constructor throws here.
                return StartBorder.Equals(EndBorder);
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public LinearRange()
        {
            // Value types keep their default; reference types get a new instance so that neither
            // border is null.
            StartBorder = default(T) != null ? default(T) : new T();
            EndBorder = default(T) != null ? default(T) : new T();
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="startBorder">Начало отрезка</param>
        /// <param name="endBorder">Конец отрезка</param>
        public LinearRange(T startBorder, T endBorder)
        {
            this.StartBorder = startBorder;
            this.EndBorder = endBorder;
        }
    }

    public class ControlViewer : IDisposable
    {
        /// <summary>
        /// Текущий контрол
        /// </summary>
        private Control mControl;

        public bool IsControlValid => mControl != null;

        public Control Control
        {
            get => mControl;
            set
            {
                // Assigning the control already held does nothing, so a shown control is never
                // disposed while it is still in use.
                if (mControl != value)
                {
                    // The previous control is disposed before it is replaced, so callers must not
                    // reuse it after assigning a new one.
                    if(IsControlValid)
                        mControl.Dispose();
                    mControl = value;
                    // Assigning null only clears the viewer and shows nothing. Without a library
                    // object the control is stored but not shown.
                    if (IsControlValid && IsLibObjectValid)
                        mLibObject.ShowNextControl(mControl);
                }
            }
        }

        /// <summary>
        /// Объект библиотеки для работы с элементами интерфейса
        /// </summary>
        private LibraryControlBase mLibObject;

        private bool IsLibObjectValid => mLibObject != null;

        public ControlViewer(LibraryControlBase libObject)
        {
            mLibObject = libObject;
            Control = null;
        }
        
        public void Dispose()
        {
            if (IsControlValid)
                mControl.Dispose();
            // The library object is kept; only the current control is released.
            mControl = null;
        }
    }
}
