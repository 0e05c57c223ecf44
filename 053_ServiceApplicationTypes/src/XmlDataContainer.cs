/*
 * Holds data as an XmlDocument rooted at a data element and reads and writes typed values by
 * XPath. Node resolves a path and creates any missing elements along it, so each Set and plain Get
 * call leaves the node in the tree. The TryGet methods only look a node up and never change the
 * tree. Number, date and boolean text uses the invariant culture; ClearEmptyNodes prunes elements
 * without text, and AddPointsTable writes a DataTable as caption, columns and rowset.
 */
using System.Xml;
using System.IO;
using System.Globalization;
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;

namespace ServiceApplication.Types
{
    public class XmlDataContainer
    {
        /// <summary>
        /// Shared with derived classes and exposed through Document; every accessor reads and
        /// writes this one tree.
        /// </summary>
        protected XmlDocument mDoc;
        /// <summary>
        /// Keeps stored numbers, dates and booleans independent of the machine's regional settings.
        /// </summary>
        protected CultureInfo mInvariant;

        public XmlDataContainer()
        {
            mDoc = new XmlDocument();
            // With no resolver, loading does not fetch external entities or DTDs.
            mDoc.XmlResolver = null;
            // A new container starts with a declaration and an empty data root; LoadXml replaces
            // both.
            mDoc.AppendChild(mDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            mDoc.AppendChild(mDoc.CreateElement("data"));
            mInvariant = CultureInfo.InvariantCulture;
        }

        public void LoadXml(string xml)
        {
            mDoc.LoadXml(xml);
        }

        public string GetClearXml()
        {
            return mDoc.InnerXml;
        }

		public string GetXml()
		{
			// Save writes indented output, unlike GetClearXml.
			StringWriter lWriter = new StringWriter();
			mDoc.Save(lWriter);

			return lWriter.ToString();
		}

		/// <summary>
		/// Hides the raw document from property grids.
		/// </summary>
		[Browsable(false)]
        public XmlDocument Document
        {
            get
            {
                return mDoc;
            }
        }

        public void ClearEmptyNodes()
        {
            RemoveEmptyChilds(mDoc.DocumentElement);
        }
        /// <summary>
        /// Prunes depth-first: descendants are handled before their parent, so
        /// &lt;a&gt;&lt;b/&gt;&lt;/a&gt; loses b and then a, because a's InnerText is then empty.
        /// Attributes do not count as content. A rowset is not descended into, but it is still
        /// removed when all of its text is empty.
        /// </summary>
        private void RemoveEmptyChilds(XmlNode node)
        {
            XmlNode lNext = node.LastChild;
            while (lNext != null)
            {
                XmlNode lToRemove = lNext;
                // The previous sibling is taken before any removal, so removing the current child
                // does not break the backward walk.
                lNext = lNext.PreviousSibling;
                if (lToRemove.HasChildNodes && lToRemove.Name != "rowset")
                {
                    RemoveEmptyChilds(lToRemove);
                }
                if (lToRemove.InnerText == String.Empty)
                {
                    node.RemoveChild(lToRemove);
                }
            }
        }

        /// <summary>
        /// Tries the whole path as XPath first. On no match it splits the path on '/', dropping
        /// empty steps, and walks down from the document, appending each missing step as an
        /// element. For example, "data/opt/x" on a new container finds data, then appends opt and
        /// x.
        /// </summary>
        public XmlNode Node(string path)
        {
            XmlNode result = mDoc.SelectSingleNode(path);
            if (result == null)
            {
                string[] nodes = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                XmlNode current = mDoc;
                foreach (string nd in nodes)
                {
                    XmlNode curr = current.SelectSingleNode(nd);
                    if (curr == null) curr = current.AppendChild(mDoc.CreateElement(nd));
                    current = curr;
                }

                result = current;
            }

            return result;
        }

        /// <summary>
        /// A missing path yields an empty string and leaves a new empty element behind.
        /// </summary>
        public string GetString(string path)
        {
            return Node(path).InnerText;
        }

        /// <summary>
        /// Only looks the node up: a missing node gives false with an empty string, while an
        /// existing empty node gives true.
        /// </summary>
        public bool TryGetString(string path, out string value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            value = String.Empty;
            if (n != null)
            {
                value = n.InnerText;
                res = true;
            }

            return res;
        }

        public void SetString(string path, string value)
        {
            Node(path).InnerText = value;
        }

        /// <summary>
        /// Empty text, including a node just created, makes Convert throw a FormatException.
        /// </summary>
        public double GetDouble(string path)
        {
            return Convert.ToDouble(Node(path).InnerText, mInvariant);
        }

        public bool TryGetDouble(string path, out double value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            // The value is NaN whenever the method returns false.
            value = double.NaN;
            if (n != null && !String.IsNullOrEmpty(n.InnerText))
            {
                double d;
				// NumberStyles.Any allows group separators and an exponent, so "1,234.5" parses as
				// 1234.5.
				if (Double.TryParse(n.InnerText, System.Globalization.NumberStyles.Any, mInvariant, out d))
                {
                    value = d;
                    res = true;
                }
            }
            return res;
        }

        public void SetDouble(string path, double value)
        {
            // Rounded to five decimals before writing, so 1.234567 is stored as "1.23457".
            value = Math.Round(value, 5);
            Node(path).InnerText = Convert.ToString(value, mInvariant);
        }

        public double GetInt32(string path)
        {
            return Convert.ToInt32(Node(path).InnerText, mInvariant);
        }

        public bool TryGetInt32(string path, out int value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            // The value is int.MinValue whenever the method returns false.
            value = int.MinValue;
            if (n != null && !String.IsNullOrEmpty(n.InnerText))
            {
                int d;
                if (Int32.TryParse(n.InnerText, System.Globalization.NumberStyles.Any, mInvariant, out d))
                {
                    value = d;
                    res = true;
                }
            }
            return res;
        }

        public void SetInt32(string path, int value)
        {
            Node(path).InnerText = Convert.ToString(value, mInvariant);
        }
        /// <summary>
        /// Uses the invariant culture; empty text throws.
        /// </summary>
        public DateTime GetDateTime(string path)
        {
            return DateTime.Parse(Node(path).InnerText, mInvariant);
        }

        public bool TryGetDateTime(string path, out DateTime value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            value = DateTime.MinValue;
            if (n != null && !String.IsNullOrEmpty(n.InnerText))
            {
                DateTime d;
                // AssumeLocal treats text without a zone as local time.
                if (DateTime.TryParse(n.InnerText, mInvariant, DateTimeStyles.AssumeLocal, out d))
                {
                    value = d;
                    res = true;
                }
            }
            return res;
        }

        public void SetDateTime(string path, DateTime value)
        {
            // The round-trip pattern keeps full tick precision and the zone designator for the
            // value's Kind.
            Node(path).InnerText = value.ToString("o", mInvariant);
        }

        public Guid GetGuid(string path)
        {
            // The Guid constructor throws on empty or malformed text.
            return new Guid(Node(path).InnerText);
        }

        /// <summary>
        /// Malformed text is caught and reported as false, with Guid.Empty as the value.
        /// </summary>
        public bool TryGetGuid(string path, out Guid value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            value = Guid.Empty;
            if (n != null && !String.IsNullOrEmpty(n.InnerText))
            {
                try
                {
                    value = new Guid(n.InnerText);
                    res = true;
                }
                catch
                {
                    res = false;
                }
            }
            return res;
        }

        public void SetGuid(string path, Guid value)
        {
            // Stored in the hyphenated form, in lower case.
            Node(path).InnerText = value.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Accepts "True" or "False" in any case, with surrounding whitespace; empty text throws.
        /// </summary>
        public bool GetBoolean(string path)
        {
            return Convert.ToBoolean(Node(path).InnerText, mInvariant);
        }

        public bool TryGetBoolean(string path, out bool value)
        {
            XmlNode n = mDoc.SelectSingleNode(path);
            bool res = false;
            value = false;
            if (n != null && !String.IsNullOrEmpty(n.InnerText))
            {
                try
                {
                    if (Boolean.TryParse(n.InnerText, out value))
                    {
                        res = true;
                    }
                }
                catch
                {
                    res = false;
                }
            }
            return res;
        }

        public void SetBoolean(string path, bool value)
        {
            // Writes "True" or "False", which both readers parse back.
            Node(path).InnerText = Convert.ToString(value, mInvariant);
        }

        /// <summary>
        /// Under nodePoints, appends a caption, a columns element that maps each key of columnNames
        /// to its title, and a rowset with one row per DataRow. Each row holds one child per key,
        /// so only the listed columns are written, and every key must be both a valid element name
        /// and a table column. ClearEmptyNodes does not descend into rowset, so empty cells survive
        /// there.
        /// </summary>
        public void AddPointsTable(XmlNode nodePoints, String caption, System.Collections.Generic.Dictionary<string, string> columnNames, DataTable table)
        {
			if (nodePoints != null)
			{
				XmlNode lNodeName = nodePoints.AppendChild(mDoc.CreateElement("caption"));
				lNodeName.InnerText = caption;

				XmlNode lNodeColumns = nodePoints.AppendChild(mDoc.CreateElement("columns"));

				foreach (String lName in columnNames.Keys)
				{
					XmlNode lNodeColumn = lNodeColumns.AppendChild(mDoc.CreateElement(lName));
					lNodeColumn.InnerText = columnNames[lName];
				}
				XmlNode lRowset = nodePoints.AppendChild(mDoc.CreateElement("rowset"));
				foreach (DataRow lRow in table.Rows)
				{
					XmlNode lNodeRow = lRowset.AppendChild(mDoc.CreateElement("row"));
					foreach (String lPName in columnNames.Keys)
					{
						XmlNode lNodeValue = lNodeRow.AppendChild(mDoc.CreateElement(lPName));
						// The generic text is written first; doubles are then rewritten rounded to
						// 7 decimals and floats to 4, so a float 0.123456 becomes "0.1235". DBNull
						// gives an empty string.
						lNodeValue.InnerText = Convert.ToString(lRow[lPName], System.Globalization.CultureInfo.InvariantCulture);
						if (lRow[lPName] is Double)
						{
							lNodeValue.InnerText = Convert.ToString(Math.Round(Convert.ToDouble(lRow[lPName]), 7), System.Globalization.CultureInfo.InvariantCulture);
						}
						if (lRow[lPName] is Single)
						{
							lNodeValue.InnerText = Convert.ToString(Math.Round(Convert.ToDouble(lRow[lPName]), 4), System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
			}
			else
            {
                // A null target is rejected before anything is appended.
                throw new ArgumentException("Не найдена нода для записи таблицы зафиксированных данных");
            }
        }
    }
}
