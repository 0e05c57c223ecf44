using System;

namespace ServiceApplication.Devices.StandardResistor
{
    /// <summary>
    /// Опции меры сопротивления, сохраняемые через SavedContainer: последние введённые
    /// в свойствах значения восстанавливаются при следующем создании экземпляра.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        /// <summary>
        /// The setters store values as given with no range check. SavedContainer restores whatever
        /// was last set, including negative or NaN numbers.
        /// </summary>
        private Double mAccuracy;
        private Double mResistance;
        private String mVoltageMeasurer;
        private String mSerialNumber;
        private String mName;
        private String mDescriptionFormat;

        /// <summary>
        /// Strings start empty rather than null, so a new instance never yields null until a setter
        /// assigns it. Numbers start at 0.
        /// </summary>
        public Options()
        {
            mAccuracy = 0;
            mResistance = 0;
            mVoltageMeasurer = String.Empty;
            mSerialNumber = String.Empty;
            mName = String.Empty;
            mDescriptionFormat = String.Empty;
        }

        /// <summary>
        /// Погрешность меры сопротивления.
        /// </summary>
        public Double Accuracy
        {
            get { return mAccuracy; }
            set { mAccuracy = value; }
        }

        /// <summary>
        /// Сопротивление, Ом.
        /// </summary>
        public Double Resistance
        {
            // The value is in ohms; callers convert the measured voltage into current with it.
            get { return mResistance; }
            set { mResistance = value; }
        }

        /// <summary>
        /// Имя экземпляра вольтметра.
        /// </summary>
        public String VoltageMeasurer
        {
            get { return mVoltageMeasurer; }
            set { mVoltageMeasurer = value; }
        }

        public String SerialNumber
        {
            get { return mSerialNumber; }
            set { mSerialNumber = value; }
        }

        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public String DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set { mDescriptionFormat = value; }
        }
    }
}
