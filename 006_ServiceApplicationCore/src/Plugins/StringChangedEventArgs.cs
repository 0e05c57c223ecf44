using System;

namespace ServiceApplication.Core.Plugins
{
    /// <summary>
    /// Старое и новое значение изменившейся строки.
    /// </summary>
    public class StringChangedEventArgs : EventArgs
    {
        public StringChangedEventArgs(string oldValue, string newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// The setters are private, so handlers see only the values given at construction.
        /// </summary>
        public string OldValue { get; private set; }
        public string NewValue { get; private set; }
    }
}
