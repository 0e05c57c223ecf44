using System;
using System.Globalization;
using System.Xml;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Вспомогательные функции для работы с документами xml
    /// </summary>
    static class XmlDataHelper
    {
        /// <summary>
        /// Получить или создать заданный узел с аттрибутами
        /// </summary>
        /// <param name="file"></param>
        /// <param name="name"></param>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        /// <returns></returns>
        public static XmlNode GetDataNode(XmlNode file, string name, string attrName, object attrValue)
        {
            //Формируем XPath-пусть
            string path = name;
            // The attribute filter is added only when both the name and the value are given;
            // otherwise the first element with that name matches.
            if (attrName != null && attrValue != null)
            {
                // The value is placed inside single quotes, so a value containing a quote would
                // break the XPath expression.
                path += string.Format("[@{0}='{1}']", attrName, attrValue);
            }

            //Пробуем найти существующую
            XmlNode node = file.SelectSingleNode(path);
            // A missing node is created and appended, so callers always get a node back and the
            // document grows as a side effect.
            if (node == null)
            {
                node = file.OwnerDocument.CreateElement(name);
                if (attrName != null && attrValue != null)
                {
                    SetAttributeValue(node, attrName, attrValue);
                }
                file.AppendChild(node);
            }
            return node;
        }

        /// <summary>
        /// Добавить дочерний к узлу с текстовым значением
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <param name="value"></param>
        public static void AddChildValue(XmlNode parent, string childName, object value)
        {
            // Only the first child with this name is reused, and its text is overwritten.
            XmlNode child = parent.SelectSingleNode(childName);
            if (child == null)
            {
                child = parent.OwnerDocument.CreateElement(childName);
                parent.AppendChild(child);
            }
            // Written in invariant culture so numbers use '.' and LoadData can read them back on
            // any locale.
            child.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Установить значение атрибута
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        public static void SetAttributeValue(XmlNode parent, string attributeName, object value)
        {
            XmlAttribute attr = parent.Attributes[attributeName];
            if (attr == null)
            {
                attr = parent.OwnerDocument.CreateAttribute(attributeName);
                parent.Attributes.Append(attr);
            }
            // Invariant culture keeps the attribute text the same on every locale.
            attr.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Преобразовать значение к типу DateTime
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static DateTime ConvertToDateTime(string s)
        {
            DateTime res;
            // Tries the invariant format written by SaveData first, then the current culture;
            // DateTime.Parse throws if both fail.
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out res))
            { return res; }
            else
            { return DateTime.Parse(s); }
        }
    }
}
