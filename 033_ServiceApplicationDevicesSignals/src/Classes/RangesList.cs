/*
 * Packs 32 RangePoint entries into the inherited Bytes buffer at six bytes each, so entry i
 * occupies bytes i×6 to i×6+5 and the table totals 192 bytes. The indexer converts between that
 * packed form and RangePoint objects. SaveData and LoadData mirror the table as elements Range0 to
 * Range31 with value, units and precision attributes under a RangesList node.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    [Serializable]
    public class RangesList : DataBytes
    {
        public RangesList()
        {
            for (int i = 0; i < 256; ++i)
                Bytes[i] = 0xFF;

            for (int i = 0; i < 32; ++i)
                this[i] = new RangePoint();
        }

        /// <summary>
        /// The getter builds a new RangePoint on each call, so changing a returned object leaves
        /// Bytes alone until it is assigned back; index 3 reads the float from bytes 18–21,
        /// precision from 22 and units from 23.
        /// </summary>
        public RangePoint this[int index]
        {
            get
            {
                var point = new RangePoint();
                var b = new byte[4];
                Array.Copy(Bytes, index * 6, b, 0, 4);
                point.Value = BitConverter.ToSingle(b, 0);
                point.Precision = Bytes[index * 6 + 4];
                point.Units = Bytes[index * 6 + 5];
                return point;
            }
            set
            {
                var b = BitConverter.GetBytes(value.Value);
                Array.Copy(b, 0, Bytes, index * 6, 4);
                Bytes[index * 6 + 4] = value.Precision;
                Bytes[index * 6 + 5] = value.Units;
            }
        }

        public static int Size
        {
            get { return 192; }
        }

        public void SaveData(XmlNode file)
        {
            XmlNode node = XmlDataHelper.GetDataNode(file, "RangesList");
            // The node is removed and fetched again so that entries written by an earlier save do
            // not linger.
            file.RemoveChild(node);

            node = XmlDataHelper.GetDataNode(file, "RangesList");
            for (int i = 0; i < 32; ++i)
            {
                XmlNode rangeNode = XmlDataHelper.GetDataNode(node, string.Format("Range{0}", i));
                XmlDataHelper.SetAttributeValue(rangeNode, "value", this[i].Value);
                XmlDataHelper.SetAttributeValue(rangeNode, "units", this[i].Units);
                XmlDataHelper.SetAttributeValue(rangeNode, "precision", this[i].Precision);
            }
        }

        public void LoadData(XmlNode file)
        {
            // Any exception ends loading silently: slots already assigned keep their new values,
            // while the slot being read stays as it was, because this[i] is set only after all of
            // its attributes convert.
            try
            {
                XmlNode node = XmlDataHelper.GetDataNode(file, "RangesList");
                for (int i = 0; i < 32; ++i)
                {
                    XmlNode rangeNode = XmlDataHelper.GetDataNode(node, string.Format("Range{0}", i));
                    if (rangeNode != null)
                    {
                        // Starting from the current entry lets an absent attribute keep its old
                        // value.
                        RangePoint point = this[i];
                        if (rangeNode.Attributes["value"] != null)
                            point.Value = Convert.ToSingle(rangeNode.Attributes["value"].Value, CultureInfo.InvariantCulture);
                        if (rangeNode.Attributes["precision"] != null)
                            point.Precision = Convert.ToByte(rangeNode.Attributes["precision"].Value, CultureInfo.InvariantCulture);
                        if (rangeNode.Attributes["units"] != null)
                            point.Units = Convert.ToByte(rangeNode.Attributes["units"].Value, CultureInfo.InvariantCulture);
                        this[i] = point;
                    }
                }
            }
            catch { }
        }
    }
}
