/*
 * Carries one XmlNode to CalibrationDataBlock event subscribers, to read settings from or write
 * them into.
 */
using System;
using System.Xml;

namespace ServiceApplication.Devices.m518module.Classes
{
    public class CalibrationDataBlockUpdateEventArgs : EventArgs
    {
        public XmlNode Node { get; private set; }
        public CalibrationDataBlockUpdateEventArgs(XmlNode node)
        {
            this.Node = node;
        }
    }
}
