/*
 * Holds seven numeric settings of a pressure standard and copies them to and from child elements
 * of an XML node. Each value is a property with a localized description, and the class is shown as
 * an expandable object in a property grid. SaveToXmlNode creates any missing child element and
 * writes each value with invariant culture. LoadFromXmlNode reads the same element names back with
 * the same culture and leaves a field untouched when its element is absent. A round trip restores
 * the values only while both methods keep identical element names.
 */
using System;
using ServiceApplication.Core;
using System.ComponentModel;
using ServiceApplication.Types.Properties;
using System.Xml;
using System.Drawing.Design;
using System.Globalization;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Параметры эталона давления
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalDisplayName(typeof(Resources), "PressureEtalonData")]
    public class PressureStandardData
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public PressureStandardData()
        {
            // Both accelerations start equal. These defaults remain for any value whose element is
            // missing when LoadFromXmlNode runs.
            mGm = 9.8144;
            mGa = 9.8144;
            mAt = 1;
            mD = 1;
            mHeight = 0;
            mTemperature = 20;
            mPressureBarometric = 760;
        }

        #region Параметры установки

        /// <summary>
        /// The backing fields are read by SaveToXmlNode and assigned directly by LoadFromXmlNode,
        /// so loading does not go through the property setters.
        /// </summary>
        private double mGm;
        /// <summary>
        /// Ускорение свободного падения грузов грузопоршневого манометра
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonGm")]
        public double Gm
        {
            get { return mGm; }
            set { mGm = value; }
        }

        private double mGa;
        /// <summary>
        /// Местное ускорение свободного падения
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonGa")]
        public double Ga
        {
            get { return mGa; }
            set { mGa = value; }
        }

        /// <summary>
        /// AlphaT is stored under the element name "at" and D under "d", so the XML names do not
        /// all match the property names.
        /// </summary>
        private double mAt;
        /// <summary>
        /// Температурный коэффициент линейного расширения поршня
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonAlphaT")]
        public double AlphaT
        {
            get { return mAt; }
            set { mAt = value; }
        }

        private double mD;
        /// <summary>
        /// Коэффициент, обусловленный различием плотностей грузов
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonLevelDiffCoeff")]
        public double D
        {
            get { return mD; }
            set { mD = value; }
        }

        private double mHeight;
        /// <summary>
        /// Разность высот между опорным кольцом поршневого узла грузопоршневого и образцовым манометром
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonLevelDiff")]
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        private double mTemperature;
        /// <summary>
        /// Температура окружающей среды
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonTemperatureAround")]
        public double Temperature
        {
            get { return mTemperature; }
            set { mTemperature = value; }
        }

        private double mPressureBarometric;
        /// <summary>
        /// Барометрическое давление
        /// </summary>
        [LocalDescription(typeof(Resources), "PressureEtalonPressureBarometric")]
        public double PressureBarometric
        {
            get { return mPressureBarometric; }
            set { mPressureBarometric = value; }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Запись эталона в Xml ноду
        /// </summary>
        /// <param name="node"></param>
        public void SaveToXmlNode(XmlNode node)
        {
            // A null node is rejected before any child element is looked up.
            if (node == null)
            {
                throw new ArgumentNullException("node", "Переданная Xml нода для сохранения настроек эталона = null");
            }

            // The indexer returns the first child element with that name, or null. An existing
            // element is reused, so repeated saves overwrite the value instead of adding
            // duplicates. Other children of the node are left as they are.
            XmlNode gm = node["gm"];
            if (gm == null)
            {
                // The element must be created by the document that owns the node. AppendChild
                // returns the appended element, so gm then refers to the new one.
                gm = node.AppendChild(node.OwnerDocument.CreateElement("gm"));
            }
            // With invariant culture, 9.8144 is written as "9.8144" on every machine. A
            // comma-decimal locale would write "9,8144", and the invariant parse in
            // LoadFromXmlNode would read that back as 98144.
            gm.InnerText = Convert.ToString(mGm, CultureInfo.InvariantCulture);

            XmlNode ga = node["ga"];
            if (ga == null)
            {
                ga = node.AppendChild(node.OwnerDocument.CreateElement("ga"));
            }
            ga.InnerText = Convert.ToString(mGa, CultureInfo.InvariantCulture);

            XmlNode at = node["at"];
            if (at == null)
            {
                at = node.AppendChild(node.OwnerDocument.CreateElement("at"));
            }
            at.InnerText = Convert.ToString(mAt, CultureInfo.InvariantCulture);

            XmlNode d = node["d"];
            if (d == null)
            {
                d = node.AppendChild(node.OwnerDocument.CreateElement("d"));
            }
            d.InnerText = Convert.ToString(mD, CultureInfo.InvariantCulture);

            XmlNode height = node["height"];
            if (height == null)
            {
                height = node.AppendChild(node.OwnerDocument.CreateElement("height"));
            }
            height.InnerText = Convert.ToString(mHeight, CultureInfo.InvariantCulture);

            XmlNode temperature = node["temperature"];
            if (temperature == null)
            {
                temperature = node.AppendChild(node.OwnerDocument.CreateElement("temperature"));
            }
            temperature.InnerText = Convert.ToString(mTemperature, CultureInfo.InvariantCulture);

            // Element names are case-sensitive, so this name must be spelled identically in
            // LoadFromXmlNode.
            XmlNode pressureBarometric = node["pressureBarometric"];
            if (pressureBarometric == null)
            {
                pressureBarometric = node.AppendChild(node.OwnerDocument.CreateElement("pressureBarometric"));
            }
            pressureBarometric.InnerText = Convert.ToString(mPressureBarometric, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Чтение эталона из Xml ноды
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXmlNode(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node", "Переданная Xml нода для чтения настроек эталона = null");
            }

            // A missing element leaves the field at its current value, such as the constructor
            // default. A node holding only a gm element therefore changes Gm and nothing else.
            XmlNode gm = node["gm"];
            if (gm != null)
            {
                mGm = Convert.ToDouble(gm.InnerText, CultureInfo.InvariantCulture);
            }
            
            XmlNode ga = node["ga"];
            if (ga != null)
            {
                mGa = Convert.ToDouble(ga.InnerText, CultureInfo.InvariantCulture);
            }
            
            XmlNode at = node["at"];
            if (at != null)
            {
                mAt = Convert.ToDouble(at.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode d = node["d"];
            if (d != null)
            {
                mD = Convert.ToDouble(d.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode height = node["height"];
            if (height != null)
            {
                mHeight = Convert.ToDouble(height.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode temperature = node["temperature"];
            if (temperature != null)
            {
                mTemperature = Convert.ToDouble(temperature.InnerText, CultureInfo.InvariantCulture);
            }
            
            XmlNode pressureBarometric = node["pressureBarometric"];
            if (pressureBarometric != null)
            {
                mPressureBarometric = Convert.ToDouble(pressureBarometric.InnerText, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Возвращает пустую строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An empty string makes the collapsed row of this expandable object show no summary
            // text next to its name.
            return string.Empty;
        }

        #endregion
    }
}
