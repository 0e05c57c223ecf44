/*
 * Carries a changed value, its Trick number and whether the change was internal or external, to
 * handlers matching ValueChangeHandler.
 */
using System;

namespace ScaleMeter
{
    public class ValueChangeEventArgs : EventArgs
    {
        public ValueChangeEventSource Source;
        public double Value;
        public double Trick;

        /// <summary>
        /// Stores each argument unchanged; the fields stay public and writable afterwards.
        /// </summary>
        public ValueChangeEventArgs(ValueChangeEventSource newSource, double newValue, double newTrick)
        {
            Source = newSource;
            Value = newValue;
            Trick = newTrick;
        }
    }

    public enum ValueChangeEventSource { vcesInternal, vcesExternal };

    public delegate void ValueChangeHandler(object sender, ValueChangeEventArgs e);
}
