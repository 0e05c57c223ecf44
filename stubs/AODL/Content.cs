// Stand-in for the AODL OpenDocument library: content objects and their collections. Each object
// wraps its own node of content.xml, and each collection keeps its list and the owner node in step.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace AODL.Document.Content
{
    /// <summary>Элемент содержимого документа (абзац, таблица, рамка...).</summary>
    public interface IContent
    {
        string StyleName { get; set; }
        XmlNode Node { get; }
    }

    /// <summary>Прочие элементы: сохраняются в документе как есть.</summary>
    internal class UnknownContent : IContent
    {
        private readonly XmlNode mNode;
        public UnknownContent(XmlNode node) { mNode = node; }
        public XmlNode Node { get { return mNode; } }
        public string StyleName { get { return null; } set { } }
    }

    /// <summary>
    /// Список содержимого одного узла-владельца (тело документа, ячейка, абзац). Добавление,
    /// вставка и удаление меняют и список, и узлы XML.
    /// </summary>
    public class ContentCollection : IEnumerable<IContent>
    {
        private readonly XmlNode mOwner;
        private readonly List<IContent> mItems = new List<IContent>();

        internal ContentCollection(XmlNode owner)
        {
            mOwner = owner;
        }

        internal ContentCollection(TextDocuments.TextDocument doc, XmlNode owner, bool load)
            : this(owner)
        {
            foreach (XmlNode n in owner.ChildNodes)
            {
                IContent c = Odf.ReadContent(doc, n);
                if (c != null)
                    mItems.Add(c);
            }
        }

        public int Count { get { return mItems.Count; } }

        public IContent this[int index] { get { return mItems[index]; } }

        public void Add(IContent content)
        {
            mOwner.AppendChild(content.Node);
            mItems.Add(content);
        }

        public void Insert(int index, IContent content)
        {
            if (index < mItems.Count)
                mOwner.InsertBefore(content.Node, mItems[index].Node);
            else
                mOwner.AppendChild(content.Node);
            mItems.Insert(index, content);
        }

        public void RemoveAt(int index)
        {
            XmlNode node = mItems[index].Node;
            if (node.ParentNode == mOwner)
                mOwner.RemoveChild(node);
            mItems.RemoveAt(index);
        }

        public int IndexOf(IContent content)
        {
            return mItems.IndexOf(content);
        }

        public IEnumerator<IContent> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }
}
