using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{ // AmbientConditions
    /// <summary>
    /// Holds the ambient readings. A property stays null when its Variable was not supplied.
    /// </summary>
    public class AmbientConditions
    { // class AmbientConditions
        #region Свойства

        /// <summary>
        /// Давление окружающей среды
        /// </summary>
        public LoadPoint Pressure { get; private set; }
        /// <summary>
        /// Влажность окружающей среды
        /// </summary>
        public LoadPoint Humidity { get; private set; }
        /// <summary>
        /// Температура окружающей среды
        /// </summary>
        public LoadPoint Temperature { get; private set; } 

        #endregion

        #region Конструктор

        /// <summary>
        /// Each argument is optional and independent. A non-null Variable must have a sub-value
        /// named "Value". Parameter order is humidity, temperature, pressure, which differs from
        /// the property order.
        /// </summary>
        public AmbientConditions(Variable humidity=null, Variable temperatute=null, Variable pressure=null)
        { // method constructor
            if (humidity!=null)
            { // if initialize humidity
                Humidity = new LoadPoint(humidity.SubValues["Value"].Value, humidity.UsedUnits);
            } // if initialize humidity

            if (temperatute!=null)
            { // if initialize temperature
                Temperature = new LoadPoint(temperatute.SubValues["Value"].Value, temperatute.UsedUnits);
            } // if initialize temperature

            if (pressure != null)
            { // if initialize pressure
                Pressure = new LoadPoint(pressure.SubValues["Value"].Value, pressure.UsedUnits);
            } // if initialize pressure
        } // method constructor

        #endregion
    } // class AmbientConditions
} // AmbientConditions
