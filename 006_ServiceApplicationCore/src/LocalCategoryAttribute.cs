using System;
using System.ComponentModel;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Категории элемента класса.
    /// </summary>
    public class LocalCategoryAttribute : CategoryAttribute
    {
        private string mAttribute;

        private Type mResource;

        /// <summary>
        /// Создает экземпляр категории.
        /// </summary>
        /// <param name="resource">Тип ресурса (информация о значениях)</param>
        /// <param name="attribute"></param>
        public LocalCategoryAttribute(Type resource, string attribute)
        {
            mAttribute = attribute;
            mResource = resource;
        }

        /// <summary>
        /// Возвращает категорию по строке.
        /// </summary>
        /// <param name="value">Строковое значение</param>
        /// <returns></returns>
        protected override string GetLocalizedString(string value)
        {
            // Looked up only when the base first asks for the localized category. The key used is
            // mAttribute, not value.
            string result = GlobalResourceManager.Man(mResource).GetString(mAttribute);
            // An empty or missing entry falls back to the base lookup of value.
            if (string.IsNullOrEmpty(result))
            {
                result = base.GetLocalizedString(value);
            }
            return result;
        }
    }
}
