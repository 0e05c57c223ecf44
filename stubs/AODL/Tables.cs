// Stand-in for the AODL OpenDocument library: tables (table:table) with header rows, rows and
// cells, and the builder of a new bordered text-document table.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using AODL.Document.Styles;
using AODL.Document.TextDocuments;

namespace AODL.Document.Content.Tables
{
    public class Table : IContent
    {
        private readonly XmlElement mNode;
        private readonly RowCollection mRows;
        private readonly RowHeader mRowHeader;

        internal Table(TextDocument document, XmlElement node)
        {
            mNode = node;
            mRows = new RowCollection(document, node);
            XmlElement header = Odf.Child(node, "table:table-header-rows");
            if (header != null)
                mRowHeader = new RowHeader(document, header);
        }

        /// <summary>Строки заголовка; null, если у таблицы их нет.</summary>
        public RowHeader RowHeader { get { return mRowHeader; } }

        public RowCollection Rows { get { return mRows; } }

        public string StyleName
        {
            get { return Odf.Get(mNode, "table:style-name"); }
            set { Odf.Set(mNode, "table:style-name", value); }
        }

        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Повторяемые строки заголовка (table:table-header-rows).</summary>
    public class RowHeader
    {
        private readonly RowCollection mRows;
        internal RowHeader(TextDocument document, XmlElement node) { mRows = new RowCollection(document, node); }
        public RowCollection RowCollection { get { return mRows; } }
    }

    /// <summary>
    /// Строки одного узла. Add переносит узел строки в этот узел; Remove убирает строку из списка и
    /// удаляет её узел, только если он ещё лежит в этом узле.
    /// </summary>
    public class RowCollection : IEnumerable<Row>
    {
        private readonly XmlElement mOwner;
        private readonly List<Row> mItems = new List<Row>();

        internal RowCollection(TextDocument document, XmlElement owner)
        {
            mOwner = owner;
            foreach (XmlNode n in owner.ChildNodes)
                if (Odf.Is(n, "table:table-row"))
                    mItems.Add(new Row(document, (XmlElement)n));
        }

        public int Count { get { return mItems.Count; } }
        public Row this[int index] { get { return mItems[index]; } }

        public void Add(Row row)
        {
            mOwner.AppendChild(row.Node);
            mItems.Add(row);
        }

        public void Remove(Row row)
        {
            if (row.Node.ParentNode == mOwner)
                mOwner.RemoveChild(row.Node);
            mItems.Remove(row);
        }

        public IEnumerator<Row> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }

    public class Row
    {
        private readonly XmlElement mNode;
        private readonly List<Cell> mCells = new List<Cell>();

        internal Row(TextDocument document, XmlElement node)
        {
            mNode = node;
            foreach (XmlNode n in node.ChildNodes)
                if (Odf.Is(n, "table:table-cell") || Odf.Is(n, "table:covered-table-cell"))
                    mCells.Add(new Cell(document, (XmlElement)n));
        }

        public List<Cell> Cells { get { return mCells; } }

        public XmlNode Node { get { return mNode; } }

        /// <summary>
        /// Объединяет count ячеек начиная с cellStartIndex в первую из них; остальные становятся
        /// закрытыми ячейками (table:covered-table-cell) и уходят из списка Cells. С mergeContent
        /// их содержимое переносится в первую ячейку.
        /// </summary>
        public void MergeCells(TextDocument document, int cellStartIndex, int count, bool mergeContent)
        {
            Cell first = mCells[cellStartIndex];
            Odf.Set(first.Node, "table:number-columns-spanned", count.ToString(CultureInfo.InvariantCulture));
            for (int i = 1; i < count && cellStartIndex + 1 < mCells.Count; i++)
            {
                Cell cell = mCells[cellStartIndex + 1];
                if (mergeContent)
                    foreach (IContent c in new List<IContent>(cell.Content))
                        first.Content.Add(c);
                mNode.ReplaceChild(Odf.El(document.XmlDoc, "table:covered-table-cell"), cell.Node);
                mCells.RemoveAt(cellStartIndex + 1);
            }
        }
    }

    public class Cell
    {
        private readonly XmlElement mNode;
        private readonly ContentCollection mContent;

        internal Cell(TextDocument document, XmlElement node)
        {
            mNode = node;
            mContent = new ContentCollection(document, node, true);
        }

        public ContentCollection Content { get { return mContent; } }

        public XmlNode Node { get { return mNode; } }
    }

    public static class TableBuilder
    {
        /// <summary>
        /// Новая таблица rows x columns. width — ширина в см (0 — во всю ширину полосы);
        /// с useTableRowHeader первая из строк становится строкой заголовка (table:table-header-rows),
        /// useBorder — рамки ячеек.
        /// </summary>
        public static Table CreateTextDocumentTable(TextDocument document, string tableName, string styleName,
            int rows, int columns, double width, bool useTableRowHeader, bool useBorder)
        {
            XmlDocument xml = document.XmlDoc;
            if (document.Styles.Find(styleName) == null)
            {
                XmlElement ts = document.Styles.AddStyle(styleName, "table");
                XmlElement tp = (XmlElement)ts.AppendChild(Odf.El(xml, "style:table-properties"));
                Odf.Set(tp, "table:align", "margins");
                if (width > 0)
                    Odf.Set(tp, "style:width", width.ToString("0.###", CultureInfo.InvariantCulture) + "cm");
                if (useBorder)
                {
                    XmlElement cs = document.Styles.AddStyle(styleName + ".A1", "table-cell");
                    XmlElement cp = (XmlElement)cs.AppendChild(Odf.El(xml, "style:table-cell-properties"));
                    Odf.Set(cp, "fo:padding", "0.1cm");
                    Odf.Set(cp, "fo:border", "0.002cm solid #000000");
                }
            }
            XmlElement table = Odf.El(xml, "table:table");
            Odf.Set(table, "table:name", tableName);
            Odf.Set(table, "table:style-name", styleName);
            XmlElement column = (XmlElement)table.AppendChild(Odf.El(xml, "table:table-column"));
            Odf.Set(column, "table:number-columns-repeated", columns.ToString(CultureInfo.InvariantCulture));
            XmlElement header = null;
            if (useTableRowHeader)
                header = (XmlElement)table.AppendChild(Odf.El(xml, "table:table-header-rows"));
            for (int r = 0; r < rows; r++)
            {
                XmlElement row = (XmlElement)(r == 0 && header != null ? header : table).AppendChild(Odf.El(xml, "table:table-row"));
                for (int c = 0; c < columns; c++)
                {
                    XmlElement cell = (XmlElement)row.AppendChild(Odf.El(xml, "table:table-cell"));
                    Odf.Set(cell, "office:value-type", "string");
                    if (useBorder)
                        Odf.Set(cell, "table:style-name", styleName + ".A1");
                }
            }
            return new Table(document, table);
        }
    }
}
