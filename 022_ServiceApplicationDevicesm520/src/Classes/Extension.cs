/*
 * Finds a child element or attribute by name on an XmlNode, creating it through the owner document
 * and appending it when it is missing.
 */
using System.Xml;

namespace ServiceApplication.Devices.m520.Classes
{	public static class XmlExtension
	{
		public static XmlNode GetNode(this XmlNode parentNode, string name)
		{
			// The indexer returns the first child element with this name, or null if there is
			// none.
			XmlNode node = parentNode[name];
			if (node == null)
			{
				node = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(name));
			}
			return node;
		}
		public static XmlNode GetNode(this XmlNode parentNode, string name, bool createNew)
		{
			XmlNode node = parentNode[name];
			// When createNew is true, a new element is appended even if one with that name already
			// exists.
			if (node == null || createNew)
			{
				node = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(name));
			}
			return node;
		}
		public static XmlAttribute GetAttribute(this XmlNode parentNode, string name)
		{
			XmlAttribute attr = parentNode.Attributes[name];
			if (attr == null)
			{
				attr = parentNode.Attributes.Append(parentNode.OwnerDocument.CreateAttribute(name));
			}
			return attr;
		}
	}
}
