/*
 * Reads and writes values in an XmlDocument tree with a get-or-create pattern. A lookup finds a
 * child element or attribute, and if it is missing a new one is created and appended. Values are
 * written with the invariant culture so that numbers and dates read back the same on any system
 * locale. GetDataNode can key a child element by an attribute value and stamps a newly created
 * element through SetAttributeValue. ConvertToDateTime reads dates back and tries the invariant
 * culture first.
 */
using System;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Devices.m518module.Classes
{
    public static class XmlDataHelper
    {
        public static XmlNode GetDataNode(XmlNode file, string name, string attrName, object attrValue)
        {
            // Подготавливаем селектор выбора
            string select = name;
            // Example: name "range", attribute "index" and value 3 build the XPath
            // range[@index='3'].
            if ((attrName != null) && (attrValue != null)) select = select + string.Format("[@{0}='{1}']", attrName, attrValue);
            // Пытаемся захватить необходимую ветвь
            XmlNode workNode = file.SelectSingleNode(select);
            // Если забирать нечего, то сами создаем и добавляем
            if (workNode == null)
            {
                // Создаем
                workNode = file.OwnerDocument.CreateElement(name);
                // Устанавливаем ассоциированное значение, если есть
                if ((attrName != null) && (attrValue != null)) SetAttributeValue(workNode, attrName, attrValue);
                // Добавляем
                file.AppendChild(workNode);
            }
            // If several elements match the selector, the first is returned. A created element is
            // appended as the last child of file.
            return workNode;
        }
        public static void AddChildValue(XmlNode parent, string childName, object value)
        {
            // Локализуем
            XmlNode nodeChild = parent.SelectSingleNode(childName);
            // Если не найден, то надо его создать
            if (nodeChild == null)
            {
                // Создаем
                nodeChild = parent.OwnerDocument.CreateElement(childName);
                parent.AppendChild(nodeChild);
            }
            // Записываем значение
            nodeChild.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        public static void SetAttributeValue(XmlNode parent, string attributeName, object value)
        {
            XmlAttribute attribute = parent.Attributes[attributeName];
            // Если нет аттрибута, нужно его создать
            if (attribute == null)
            {
                // Создаем
                attribute = parent.OwnerDocument.CreateAttribute(attributeName);
                // Устанавливаем
                parent.Attributes.Append(attribute);
            }
            // Устанавливаем значение
            attribute.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        public static DateTime ConvertToDateTime(string s)
        {
            DateTime result;
            // Timestamps without a time zone are taken as local time.
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result))
            {
                return result;
            }
            else
            {
                // Falls back to the current culture. If this also fails, DateTime.Parse throws to
                // the caller.
                return DateTime.Parse(s);
            }
        }
    }
}
