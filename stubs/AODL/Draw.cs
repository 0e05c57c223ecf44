// Stand-in for the AODL OpenDocument library: an image frame (draw:frame with draw:image); the
// picture file is read at once and written into the package's Pictures/ folder on save.
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;
using AODL.Document.TextDocuments;

namespace AODL.Document.Content.Draw
{
    public class Frame : IContent
    {
        private readonly XmlElement mNode;

        internal Frame(TextDocument document, XmlElement node)
        {
            mNode = node;
        }

        /// <summary>
        /// Рамка с рисунком из файла graphicFile, в строке текста; размер — из размера рисунка и
        /// его разрешения.
        /// </summary>
        public Frame(TextDocument document, string frameName, string graphicStyleName, string graphicFile)
        {
            byte[] data = File.ReadAllBytes(graphicFile);
            string ext = ".png";
            double wcm, hcm;
            using (Image img = Image.FromStream(new MemoryStream(data)))
            {
                if (img.RawFormat.Equals(ImageFormat.Jpeg))
                    ext = ".jpg";
                wcm = img.Width / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f) * 2.54;
                hcm = img.Height / (img.VerticalResolution > 0 ? img.VerticalResolution : 96f) * 2.54;
            }
            string href = "Pictures/" + frameName + ext;
            document.AddPicture(href, data);
            if (document.Styles.Find(graphicStyleName) == null)
                document.Styles.AddStyle(graphicStyleName, "graphic");

            XmlDocument xml = document.XmlDoc;
            mNode = Odf.El(xml, "draw:frame");
            Odf.Set(mNode, "draw:name", frameName);
            Odf.Set(mNode, "draw:style-name", graphicStyleName);
            Odf.Set(mNode, "text:anchor-type", "as-char");
            Odf.Set(mNode, "svg:width", wcm.ToString("0.###", CultureInfo.InvariantCulture) + "cm");
            Odf.Set(mNode, "svg:height", hcm.ToString("0.###", CultureInfo.InvariantCulture) + "cm");
            XmlElement image = (XmlElement)mNode.AppendChild(Odf.El(xml, "draw:image"));
            Odf.Set(image, "xlink:href", href);
            Odf.Set(image, "xlink:type", "simple");
            Odf.Set(image, "xlink:show", "embed");
            Odf.Set(image, "xlink:actuate", "onLoad");
        }

        public string StyleName
        {
            get { return Odf.Get(mNode, "draw:style-name"); }
            set { Odf.Set(mNode, "draw:style-name", value); }
        }

        public XmlNode Node { get { return mNode; } }
    }
}
