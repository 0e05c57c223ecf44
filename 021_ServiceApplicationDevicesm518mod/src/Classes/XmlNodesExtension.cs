/*
 * Supplies extension methods for XmlNode that find or create child elements and attributes and
 * write values in the invariant culture. GetDataNode keys a child element by an optional
 * attribute. GetRangeNode and GetSeriesNode are fixed forms of the same lookup for "range" and
 * "series" elements keyed by an integer index attribute. On creation they set that attribute
 * through SetAttributeValue, so a later call with the same index finds the same element. The class
 * has no access modifier and so is internal to its assembly.
 */
using System;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Devices.m518module.Classes
{
    static class XmlNodesExtension
    {
        /// <summary>
        /// Only the first child with this name is updated. Setting InnerText replaces any child
        /// nodes that element held with plain text.
        /// </summary>
        public static void AddChildValue(this XmlNode parent, string childName, object value)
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
        public static XmlNode GetDataNode(this XmlNode file, string name, string attrName, object attrValue)
        {
            // Подготавливаем селектор выбора
            string select = name;
            // When only one of attrName or attrValue is given, the lookup and the created element
            // both ignore the attribute.
            if ((attrName != null) && (attrValue != null)) select = select + string.Format("[@{0}='{1}']", attrName, attrValue);
            // Пытаемся захватить необходимую ветвь
            XmlNode workNode = file.SelectSingleNode(select);
            // Если забирать нечего, то сами создаем и добавляем
            if (workNode == null)
            {
                // Создаем
                workNode = file.OwnerDocument.CreateElement(name);
                // Устанавливаем ассоциированное значение, если есть
                if ((attrName != null) && (attrValue != null)) workNode.SetAttributeValue(attrName, attrValue);
                // Добавляем
                file.AppendChild(workNode);
            }
            return workNode;
        }
        public static XmlNode GetRangeNode(this XmlNode parent, int index)
        {
            // Example: index 2 gives the XPath range[@index='2'].
            string select = string.Format("range[@index='{0}']", index);
            XmlNode nodeRange = parent.SelectSingleNode(select);
            // Если не найден, то надо его создать
            if (nodeRange == null)
            {
                // Создаем
                nodeRange = parent.OwnerDocument.CreateElement("range");
                // The index attribute must be set here; otherwise the selector above would never
                // match this element, and every call would append another one.
                nodeRange.SetAttributeValue("index", index);
                parent.AppendChild(nodeRange);
            }
            return nodeRange;
        }
        public static XmlNode GetSeriesNode(this XmlNode parent, int index)
        {
            // Same lookup as GetRangeNode, keyed on "series" elements, for example
            // series[@index='0'].
            string select = string.Format("series[@index='{0}']", index);
            XmlNode nodeSeries = parent.SelectSingleNode(select);
            // Если не найден, то надо его создать
            if (nodeSeries == null)
            {
                // Создаем
                nodeSeries = parent.OwnerDocument.CreateElement("series");
                nodeSeries.SetAttributeValue("index", index);
                parent.AppendChild(nodeSeries);
            }
            return nodeSeries;
        }
        public static void SetAttributeValue(this XmlNode parent, string attributeName, object value)
        {
            // Attributes is null for nodes other than elements, so parent must be an element.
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
    }
}
