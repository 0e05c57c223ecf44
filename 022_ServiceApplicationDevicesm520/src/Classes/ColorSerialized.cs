/*
 * Wraps a Color so that XML serialization stores it as one hex string of its ARGB value and reads
 * it back. Implicit conversions in both directions let option classes assign plain Color values to
 * ColorSerialized properties and read them back as Color.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ServiceApplication.Devices.m520.Classes
{
    public class ColorSerialized : IXmlSerializable
    {
        private Color mColor;

        public ColorSerialized()
        {
            mColor = Color.Black;
        }

        public ColorSerialized(Color value)
        {
            mColor = value;
        }

        public static implicit operator Color(ColorSerialized value)
        {
            // Converting a null ColorSerialized to Color throws a NullReferenceException, because
            // the field is read without a check.
            return value.mColor;
        }

        public static implicit operator ColorSerialized(Color value)
        {
            return new ColorSerialized(value);
        }

        #region Implementation of IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        private void ValidationCallback(object sender, ValidationEventArgs args)
        {
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // X8 pads to eight upper-case hex digits, so Color.Black, whose ARGB is -16777216, is
            // written as FF000000.
            var str = string.Format("{0:X8}", mColor.ToArgb());
            writer.WriteString(str);
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // The wrapper element is consumed first and its end tag afterwards, so the reader
            // stays aligned even when parsing falls back.
            reader.ReadStartElement();
            try
            {
                int value;
                // AllowHexSpecifier turns FF000000 back into -16777216, so the alpha byte in the
                // sign bit round-trips; surrounding spaces or a 0x prefix fail and give black.
                if (int.TryParse(reader.ReadString(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                    mColor = Color.FromArgb(value);
                else
                    mColor = Color.Black;
            }
            catch
            {
                mColor = Color.Black;
            }
            reader.ReadEndElement();
        }
        #endregion
    }
}
