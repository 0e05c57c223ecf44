/*
 * Builds report XML on the document mDoc inherited from XmlDataContainer. Each AddPointsTable call
 * appends a pointsTable element with a caption, a columns header mapping each column's element
 * name to its display text, and a rowset with one row element per DataTable row. NodeChartPoints
 * returns the chart's points node, creating chart and points on first use. Column keys serve both
 * as XML element names and as DataTable column names, so each must be valid as both.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
	public class XmlReportDocument : XmlDataContainer
	{
		public XmlReportDocument()
		{
		}

		public void AddPointsTable(string caption, Dictionary<string, string> columnNames, DataTable table)
		{
			XmlNode root = mDoc.DocumentElement.AppendChild(mDoc.CreateElement("pointsTable"));
			if (root != null)
			{
				XmlNode nodeCaption = root.AppendChild(mDoc.CreateElement("caption"));
				nodeCaption.InnerText = caption;

				XmlNode nodeColumns = root.AppendChild(mDoc.CreateElement("columns"));
				foreach (string columnName in columnNames.Keys)
				{
					XmlNode nodeColumnName = nodeColumns.AppendChild(mDoc.CreateElement(columnName));
					nodeColumnName.InnerText = columnNames[columnName];
				}

				XmlNode nodeRowSet = root.AppendChild(mDoc.CreateElement("rowset"));
				foreach (DataRow row in table.Rows)
				{
					XmlNode nodeRow = nodeRowSet.AppendChild(mDoc.CreateElement("row"));
					foreach (string columnName in columnNames.Keys)
					{
						XmlNode nodeValue = nodeRow.AppendChild(mDoc.CreateElement(columnName));
						// Plain text uses Convert.ToString, so DBNull becomes empty. Doubles and
						// floats are rewritten below with invariant formatting.
						nodeValue.InnerText = Convert.ToString(row[columnName]);
						if (row[columnName] is double)
						{
							string formatString = "{0}";

							if (table.Columns[columnName].ExtendedProperties.Contains("format"))
								formatString = "{0:" + Convert.ToString(table.Columns[columnName].ExtendedProperties["format"]) + "}";

							// Doubles are rounded to 7 places, then formatted with the column's
							// "format" extended property if present. For example, 3.14159265358979
							// gives "3.1415927" without a format and "3.14" with format F2.
							nodeValue.InnerText = string.Format(CultureInfo.InvariantCulture, formatString, Math.Round(Convert.ToDouble(row[columnName]), 7));
						}
						if (row[columnName] is float)
						{
							string formatString = "{0}";

							if (table.Columns[columnName].ExtendedProperties.Contains("format"))
								formatString = "{0:" + Convert.ToString(table.Columns[columnName].ExtendedProperties["format"]) + "}";

							// Floats are widened to double and rounded to 4 places, so 1.23456f
							// gives "1.2346".
							nodeValue.InnerText = string.Format(CultureInfo.InvariantCulture, formatString, Math.Round(Convert.ToDouble(row[columnName]), 4));
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up /data/chart and its points child, creating each that is missing, so repeated
		/// calls return the same node.
		/// </summary>
		public XmlNode NodeChartPoints
		{
			get
			{
				XmlNode nodeChart = mDoc.SelectSingleNode("/data/chart");
				if (nodeChart == null)
					nodeChart = mDoc.DocumentElement.AppendChild(mDoc.CreateElement("chart"));

				XmlNode nodePoints = nodeChart.SelectSingleNode("points");
				if (nodePoints == null)
					nodePoints = nodeChart.AppendChild(mDoc.CreateElement("points"));

				return nodePoints;
			}
		}
	}
}
