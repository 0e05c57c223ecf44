using System;
using System.Collections.Generic;
using System.Text;
using ServiceApplication.Core.DB;
using Db = ServiceApplication.Core.DB.Database;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Builds SQL text for the check_checks, check_devices and check_vocabulary tables. Values are
    /// written into the text directly, not passed as parameters.
    /// </summary>
    public static class QueuryFactory
    {
        /// <summary>
        /// Конвертирует массив guid'ов в совместимый с запросми к БД тип данных.
        /// </summary>
        /// <param name="guidArray">Массив guid'ов для конвертациии.</param>
        /// <returns>Совместимый с запросами к БД тип данных, кофертированный из типа Guid.</returns>
        private static Object[] ConvertGuidsToObjects(Guid[] guidArray)
        {
            // Boxes each Guid so the arrays can be passed as params Object[].
            Object[] convertedGuids = new Object[guidArray.Length];
            for (Int32 i = 0; i < convertedGuids.Length; i++)
                convertedGuids[i] = guidArray[i];
            return convertedGuids;
        }

        /// <summary>
        /// Конвертирует массив типов словарных параметров элементов в совместимый с запросми к БД тип данных.
        /// </summary>
        /// <param name="itemTypesArray">Массив типов словарных параметров элементов для конвертациии.</param>
        /// <returns>Совместимый с запросами к БД тип данных, кофертированный из типа Int32.</returns>
        private static Object[] ConvertItemTypesToObjects(Db.VocabularyItemTypes[] itemTypesArray)
        {
            // Enum values are stored as their Int32 codes, matching the textType column compared
            // against (Int32) casts below.
            Object[] convertedGuids = new Object[itemTypesArray.Length];
            for (Int32 i = 0; i < convertedGuids.Length; i++)
                convertedGuids[i] = (Int32)itemTypesArray[i];
            return convertedGuids;
        }

        /// <summary>
        /// Конвертирует массив типов словарных параметров элементов в совместимую со строку запроса к БД конструкцию части запроса сравнения.
        /// </summary>
        /// <param name="arguments">Массив аргументов для конвертациии в строку.</param>
        /// <returns>Строковое совместимое с запросами к БД представление массива аргументов.</returns>
        private static String ConvertArrayToQueuryString(params Object[] arguments)
        {
            // Each value is lower-cased and single-quoted. For two Guids the result is "in
            // ('g1','g2');". A single value gives "= 'g1';", with no parentheses. The text always
            // ends with a semicolon, so nothing may be appended after it.
            StringBuilder queuryString = new StringBuilder();
            foreach (var item in arguments)
            {
                if (queuryString.Length > 0)
                    queuryString.Append(",");
                queuryString.AppendFormat("'{0}'", item.ToString().ToLower());
            }

            // The branch depends only on the count: more than one value selects "in", one value
            // selects "=".
            return arguments.Length > 1
                ? String.Format("in ({0});", queuryString.ToString())
                : String.Format("= {0};", queuryString.ToString());
        }

        /// <summary>
        /// Получить все возможные справочные данные по проверяемым устройствам.
        /// </summary>
        private static Db.VocabularyItemTypes[] VocabularyItemTypesValues
        {
            get
            {
                // Covers every declared value of the enum, so new enum members are included
                // automatically.
                Array vocabularyItemTypesValuesArray = Enum.GetValues(typeof(Db.VocabularyItemTypes));
                List<Db.VocabularyItemTypes> vocabularyItemTypesValuesList = new List<Db.VocabularyItemTypes>();
                foreach(var item in vocabularyItemTypesValuesArray)
                    vocabularyItemTypesValuesList.Add((Db.VocabularyItemTypes)item);
                return vocabularyItemTypesValuesList.ToArray();
            }
        }

        /// <summary>
        /// Создать запрос на выборку данных о проверках с идентификаторами устройств, перечисленных в аргументе.
        /// </summary>
        /// <param name="deviceGuids">Массив идентификаторов устройств, проверки которых нужно выбрать.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateSelectDevicesChecksQueury(params Guid[] deviceGuids)
        {
            return String.Format("select * from check_checks where deviceId {0}", ConvertArrayToQueuryString(ConvertGuidsToObjects(deviceGuids)));
        }

        /// <summary>
        /// Создать запрос на выборку данных о проверяемых устройствах с идентификаторами, перечисленными в аргументе.
        /// </summary>
        /// <param name="deviceGuids">Массив идентификаторов устройств, которые нужно выбрать.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateSelectCheckDevicesQueury(params Guid[] deviceGuids)
        {
            return String.Format("select * from check_devices where deviceId {0}", ConvertArrayToQueuryString(ConvertGuidsToObjects(deviceGuids)));
        }

        /// <summary>
        /// Создать запрос на удаление данных о проверяемых устройствах с идентификаторами, перечисленными в аргументе.
        /// </summary>
        /// <param name="deviceGuids">Массив идентификаторов устройств, которые нужно выбрать.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateDeleteCheckDevicesQueury(params Guid[] deviceGuids)
        {
            return String.Format("delete from check_devices where deviceId {0}", ConvertArrayToQueuryString(ConvertGuidsToObjects(deviceGuids)));
        }

        /// <summary>
        /// Создать запрос на удаление данных о проверках с идентификаторами устройств, перечисленными в аргументе.
        /// </summary>
        /// <param name="deviceGuids">Массив идентификаторов устройств, проверки которых нужно удалить.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateDeleteCheckDevicesChecksQueury(params Guid[] deviceGuids)
        {
            return String.Format("delete from check_checks where deviceId {0}", ConvertArrayToQueuryString(ConvertGuidsToObjects(deviceGuids)));
        }

        /// <summary>
        /// Создать запрос на выборку данных о проверяемых устройствах.
        /// </summary>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateSelectWidedCheckingDevicesQueury()
        {
            // The model name and site name come from two joins on check_vocabulary, told apart by
            // textType. LEFT JOIN keeps devices that have no vocabulary entry; their names are
            // null.
            return "select a.* , b.textValue modelName, c.textValue siteName from check_devices a " +
                   String.Format("LEFT JOIN check_vocabulary b on b.textId = a.modelId and b.textType = {0} ", (Int32)Db.VocabularyItemTypes.Model) +
                   String.Format("LEFT JOIN check_vocabulary c on c.textId = a.workSiteId and c.textType = {0};", (Int32)Db.VocabularyItemTypes.Site);
        }

        /// <summary>
        /// Создать запрос на выборку данных о проверяемых устройствах с идентификаторами, перечисленными в аргументе.
        /// </summary>
        /// <param name="deviceGuids">Массив идентификаторов устройств, которые нужно выбрать.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateSelectWidedCheckingDeviceQueury(params Guid[] deviceGuids)
        {
            // Same joins as the full query, with no semicolon after the joins so the where clause
            // can follow. The ending semicolon comes from ConvertArrayToQueuryString.
            return "select a.* , b.textValue modelName, c.textValue siteName from check_devices a " +
                   String.Format("LEFT JOIN check_vocabulary b on b.textId = a.modelId and b.textType = {0} ", (Int32)Db.VocabularyItemTypes.Model) +
                   String.Format("LEFT JOIN check_vocabulary c on c.textId = a.workSiteId and c.textType = {0}", (Int32)Db.VocabularyItemTypes.Site) +
                   String.Format(" where a.deviceId {0}", ConvertArrayToQueuryString(ConvertGuidsToObjects(deviceGuids)));
        }

        /// <summary>
        /// Создать запрос на выборку данных по типам устройств, операторов и цехов, перечисленным в аргументе.
        /// </summary>
        /// <param name="selectedItemTypes">Массив типов вложенных элементов, по которым будет выборка.</param>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateCheckVocabularyQueury(params Db.VocabularyItemTypes[] selectedItemTypes)
        {
            // Item types are quoted like other values, for example "in ('1','2');" for two types.
            return String.Format("select * from check_vocabulary where textType {0}", ConvertArrayToQueuryString(ConvertItemTypesToObjects(selectedItemTypes)));
        }

        /// <summary>
        /// Создать запрос на выборку данных по типам устройств, операторов и цехов.
        /// </summary>
        /// <returns>Строка запроса для сиспользования в запросах к БД.</returns>
        public static String CreateFullCheckVocabularyQueury()
        {
            // Selects the vocabulary rows of every defined item type.
            return CreateCheckVocabularyQueury(VocabularyItemTypesValues);
        }
    }
}
