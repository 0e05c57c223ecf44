using System;
using System.ComponentModel;
using System.Resources;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Описание для элемента класса.
    /// </summary>
    public class LocalDescriptionAttribute : DescriptionAttribute
    {
        private string mAttribute;

        private Type mResource;

        /// <summary>
        /// Создает экземпляр атрибута.
        /// </summary>
        /// <param name="resource">Тип ресурса (информация о значениях)</param>
        /// <param name="attribute"></param>
        public LocalDescriptionAttribute(Type resource, string attribute)
        {
            mAttribute = attribute;
            mResource = resource;
            // Looked up once, in the constructor, using the UI culture current at that moment. A
            // missing key leaves the description null.
            DescriptionValue = GlobalResourceManager.Man(resource).GetString(mAttribute);
        }

        /// <summary>
        /// Описание.
        /// </summary>
        public override string Description
        {
            get { return DescriptionValue; }
        }
    }
}
