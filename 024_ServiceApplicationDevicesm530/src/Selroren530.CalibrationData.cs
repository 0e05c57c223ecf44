/*
 * Moves the device settings into and out of the XML node of the calibration data block. The Load
 * handler reads optional child elements into fields, and the Save handler rebuilds the node from
 * scratch. The constructor wires both handlers to CalibrationData's OnLoadData and OnSaveData. The
 * element names used in the two handlers must stay identical, or a value will not survive a
 * save-and-load round trip. Numbers and booleans are written and parsed with the invariant
 * culture, so a file reads the same on any locale.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Properties;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
        void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;

            XmlNode nodeValue = node[Vars.Pstandard.Name];
            if (nodeValue == null)
            {
                // When the element named after the Pstandard variable is missing, an element named
                // "Pstandart" is accepted in its place.
                nodeValue = node["Pstandart"];
            }

            if (nodeValue != null)
            {
                Vars.Pstandard.LoadFromXmlNode(nodeValue);
            }

            //=============
            XmlNode pressureTypeNode = node["pressureType"];
            // Each setting element is optional, and a missing one leaves its field at its
            // constructor or previous value; a malformed value makes the Convert call throw, and
            // that exception is not caught here.
            if (pressureTypeNode != null)
            {
                this.mPressureType = (PressureType)GlobalEnumConverter.Conv(typeof(PressureType)).ConvertFromInvariantString(pressureTypeNode.InnerText);
            }

            XmlNode firstSubrangeOnlyNode = node["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode != null)
            {
                // Convert.ToBoolean accepts "True" and "False" in any letter case, which matches
                // what the Save handler writes.
                this.mFirstSubrangeOnly = Convert.ToBoolean(firstSubrangeOnlyNode.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode portNode = node["port"];
            if (portNode != null)
            {
                mPortName = portNode.InnerText;
            }

            XmlNode readyWaitNode = node["readyWait"];
            if (readyWaitNode != null)
            {
                this.mReadyWaitSeconds = Convert.ToInt32(readyWaitNode.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode stabilityNode = node["stability"];
            if (stabilityNode != null)
            {
                this.mStabilityLimit = Convert.ToDouble(stabilityNode.InnerText, CultureInfo.InvariantCulture);
            }
        }
        void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;

            // RemoveAll drops every child and attribute, so each lookup below finds nothing and
            // appends a fresh element, in the order Pstandard, pressureType, firstSubrangeOnly,
            // port, readyWait, stability.
            node.RemoveAll();
            //=============
            XmlNode nodeValue = node[Vars.Pstandard.Name];
            if (nodeValue == null)
            {
                nodeValue = node.AppendChild(node.OwnerDocument.CreateElement(Vars.Pstandard.Name));
            }
            Vars.Pstandard.SaveToXmlNode(nodeValue);
            //=============

            XmlNode pressureTypeNode = node["pressureType"];
            if (pressureTypeNode == null)
            {
                pressureTypeNode = node.AppendChild(node.OwnerDocument.CreateElement("pressureType"));
            }
            pressureTypeNode.InnerText = GlobalEnumConverter.Conv(typeof(PressureType)).ConvertToInvariantString(this.mPressureType);

            XmlNode firstSubrangeOnlyNode = node["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode == null)
            {
                firstSubrangeOnlyNode = node.AppendChild(node.OwnerDocument.CreateElement("firstSubrangeOnly"));
            }
            firstSubrangeOnlyNode.InnerText = Convert.ToString(this.mFirstSubrangeOnly, CultureInfo.InvariantCulture);


            XmlNode portNode = node["port"];
            if (portNode == null)
            {
                portNode = node.AppendChild(node.OwnerDocument.CreateElement("port"));
            }
            portNode.InnerText = mPortName;

            XmlNode readyWaitNode = node["readyWait"];
            if (readyWaitNode == null)
            {
                readyWaitNode = node.AppendChild(node.OwnerDocument.CreateElement("readyWait"));
            }
            readyWaitNode.InnerText = Convert.ToString(this.mReadyWaitSeconds, CultureInfo.InvariantCulture);

            XmlNode stabilityNode = node["stability"];
            if (stabilityNode == null)
            {
                stabilityNode = node.AppendChild(node.OwnerDocument.CreateElement("stability"));
            }
            // Invariant formatting writes 0.5 as "0.5" even on a comma-decimal locale, which
            // matches the invariant parse in the Load handler.
            stabilityNode.InnerText = Convert.ToString(this.mStabilityLimit, CultureInfo.InvariantCulture);
        }
	}
}
