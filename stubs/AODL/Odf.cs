// Stand-in for the AODL OpenDocument library: helpers shared by the classes below (ODF names,
// element and attribute access, loading content objects from content.xml nodes).
using System.Xml;
using AODL.Document.Content;
using AODL.Document.Content.Draw;
using AODL.Document.Content.Tables;
using AODL.Document.Content.Text;
using AODL.Document.Content.Text.TextControl;
using AODL.Document.TextDocuments;

namespace AODL.Document
{
    internal static class Odf
    {
        public const string Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        public const string Style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";
        public const string Text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        public const string Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        public const string Draw = "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
        public const string Fo = "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
        public const string Svg = "urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0";
        public const string XLink = "http://www.w3.org/1999/xlink";
        public const string Manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        public static string Ns(string qname)
        {
            switch (qname.Substring(0, qname.IndexOf(':')))
            {
                case "office": return Office;
                case "style": return Style;
                case "text": return Text;
                case "table": return Table;
                case "draw": return Draw;
                case "fo": return Fo;
                case "svg": return Svg;
                case "xlink": return XLink;
                default: return Manifest;
            }
        }

        public static XmlElement El(XmlDocument doc, string qname)
        {
            return doc.CreateElement(qname, Ns(qname));
        }

        public static bool Is(XmlNode node, string qname)
        {
            return node.NodeType == XmlNodeType.Element && node.NamespaceURI == Ns(qname)
                && node.LocalName == qname.Substring(qname.IndexOf(':') + 1);
        }

        public static XmlElement Child(XmlNode node, string qname)
        {
            foreach (XmlNode n in node.ChildNodes)
                if (Is(n, qname))
                    return (XmlElement)n;
            return null;
        }

        public static string Get(XmlNode node, string qname)
        {
            XmlAttribute a = node.Attributes[qname.Substring(qname.IndexOf(':') + 1), Ns(qname)];
            return a == null ? null : a.Value;
        }

        /// <summary>Пустое значение удаляет атрибут.</summary>
        public static void Set(XmlNode node, string qname, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                XmlAttribute old = node.Attributes[qname.Substring(qname.IndexOf(':') + 1), Ns(qname)];
                if (old != null)
                    node.Attributes.Remove(old);
                return;
            }
            XmlAttribute a = node.OwnerDocument.CreateAttribute(qname, Ns(qname));
            a.Value = value;
            node.Attributes.SetNamedItem(a);
        }

        /// <summary>Объект содержимого для узла тела документа, ячейки или абзаца.</summary>
        public static IContent ReadContent(TextDocument doc, XmlNode node)
        {
            if (Is(node, "text:p") || Is(node, "text:h"))
                return new Paragraph(doc, (XmlElement)node);
            if (Is(node, "table:table"))
                return new Table(doc, (XmlElement)node);
            if (Is(node, "draw:frame"))
                return new Frame(doc, (XmlElement)node);
            if (node.NodeType == XmlNodeType.Element)
                return new UnknownContent(node);
            return null;
        }

        /// <summary>Объект текста для узла внутри абзаца или фрагмента.</summary>
        public static IText ReadText(TextDocument doc, XmlNode node)
        {
            if (node is XmlCharacterData && !(node is XmlComment))
                return new SimpleText(doc, (XmlCharacterData)node);
            if (Is(node, "text:span"))
                return new FormatedText(doc, (XmlElement)node);
            if (Is(node, "text:tab"))
                return new TabStop(node);
            if (Is(node, "text:line-break"))
                return new LineBreak(node);
            if (Is(node, "text:s"))
                return new WhiteSpace(node);
            if (node.NodeType == XmlNodeType.Element)
                return new UnknownText(node);
            return null;
        }
    }
}
