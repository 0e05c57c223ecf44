#region

using ServiceApplication.Check.Common;

#endregion

namespace ServiceApplication.PneumaticOutputCheck.Data
{
    /// <summary>
    ///     Класс CloenableMarshalByRefObject.
    /// </summary>
    public abstract class CloenableMarshalByRefObject : System.MarshalByRefObject, System.ICloneable
    {
        //
        // Object Interface
        //
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: value-type fields are duplicated,
            // reference-type fields are shared between original and copy.
            return MemberwiseClone();
        }
    }


    /// <summary>
    ///     Класс BaseCheckData.
    /// </summary>
    public class BaseCheckData : CloenableMarshalByRefObject
    {
        #region Public properties

        /// <summary>
        ///     Возвращает или задает температуру, по умолчанию 20 С.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        ///     Возвращает или задает атмосферное давление, по умолчанию 760 мм рт. ст.
        /// </summary>
        public double AtmosphericPressure { get; set; }

        /// <summary>
        ///     Возвращает или задает влажность, по умолчанию 50 %.
        /// </summary>
        public double Humidity { get; set; }

        /// <summary>
        ///     Возвращает или задает id точки поверки
        /// </summary>
        /// <value>Возвращает или задает id точки поверки</value>
        /// <returns>Возвращает или задает id точки поверки</returns>
        public System.Guid CheckSiteId { get; set; }

        /// <summary>
        ///     Возвращает или задает тип метода обработки результатов поверки
        /// </summary>
        /// <value>Возвращает или задает тип метода обработки результатов поверки</value>
        /// <returns>Возвращает или задает тип метода обработки результатов поверки</returns>
        public CheckMethod VariationComputingMethodType { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Each new record starts with normal test conditions, so a caller only sets the values
        /// that differ from them.
        /// </summary>
        public BaseCheckData()
        {
            // Results are processed by the reduced-error method unless the caller chooses another.
            VariationComputingMethodType = CheckMethod.ByErrorDifference;
            // Defaults are 20 °C, 760 mmHg and 50 % humidity.
            Temperature = 20;
            AtmosphericPressure = 760;
            Humidity = 50;
            // Guid.Empty means no verification point has been assigned yet.
            CheckSiteId = System.Guid.Empty;
        }

        #endregion
    }
}
