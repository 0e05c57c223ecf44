/*
 * Holds one setting value and records whether a different value was ever assigned to it. Once the
 * Value setter raises the Changed flag, the flag stays raised through later assignments. Only
 * ValueAndReset stores a value with the flag lowered.
 */
using System;

namespace ServiceApplication.Devices.m520.Classes
{
    /// <summary>
    /// Отслеживаемая настройка
    /// </summary>
    /// <typeparam name="T">Тип настройки</typeparam>
    public class SettingsProperty<T>
    {
        private T mValue;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="defaultValue">Значение по умолчанию</param>
        public SettingsProperty(T defaultValue)
        {
            mValue = defaultValue;
            Changed = false;
        }

        /// <summary>
        /// Изменилась
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Значение
        /// </summary>
        public T Value
        {
            get { return mValue; }
            set
            {
                // When either side is null, Equals decides. Null to null keeps Changed as it was,
                // while null to a non-null value raises it.
                if (mValue == null || value == null)
                {
                    if (!Equals(mValue, value))
                    {
                        Changed = true;
                    }
                }
                else if (mValue is IComparable && value is IComparable)
                {
                    // Comparable types such as uint and bool take this branch. For a
                    // SettingsProperty<uint> holding 5, assigning 7 gives a nonzero CompareTo and
                    // raises Changed, while assigning 5 again leaves Changed as it was.
                    if ((mValue as IComparable).CompareTo(value) != 0)
                    {
                        Changed = true;
                    }
                }
                else
                {
                    // Any other type is compared as a 64-bit integer. A type that Convert.ToInt64
                    // cannot handle throws here, before the value is stored.
                    long v1 = Convert.ToInt64(mValue);
                    long v2 = Convert.ToInt64(value);
                    if (v1 != v2)
                    {
                        Changed = true;
                    }
                }

                // The value is stored on every path, even when it is equal to the old one.
                mValue = value;
            }
        }

        /// <summary>
        /// Значение и сбросить изменение
        /// </summary>
        public T ValueAndReset
        {
            set
            {
                // This is the only place Changed is lowered, and the value is stored without any
                // comparison.
                Changed = false;
                mValue = value;
            }
        }
    }
}
