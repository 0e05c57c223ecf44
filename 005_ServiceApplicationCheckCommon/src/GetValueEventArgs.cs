using System;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Класс аргументов, передаваемых в функцию, извещающую о запросе значения свойства
    /// </summary>
    public class GetValueEventArgs : EventArgs
    {
        private string mName;               // Имя свойства
        private object mData;               // Значение свойства
        private bool mExists;               // Признак наличия значения

        /// <summary>
        /// Exists starts false and Data null, so a request no handler answers reads as no value.
        /// </summary>
        public GetValueEventArgs( string name )
        {
            mName = name;
            mData = null;
            mExists = false;
        }

        /// <summary>
        /// Имя свойства
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// Значение свойства
        /// </summary>
        public object Data
        {
            get
            {
                return mData;
            }

            set
            {
                mData = value;
            }
        }

        /// <summary>
        /// Признак наличия значения свойства
        /// </summary>
        public bool Exists
        {
            // Handlers set this to true when they supply Data; it is what separates a stored null
            // from no value at all.
            get
            {
                return mExists;
            }

            set
            {
                mExists = value;
            }
        }

    }
}
