using System;
using ServiceApplication.Core.DB;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Значение словаря: идентификатор, текст и вид словаря.
    /// </summary>
    public class ItemData
    {
        /// <summary>
        /// Nothing outside this constructor assigns the properties, so an item keeps its values
        /// after creation.
        /// </summary>
        public ItemData(Guid guid, string value, Database.VocabularyItemTypes type)
        {
            Guid = guid;
            Value = value;
            Type = type;
        }

        public Guid Guid { get; private set; }

        public string Value { get; private set; }

        public Database.VocabularyItemTypes Type { get; private set; }
    }
}
