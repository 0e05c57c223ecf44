// Stand-in for the AODL OpenDocument library: a text document (.odt) read from and written to its
// zip package. content.xml and styles.xml are kept as XML documents; other parts are copied as
// they are; pictures added by frames go to Pictures/ and into the manifest.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using AODL.Document.Content;
using AODL.Document.Styles;

namespace AODL.Document.TextDocuments
{
    public class TextDocument
    {
        private readonly List<KeyValuePair<string, byte[]>> mParts = new List<KeyValuePair<string, byte[]>>();
        private readonly Dictionary<string, byte[]> mPictures = new Dictionary<string, byte[]>();
        private XmlDocument mStylesDoc;
        private ContentCollection mContent;
        private StyleCollection mStyles;
        private StyleCollection mCommonStyles;

        /// <summary>
        /// Content, Styles, CommonStyles and XmlDoc stay null until Load, and this stub cannot
        /// start an empty document. AODL does that with New.
        /// </summary>
        public TextDocument()
        {
        }

        /// <summary>content.xml</summary>
        internal XmlDocument XmlDoc { get; private set; }

        /// <summary>Содержимое тела документа (office:body/office:text).</summary>
        public ContentCollection Content { get { return mContent; } }

        /// <summary>Автоматические стили content.xml.</summary>
        public StyleCollection Styles { get { return mStyles; } }

        /// <summary>Общие стили styles.xml.</summary>
        public StyleCollection CommonStyles { get { return mCommonStyles; } }

        public void Load(string file)
        {
            mParts.Clear();
            mPictures.Clear();
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    using (Stream s = entry.Open())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        mParts.Add(new KeyValuePair<string, byte[]>(entry.FullName, ms.ToArray()));
                    }
                }
            }
            XmlDoc = ReadXml("content.xml");
            mStylesDoc = ReadXml("styles.xml");

            XmlElement root = XmlDoc.DocumentElement;
            XmlElement body = Odf.Child(Odf.Child(root, "office:body"), "office:text");
            mContent = new ContentCollection(this, body, true);
            XmlElement automatic = Odf.Child(root, "office:automatic-styles");
            if (automatic == null)
                automatic = (XmlElement)root.InsertBefore(Odf.El(XmlDoc, "office:automatic-styles"), Odf.Child(root, "office:body"));
            mStyles = new StyleCollection(automatic);
            XmlElement common = Odf.Child(mStylesDoc.DocumentElement, "office:styles");
            if (common == null)
                common = (XmlElement)mStylesDoc.DocumentElement.AppendChild(Odf.El(mStylesDoc, "office:styles"));
            mCommonStyles = new StyleCollection(common);
        }

        public void SaveTo(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                // mimetype идёт первым и без сжатия
                foreach (KeyValuePair<string, byte[]> part in mParts)
                    if (part.Key == "mimetype")
                        Write(zip, part.Key, part.Value, CompressionLevel.NoCompression);
                foreach (KeyValuePair<string, byte[]> part in mParts)
                {
                    switch (part.Key)
                    {
                        case "mimetype":
                            break;
                        case "content.xml":
                            Write(zip, part.Key, XmlBytes(XmlDoc), CompressionLevel.Optimal);
                            break;
                        case "styles.xml":
                            Write(zip, part.Key, XmlBytes(mStylesDoc), CompressionLevel.Optimal);
                            break;
                        case "META-INF/manifest.xml":
                            Write(zip, part.Key, Manifest(part.Value), CompressionLevel.Optimal);
                            break;
                        default:
                            if (!mPictures.ContainsKey(part.Key))
                                Write(zip, part.Key, part.Value, CompressionLevel.Optimal);
                            break;
                    }
                }
                foreach (KeyValuePair<string, byte[]> picture in mPictures)
                    Write(zip, picture.Key, picture.Value, CompressionLevel.NoCompression);
            }
        }

        internal void AddPicture(string href, byte[] data)
        {
            mPictures[href] = data;
        }

        private XmlDocument ReadXml(string name)
        {
            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = true;
            foreach (KeyValuePair<string, byte[]> part in mParts)
                if (part.Key == name)
                    xml.Load(new MemoryStream(part.Value));
            return xml;
        }

        /// <summary>Манифест с записями добавленных рисунков.</summary>
        private byte[] Manifest(byte[] data)
        {
            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = true;
            xml.Load(new MemoryStream(data));
            foreach (string href in mPictures.Keys)
            {
                XmlElement entry = xml.CreateElement("manifest:file-entry", Odf.Manifest);
                entry.SetAttribute("full-path", Odf.Manifest, href);
                entry.SetAttribute("media-type", Odf.Manifest, href.EndsWith(".jpg") ? "image/jpeg" : "image/png");
                entry.Attributes[0].Prefix = "manifest";
                entry.Attributes[1].Prefix = "manifest";
                xml.DocumentElement.AppendChild(entry);
            }
            return XmlBytes(xml);
        }

        private static byte[] XmlBytes(XmlDocument xml)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = new UTF8Encoding(false);
                using (XmlWriter w = XmlWriter.Create(ms, settings))
                    xml.Save(w);
                return ms.ToArray();
            }
        }

        private static void Write(ZipArchive zip, string name, byte[] data, CompressionLevel level)
        {
            using (Stream s = zip.CreateEntry(name, level).Open())
                s.Write(data, 0, data.Length);
        }
    }
}
