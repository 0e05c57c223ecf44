// Stand-in for the AODL OpenDocument library: paragraphs and the text pieces inside them
// (plain text, formatted spans, tabs, line breaks, spaces), wrapping nodes of content.xml.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using AODL.Document.Styles;
using AODL.Document.TextDocuments;

namespace AODL.Document.Content.Text
{
    /// <summary>Кусок текста абзаца.</summary>
    public interface IText
    {
        /// <summary>Текст куска; null у управляющих элементов без текста.</summary>
        string Text { get; set; }
        string StyleName { get; set; }
        XmlNode Node { get; }
    }

    /// <summary>Список кусков текста одного узла (абзаца или фрагмента).</summary>
    public class ITextCollection : IEnumerable<IText>
    {
        private readonly XmlNode mOwner;
        private readonly List<IText> mItems = new List<IText>();

        internal ITextCollection(TextDocument doc, XmlNode owner)
        {
            mOwner = owner;
            foreach (XmlNode n in owner.ChildNodes)
            {
                IText t = Odf.ReadText(doc, n);
                if (t != null)
                    mItems.Add(t);
            }
        }

        public int Count { get { return mItems.Count; } }

        public void Add(IText text)
        {
            mOwner.AppendChild(text.Node);
            mItems.Add(text);
        }

        internal void Clear()
        {
            foreach (IText t in mItems)
                if (t.Node.ParentNode == mOwner)
                    mOwner.RemoveChild(t.Node);
            mItems.Clear();
        }

        public IEnumerator<IText> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>Простой текст (текстовый узел).</summary>
    public class SimpleText : IText
    {
        private readonly XmlCharacterData mNode;

        public SimpleText(TextDocument document, string simpleText)
        {
            mNode = document.XmlDoc.CreateTextNode(simpleText);
        }

        internal SimpleText(TextDocument document, XmlCharacterData node)
        {
            mNode = node;
        }

        public string Text
        {
            get { return mNode.Value; }
            set { mNode.Value = value; }
        }

        public string StyleName { get { return null; } set { } }
        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Текст со своим стилем (text:span).</summary>
    public class FormatedText : IText, IContent
    {
        private readonly XmlElement mNode;
        private readonly ITextCollection mTextContent;

        public FormatedText(TextDocument document, string styleName, string text)
        {
            mNode = Odf.El(document.XmlDoc, "text:span");
            Odf.Set(mNode, "text:style-name", styleName);
            if (document.Styles.Find(styleName) == null)
                new TextStyle(document, styleName);
            mTextContent = new ITextCollection(document, mNode);
            mTextContent.Add(new SimpleText(document, text));
        }

        internal FormatedText(TextDocument document, XmlElement node)
        {
            mNode = node;
            mTextContent = new ITextCollection(document, node);
        }

        public ITextCollection TextContent { get { return mTextContent; } }

        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (IText t in mTextContent)
                    sb.Append(t.Text);
                return sb.ToString();
            }
            set
            {
                mTextContent.Clear();
                mTextContent.Add(new SimpleText(null, mNode.OwnerDocument.CreateTextNode(value)));
            }
        }

        public string StyleName
        {
            get { return Odf.Get(mNode, "text:style-name"); }
            set { Odf.Set(mNode, "text:style-name", value); }
        }

        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Прочие элементы внутри абзаца (ссылки, закладки...): без текста для замены.</summary>
    internal class UnknownText : IText
    {
        private readonly XmlNode mNode;
        public UnknownText(XmlNode node) { mNode = node; }
        public string Text { get { return null; } set { } }
        public string StyleName { get { return null; } set { } }
        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Абзац (text:p, text:h).</summary>
    public class Paragraph : IContent
    {
        private readonly TextDocument mDocument;
        private readonly XmlElement mNode;
        private readonly ITextCollection mTextContent;
        private readonly ContentCollection mContent;
        private ParagraphStyle mStyle;

        internal Paragraph(TextDocument document, XmlElement node)
        {
            mDocument = document;
            mNode = node;
            mTextContent = new ITextCollection(document, node);
            mContent = new ContentCollection(node);
        }

        internal Paragraph(TextDocument document, string styleName)
            : this(document, Odf.El(document.XmlDoc, "text:p"))
        {
            Odf.Set(mNode, "text:style-name", styleName);
        }

        internal Paragraph(TextDocument document, ParagraphStyle style)
            : this(document, style.StyleName)
        {
            mStyle = style;
        }

        public ITextCollection TextContent { get { return mTextContent; } }

        /// <summary>Вложенные объекты абзаца (рамки, фрагменты), добавляются в конец абзаца.</summary>
        public ContentCollection Content { get { return mContent; } }

        public ParagraphStyle ParagraphStyle
        {
            get
            {
                if (mStyle == null)
                    mStyle = (mDocument.Styles.Find(StyleName) ?? mDocument.CommonStyles.Find(StyleName)) as ParagraphStyle;
                return mStyle;
            }
        }

        public string StyleName
        {
            get { return Odf.Get(mNode, "text:style-name"); }
            set { Odf.Set(mNode, "text:style-name", value); }
        }

        public XmlNode Node { get { return mNode; } }
    }

    public static class ParagraphBuilder
    {
        /// <summary>Абзац с автоматическим стилем styleName (стиль создаётся один раз на имя).</summary>
        public static Paragraph CreateParagraphWithCustomStyle(TextDocument document, string styleName)
        {
            ParagraphStyle style = document.Styles.Find(styleName) as ParagraphStyle;
            if (style == null)
                style = new ParagraphStyle(document, styleName);
            return new Paragraph(document, style);
        }

        public static Paragraph CreateStandardTextParagraph(TextDocument document)
        {
            return new Paragraph(document, "Standard");
        }
    }
}

namespace AODL.Document.Content.Text.TextControl
{
    /// <summary>Табуляция (text:tab).</summary>
    public class TabStop : IText
    {
        private readonly XmlNode mNode;
        internal TabStop(XmlNode node) { mNode = node; }
        public string Text { get { return null; } set { } }
        public string StyleName { get { return null; } set { } }
        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Разрыв строки (text:line-break).</summary>
    public class LineBreak : IText
    {
        private readonly XmlNode mNode;
        internal LineBreak(XmlNode node) { mNode = node; }
        public string Text { get { return null; } set { } }
        public string StyleName { get { return null; } set { } }
        public XmlNode Node { get { return mNode; } }
    }

    /// <summary>Пробелы (text:s, text:c — их число).</summary>
    public class WhiteSpace : IText
    {
        private readonly XmlNode mNode;
        internal WhiteSpace(XmlNode node) { mNode = node; }
        public string Text
        {
            get
            {
                int count;
                if (!int.TryParse(Odf.Get(mNode, "text:c"), out count))
                    count = 1;
                return new string(' ', count);
            }
            set { }
        }
        public string StyleName { get { return null; } set { } }
        public XmlNode Node { get { return mNode; } }
    }
}
