using System;
using System.ComponentModel;
using System.Resources;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Отображаемое имя.
    /// </summary>
    public class LocalDisplayNameAttribute : DisplayNameAttribute
    {
        private string mAttribute;

        private Type mResource;

        /// <summary>
        /// Создает экземпляр класса.
        /// </summary>
        /// <param name="resource">Тип ресурса (информация о значениях)</param>
        /// <param name="attribute"></param>
        public LocalDisplayNameAttribute(Type resource, string attribute)
        {
            mAttribute = attribute;
            mResource = resource;
            // Resolved once at construction, using the UI culture current at that moment.
            DisplayNameValue = GlobalResourceManager.Man(resource).GetString(mAttribute);
            // A missing resource key falls back to the key itself. Example: key "Port" is shown as
            // "Port".
            if (DisplayNameValue == null)
            {
                DisplayNameValue = mAttribute;
            }
        }

        /// <summary>
        /// Отображаемое имя.
        /// </summary>
        public override string DisplayName
        {
            get { return DisplayNameValue; }
        }
    }
}
