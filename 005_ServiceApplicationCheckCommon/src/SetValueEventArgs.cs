using System;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Класс аргументов, передаваемых в функцию, извещающую об установке свойства
    /// </summary>
    public class SetValueEventArgs : EventArgs
    {
        private string mName;               // Имя свойства
        private object mData;               // Значение свойства

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя свойства</param>
        /// <param name="data">Устанавливаемое значение</param>
        public SetValueEventArgs( string name, object data )
        {
            // Name and data are fixed at construction; handlers can only read them.
            mName = name;
            mData = data;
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
        }

    }
}
