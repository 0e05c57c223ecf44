/*
 * Defines an error event-argument type and an indexer that stores nothing. ErrorHandlerEventArgs
 * carries an exception together with the reflected method it is paired with. Each read of
 * VirtualArray<T> raises GetValue with an args object holding the index and returns whatever Value
 * the handlers left in it. Each write raises SetValue with the index and the value. With no
 * handler attached, the accessor throws ArgumentNullException naming the event.
 */
using System;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    public class ErrorHandlerEventArgs : EventArgs
    {
        private Exception mExc;
        private MethodBase mMethod;
        public ErrorHandlerEventArgs(MethodBase method, Exception exc)
            : base()
        {
            mExc = exc;
            mMethod = method;
        }
        public Exception Exc
        {
            get { return mExc; }
        }
        public MethodBase Method
        {
            get { return mMethod; }
        }
    }
    /// <summary>
    /// Динамический массив с переопределяемыми операциями записи/чтения
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class VirtualArray<T>
    {
        /// <summary>
        /// Shared by reads and writes: for a read a handler fills Value, and for a write it
        /// receives both the index and the value.
        /// </summary>
        public class VirtualArrayChangeEventArgs : EventArgs
        {
            private T mValue;
            private int mIndex;
            public VirtualArrayChangeEventArgs()
                : base()
            {
                mValue = default(T);
                mIndex = 0;
            }
            public VirtualArrayChangeEventArgs(int index, T value)
                : base()
            {
                mValue = value;
                mIndex = index;
            }
            public T Value
            {
                get { return mValue; }
                set { mValue = value; }
            }
            public int Index
            {
                get { return mIndex; }
                set { mIndex = value; }
            }
        }

        public event EventHandler<VirtualArrayChangeEventArgs> SetValue;
        public event EventHandler<VirtualArrayChangeEventArgs> GetValue;

        /// <summary>
        /// The index is passed on unchecked, so bounds and negative indexes are left to the
        /// handlers. With several GetValue handlers, all see the same args object and the last
        /// Value set wins.
        /// </summary>
        public T this[int index]
        {
            get
            {
                if (GetValue != null)
                {
                    VirtualArrayChangeEventArgs arg = new VirtualArrayChangeEventArgs();
                    arg.Index = index;
                    GetValue(this, arg);
                    return arg.Value;
                }
                else
                {
                    throw new ArgumentNullException("GetValue", "Событие чтения значения не назначено");
                }
            }
            set
            {
                if (SetValue != null)
                {
                    SetValue(this, new VirtualArrayChangeEventArgs(index, value));
                }
                else
                {
                    throw new ArgumentNullException("SetValue", "Событие установки значения не назначено");
                }
            }
        }
    }
}
