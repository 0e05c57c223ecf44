// Stand-in for the AODL OpenDocument library: styles (style:style of the paragraph and text
// families, others kept as they are), their paragraph/text properties and tab stops.
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using AODL.Document.Styles.Properties;
using AODL.Document.TextDocuments;

namespace AODL.Document.Styles
{
    public interface IStyle
    {
        string StyleName { get; set; }
    }

    public abstract class StyleBase : IStyle
    {
        protected XmlElement mNode;

        internal StyleBase(XmlElement node) { mNode = node; }

        internal StyleBase(TextDocument document, string styleName, string family)
        {
            mNode = Odf.El(document.XmlDoc, "style:style");
            Odf.Set(mNode, "style:name", styleName);
            Odf.Set(mNode, "style:family", family);
            document.Styles.Add(this);
        }

        internal XmlElement Node { get { return mNode; } }

        public string StyleName
        {
            get { return Odf.Get(mNode, "style:name"); }
            set { Odf.Set(mNode, "style:name", value); }
        }

        /// <summary>Дочерний элемент свойств; создаётся, если его нет.</summary>
        internal XmlElement Properties(string qname, bool first)
        {
            XmlElement el = Odf.Child(mNode, qname);
            if (el == null)
            {
                el = Odf.El(mNode.OwnerDocument, qname);
                if (first)
                    mNode.PrependChild(el);
                else
                    mNode.AppendChild(el);
            }
            return el;
        }
    }

    internal class UnknownStyle : StyleBase
    {
        public UnknownStyle(XmlElement node) : base(node) { }
    }

    public class ParagraphStyle : StyleBase
    {
        internal ParagraphStyle(XmlElement node) : base(node) { }

        public ParagraphStyle(TextDocument document, string styleName) : base(document, styleName, "paragraph") { }

        public string ParentStyle
        {
            get { return Odf.Get(mNode, "style:parent-style-name"); }
            set { Odf.Set(mNode, "style:parent-style-name", value); }
        }

        public ParagraphProperties ParagraphProperties
        {
            get { return new ParagraphProperties(this, Properties("style:paragraph-properties", true)); }
        }

        public TextProperties TextProperties
        {
            get { return new TextProperties(this, Properties("style:text-properties", false)); }
        }
    }

    public class TextStyle : StyleBase
    {
        internal TextStyle(XmlElement node) : base(node) { }

        public TextStyle(TextDocument document, string styleName) : base(document, styleName, "text") { }

        public TextProperties TextProperties
        {
            get { return new TextProperties(this, Properties("style:text-properties", false)); }
        }
    }

    /// <summary>Стили одного узла: автоматические стили content.xml или общие стили styles.xml.</summary>
    public class StyleCollection : IEnumerable<IStyle>
    {
        private readonly XmlElement mOwner;
        private readonly List<IStyle> mItems = new List<IStyle>();

        internal StyleCollection(XmlElement owner)
        {
            mOwner = owner;
            foreach (XmlNode n in owner.ChildNodes)
            {
                if (!Odf.Is(n, "style:style"))
                    continue;
                string family = Odf.Get(n, "style:family");
                if (family == "paragraph")
                    mItems.Add(new ParagraphStyle((XmlElement)n));
                else if (family == "text")
                    mItems.Add(new TextStyle((XmlElement)n));
                else
                    mItems.Add(new UnknownStyle((XmlElement)n));
            }
        }

        public int Count { get { return mItems.Count; } }

        public void Add(IStyle style)
        {
            mOwner.AppendChild(((StyleBase)style).Node);
            mItems.Add(style);
        }

        internal IStyle Find(string styleName)
        {
            foreach (IStyle st in mItems)
                if (st.StyleName == styleName)
                    return st;
            return null;
        }

        /// <summary>Новый стиль семейства, которое здесь не разбирается (таблицы, рисунки).</summary>
        internal XmlElement AddStyle(string styleName, string family)
        {
            XmlElement node = Odf.El(mOwner.OwnerDocument, "style:style");
            Odf.Set(node, "style:name", styleName);
            Odf.Set(node, "style:family", family);
            Add(new UnknownStyle(node));
            return node;
        }

        public IEnumerator<IStyle> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>Позиция табуляции (style:tab-stop).</summary>
    public class TabStopStyle
    {
        private readonly XmlElement mNode;

        internal TabStopStyle(XmlElement node) { mNode = node; }

        /// <summary>Позиция, например "2.5cm".</summary>
        public string Position
        {
            get { return Odf.Get(mNode, "style:position"); }
            set { Odf.Set(mNode, "style:position", value); }
        }

        /// <summary>left, center, right, char; по умолчанию left.</summary>
        public string Type
        {
            get { return Odf.Get(mNode, "style:type") ?? "left"; }
            set { Odf.Set(mNode, "style:type", value); }
        }
    }

    public class TabStopStyleCollection : IEnumerable<TabStopStyle>
    {
        private readonly List<TabStopStyle> mItems = new List<TabStopStyle>();

        /// <summary>
        /// This constructor ignores the document and creates no style:tab-stops element, and Add
        /// only lists the stop, so stops added through it never reach the XML. In AODL the
        /// collection builds that element and each stop's node goes into it.
        /// </summary>
        public TabStopStyleCollection(TextDocument document) { }

        internal TabStopStyleCollection(XmlElement tabStops)
        {
            foreach (XmlNode n in tabStops.ChildNodes)
                if (Odf.Is(n, "style:tab-stop"))
                    mItems.Add(new TabStopStyle((XmlElement)n));
        }

        public int Count { get { return mItems.Count; } }
        public void Add(TabStopStyle tabStop) { mItems.Add(tabStop); }
        public void Clear() { mItems.Clear(); }

        public IEnumerator<TabStopStyle> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }
}

namespace AODL.Document.Styles.Properties
{
    public enum TextAlignments { start, end, left, right, center, justify }

    /// <summary>Свойства абзаца (style:paragraph-properties); пустое значение — нет атрибута.</summary>
    public class ParagraphProperties
    {
        private readonly XmlElement mNode;

        internal ParagraphProperties(IStyle style, XmlElement node) { mNode = node; }

        public string Alignment { get { return Odf.Get(mNode, "fo:text-align"); } set { Odf.Set(mNode, "fo:text-align", value); } }
        public string BackgroundColor { get { return Odf.Get(mNode, "fo:background-color"); } set { Odf.Set(mNode, "fo:background-color", value); } }
        public string Border { get { return Odf.Get(mNode, "fo:border"); } set { Odf.Set(mNode, "fo:border", value); } }
        public string BreakAfter { get { return Odf.Get(mNode, "fo:break-after"); } set { Odf.Set(mNode, "fo:break-after", value); } }
        public string BreakBefore { get { return Odf.Get(mNode, "fo:break-before"); } set { Odf.Set(mNode, "fo:break-before", value); } }
        public string LineSpacing { get { return Odf.Get(mNode, "fo:line-height"); } set { Odf.Set(mNode, "fo:line-height", value); } }
        public string MarginLeft { get { return Odf.Get(mNode, "fo:margin-left"); } set { Odf.Set(mNode, "fo:margin-left", value); } }
        public string Padding { get { return Odf.Get(mNode, "fo:padding"); } set { Odf.Set(mNode, "fo:padding", value); } }

        /// <summary>Позиции табуляции стиля; null, если стиль их не задаёт.</summary>
        public TabStopStyleCollection TabStopStyleCollection
        {
            get
            {
                XmlElement tabs = Odf.Child(mNode, "style:tab-stops");
                return tabs == null ? null : new TabStopStyleCollection(tabs);
            }
        }
    }

    /// <summary>Свойства текста (style:text-properties); пустое значение — нет атрибута.</summary>
    public class TextProperties
    {
        private readonly IStyle mStyle;
        private readonly XmlElement mNode;

        /// <summary>Отдельный набор свойств для стиля style (в стиль не добавляется).</summary>
        public TextProperties(IStyle style)
            : this(style, Odf.El(((StyleBase)style).Node.OwnerDocument, "style:text-properties"))
        {
        }

        internal TextProperties(IStyle style, XmlElement node)
        {
            mStyle = style;
            mNode = node;
        }

        public IStyle Style { get { return mStyle; } }

        public string Bold { get { return Odf.Get(mNode, "fo:font-weight"); } set { Odf.Set(mNode, "fo:font-weight", value); } }
        public string Italic { get { return Odf.Get(mNode, "fo:font-style"); } set { Odf.Set(mNode, "fo:font-style", value); } }
        public string FontName { get { return Odf.Get(mNode, "style:font-name"); } set { Odf.Set(mNode, "style:font-name", value); } }
        public string FontSize { get { return Odf.Get(mNode, "fo:font-size"); } set { Odf.Set(mNode, "fo:font-size", value); } }
        public string FontColor { get { return Odf.Get(mNode, "fo:color"); } set { Odf.Set(mNode, "fo:color", value); } }
        public string BackgroundColor { get { return Odf.Get(mNode, "fo:background-color"); } set { Odf.Set(mNode, "fo:background-color", value); } }
        public string Outline { get { return Odf.Get(mNode, "style:text-outline"); } set { Odf.Set(mNode, "style:text-outline", value); } }
        public string Position { get { return Odf.Get(mNode, "style:text-position"); } set { Odf.Set(mNode, "style:text-position", value); } }
        public string Shadow { get { return Odf.Get(mNode, "fo:text-shadow"); } set { Odf.Set(mNode, "fo:text-shadow", value); } }
        public string TextLineThrough { get { return Odf.Get(mNode, "style:text-line-through-style"); } set { Odf.Set(mNode, "style:text-line-through-style", value); } }
        public string Underline { get { return Odf.Get(mNode, "style:text-underline-style"); } set { Odf.Set(mNode, "style:text-underline-style", value); } }
        public string UnderlineColor { get { return Odf.Get(mNode, "style:text-underline-color"); } set { Odf.Set(mNode, "style:text-underline-color", value); } }
        public string UnderlineWidth { get { return Odf.Get(mNode, "style:text-underline-width"); } set { Odf.Set(mNode, "style:text-underline-width", value); } }
    }
}
