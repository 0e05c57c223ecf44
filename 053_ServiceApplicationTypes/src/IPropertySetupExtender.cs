namespace ServiceApplication.Types
{
    /// <summary>
    /// Интерфейс, который определяет возможность отключения расширенных настроек свойства.
    /// </summary>
    public interface IPropertySetupExtender
    {
        /// <summary>
        /// When false, the extended property settings are turned off.
        /// </summary>
        bool ExtendedProperties { get; set; }
    }
}
