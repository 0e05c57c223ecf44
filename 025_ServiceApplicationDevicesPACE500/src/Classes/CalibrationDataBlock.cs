/*
 * Ties one calibration record to a device record and to XML-backed blocks for setup and, when
 * built for a target device, for rowsets and memory. The device block's IdChanged handler copies
 * the device id into each child block as its ParentId, so the child blocks follow whichever device
 * id is set. ReadIds and WriteIds move the block ids and a settings element between a caller's XML
 * node and these blocks. OnLoadData and OnSaveData hand XML nodes to subscribers to read from or
 * write into. Save and WriteIds raise OnSaveData before storing the setup block, so handlers get
 * the node first.
 */
using System;
using System.Linq;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.Classes
{
    /// <summary>
    /// Carries the XML node that OnLoadData or OnSaveData handlers read from or write into; XmlNode
    /// is a reference type, so whatever a handler writes lands in the caller's own document.
    /// </summary>
    public class CalibrationDataBlockUpdateEventArgs : System.EventArgs
    {
        public CalibrationDataBlockUpdateEventArgs(System.Xml.XmlNode node)
        {
            Node = node;
        }

        public System.Xml.XmlNode Node { get; private set; }
    }



    public class CalibrationDataBlock
    {
        /// <summary>
        /// Null unless the constructor got targetDevice true; each use in this class checks for
        /// null before touching it.
        /// </summary>
        public XmlDataBlock DeviceRowsetBlock;
        
        /// <summary>
        /// The device block gets the plugin's Guid as LibraryId and its IdChanged is hooked before
        /// anything else, so a later id change reaches the child blocks. The rowset and memory
        /// blocks exist only for a target device; otherwise they stay null, and ReadIds, WriteIds,
        /// Save and the IdChanged handler skip them.
        /// </summary>
        public CalibrationDataBlock(IPluginInfo pluginInfo, bool targetDevice)
        {
            DeviceInfoBlock = new ServiceApplication.Types.DeviceDataBlock();
            DeviceInfoBlock.LibraryId = pluginInfo.Guid;
            DeviceInfoBlock.IdChanged += new EventHandler(DeviceInfoBlock_IdChanged);
            DeviceSetupBlock = new XmlDataBlock("calibr_datablocks", "blockId", "deviceId");
            DeviceSetupBlock.OnLoadData += new EventHandler(DeviceSetupBlock_OnLoadData);

            if (targetDevice == true)
                DeviceRowsetBlock = new XmlDataBlock("calibr_rowsets", "rowsetId", "blockId");
            else
                DeviceRowsetBlock = null;

            if (targetDevice == true)
                DeviceMemoryBlock = new XmlDataBlock("calibr_memory", "memoryId", "blockId");
            else
                DeviceMemoryBlock = null;
        }

        public DeviceDataBlock DeviceInfoBlock { get; set; }

        public XmlDataBlock DeviceSetupBlock { get; set; }

        public XmlDataBlock DeviceMemoryBlock { get; set; }

        public event EventHandler<CalibrationDataBlockUpdateEventArgs> OnLoadData;

        public event EventHandler<CalibrationDataBlockUpdateEventArgs> OnSaveData;

        /// <summary>
        /// Runs whenever the device block reports a new Id. Each existing child block is pointed at
        /// that device, but only the setup and rowset blocks are then asked for a default data row;
        /// the memory block gets only its ParentId. A failure is logged and swallowed, so a partly
        /// applied update can remain.
        /// </summary>
        private void DeviceInfoBlock_IdChanged(object sender, EventArgs e)
        {
            try
            {
                DeviceSetupBlock.ParentId = DeviceInfoBlock.Id;
                if (DeviceMemoryBlock != null)
                    DeviceMemoryBlock.ParentId = DeviceInfoBlock.Id;
                if (DeviceRowsetBlock != null)
                    DeviceRowsetBlock.ParentId = DeviceInfoBlock.Id;
                DeviceSetupBlock.InitDefaultDataRow();
                if (DeviceRowsetBlock != null)
                    DeviceRowsetBlock.InitDefaultDataRow();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Forwards a setup block load to OnLoadData only when the block has a real id; a load
        /// while its Id is Guid.Empty is not reported.
        /// </summary>
        private void DeviceSetupBlock_OnLoadData(object sender, EventArgs e)
        {
            if (DeviceSetupBlock.Id != Guid.Empty && OnLoadData != null)
            {
                OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(DeviceSetupBlock.XmlData));
            }
        }

        /// <summary>
        /// Does nothing unless the setup block exists with a non-empty id. OnSaveData gets the
        /// setup XmlData before SaveData runs, so handlers can write into it first. The rowset
        /// block is saved only if the setup save returned true and the rowset block has a non-empty
        /// id of its own.
        /// </summary>
        public void Save()
        {
            if (DeviceSetupBlock != null && DeviceSetupBlock.Id != Guid.Empty)
            {
                var xmlNode = DeviceSetupBlock.XmlData;
                if (OnSaveData != null)
                {
                    OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(xmlNode));
                }
                if ((DeviceSetupBlock.SaveData()) && DeviceRowsetBlock != null && DeviceRowsetBlock.Id != Guid.Empty)
                {
                    DeviceRowsetBlock.SaveData();
                }
            }
        }

        /// <summary>
        /// Each id attribute is applied only when it is present, non-empty and its block exists,
        /// and each block loads right after its id is set. A malformed GUID makes the Guid
        /// constructor throw; the catch logs it, and the remaining ids and the settings are
        /// skipped.
        /// </summary>
        public void ReadIds(XmlNode node)
        {
            try
            {
                if (node.Attributes["deviceId"] != null && node.Attributes["deviceId"].Value != string.Empty && DeviceInfoBlock != null)
                {
                    DeviceInfoBlock.Id = new Guid(node.Attributes["deviceId"].Value);
                    DeviceInfoBlock.LoadData();
                }
                if (node.Attributes["blockId"] != null && node.Attributes["blockId"].Value != string.Empty && DeviceSetupBlock != null)
                {
                    DeviceSetupBlock.Id = new Guid(node.Attributes["blockId"].Value);
                    DeviceSetupBlock.LoadData();
                }
                if (node.Attributes["rowsetId"] != null && node.Attributes["rowsetId"].Value != string.Empty && DeviceRowsetBlock != null)
                {
                    DeviceRowsetBlock.Id = new Guid(node.Attributes["rowsetId"].Value);
                    DeviceRowsetBlock.LoadData();
                }

                // Copies any of the six measurement and control attributes into child elements of
                // a standalone data/settings fragment, so handlers receive these values in the
                // same element shape as a stored settings child.
                var nodeXmlDoc = new XmlDocument();
                nodeXmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
                XmlNode settingsNode = nodeXmlDoc.DocumentElement.AppendChild(nodeXmlDoc.CreateElement("settings"));
                if (node.Attributes["measP"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("measP")).InnerText = node.Attributes["measP"].Value;
                if (node.Attributes["measT"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("measT")).InnerText = node.Attributes["measT"].Value;
                if (node.Attributes["measA"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("measA")).InnerText = node.Attributes["measA"].Value;
                if (node.Attributes["contP"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("contP")).InnerText = node.Attributes["contP"].Value;
                if (node.Attributes["contT"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("contT")).InnerText = node.Attributes["contT"].Value;
                if (node.Attributes["contA"] != null)
                    settingsNode.AppendChild(nodeXmlDoc.CreateElement("contA")).InnerText = node.Attributes["contA"].Value;
                if (OnLoadData != null)
                {
                    OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(settingsNode));
                }

                // The node's own settings child, if present, is raised second. A handler that
                // simply assigns what it reads therefore ends up with that element's values rather
                // than the attribute ones.
                if (node["settings"] != null)
                {
                    XmlNode settings = node["settings"];
                    if (OnLoadData != null)
                    {
                        OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(settings));
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }
        /// <summary>
        /// Writes the current ids as attributes, creating any that are missing and overwriting
        /// those already present. Exceptions are logged and swallowed like in ReadIds.
        /// </summary>
        public void WriteIds(XmlNode node)
        {
            try
            {
                XmlAttribute attribute;
                if (DeviceInfoBlock != null)
                {
                    attribute = node.Attributes["deviceId"];
                    if (attribute == null)
                        attribute = node.Attributes.Append(node.OwnerDocument.CreateAttribute("deviceId"));
                    attribute.Value = DeviceInfoBlock.Id.ToString();
                }
                if (DeviceSetupBlock != null)
                {
                    attribute = node.Attributes["blockId"];
                    if (attribute == null)
                        attribute = node.Attributes.Append(node.OwnerDocument.CreateAttribute("blockId"));
                    attribute.Value = DeviceSetupBlock.Id.ToString();
                }
                if (DeviceRowsetBlock != null)
                {
                    attribute = node.Attributes["rowsetId"];
                    if (attribute == null)
                        attribute = node.Attributes.Append(node.OwnerDocument.CreateAttribute("rowsetId"));
                    attribute.Value = DeviceRowsetBlock.Id.ToString();
                }

                // An existing settings child is reused but emptied first; XmlNode.RemoveAll drops
                // its children and attributes, so no old value survives. OnSaveData handlers then
                // fill it.
                XmlNode settingsNode = node["settings"];
                if (settingsNode == null)
                {
                    settingsNode = node.AppendChild(node.OwnerDocument.CreateElement("settings"));
                }
                else
                {
                    settingsNode.RemoveAll();
                }

                if (OnSaveData != null)
                {
                    OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(settingsNode));                    
                }

                // The setup XmlData is offered to OnSaveData after the settings node. Only the
                // setup block is stored here; the rowset block is stored by Save.
                var tNode = DeviceSetupBlock.XmlData;
                if (OnSaveData != null)
                {
                    OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(tNode));                    
                }

                DeviceSetupBlock.SaveData();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }
    }
}
