/*
 * Groups a device info block with XML-backed setup, rowset and memory blocks, and keeps them
 * linked by the device Id. When the device Id changes, it becomes the parent Id of the other
 * blocks and their default rows are reset. ReadIds takes block Ids from attributes of an XML node,
 * loads each block, and raises OnLoadData with settings taken from attributes and from a child
 * "settings" element. WriteIds writes the Ids back as attributes and raises OnSaveData so
 * subscribers can fill the settings, then saves the setup block. Save does the same for the setup
 * block alone and saves the rowset only after the setup save succeeds.
 */
using System;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m518module.Classes
{
    public class CalibrationDataBlock
    {
        /// <summary>
        /// инфо о приборе
        /// </summary>
        public DeviceDataBlock DeviceInfoBlock { get; set; }
        /// <summary>
        /// блок настроек прибора
        /// </summary>
        public XmlDataBlock DeviceSetupBlock { get; set; }
        /// <summary>
        /// блок памяти прибора
        /// </summary>
        public XmlDataBlock DeviceMemoryBlock { get; set; }
        /// <summary>
        /// таблица строк, введённых в ручную
        /// </summary>
        public XmlDataBlock DeviceRowsetBlock;

        /// <summary>
        /// Raised with XML for subscribers to read settings from: the setup block data after it
        /// loads, and the settings nodes built or found in ReadIds.
        /// </summary>
        public event EventHandler<CalibrationDataBlockUpdateEventArgs> OnLoadData;
        /// <summary>
        /// Raised with XML nodes that subscribers write their settings into before the setup block
        /// is saved.
        /// </summary>
        public event EventHandler<CalibrationDataBlockUpdateEventArgs> OnSaveData;

        /// <summary>
        /// When targetDevice is false, the rowset and memory blocks stay null, and every later use
        /// of them checks for null first.
        /// </summary>
        public CalibrationDataBlock(IPluginInfo pluginInfo,bool targetDevice)
        {
            DeviceInfoBlock = new DeviceDataBlock();
            DeviceInfoBlock.LibraryId = pluginInfo.Guid;
            // This subscription keeps the other blocks' ParentId equal to the device Id; see
            // DeviceInfoBlock_IdChanged.
            DeviceInfoBlock.IdChanged += new EventHandler(DeviceInfoBlock_IdChanged);

            DeviceSetupBlock = new XmlDataBlock("calibr_datablocks", "blockId", "deviceId");
            DeviceSetupBlock.OnLoadData += new EventHandler(DeviceSetupBlock_OnLoadData);
            if (targetDevice) DeviceRowsetBlock = new XmlDataBlock("calibr_rowsets", "rowsetId", "blockId");
            else DeviceRowsetBlock = null;

            if (targetDevice) DeviceMemoryBlock = new XmlDataBlock("calibr_memory", "memoryId", "blockId");
            else DeviceMemoryBlock = null;
        }

        /// <summary>
        /// Copies the new device Id into ParentId on each existing block, then resets the default
        /// rows of the setup and rowset blocks; the memory block gets a parent but no default row.
        /// Exceptions are logged and swallowed, so a failure partway leaves the later blocks
        /// unchanged.
        /// </summary>
        void DeviceInfoBlock_IdChanged(object sender, EventArgs e)
        {
            try
            {
                DeviceSetupBlock.ParentId = DeviceInfoBlock.Id;
                if (DeviceMemoryBlock != null) DeviceMemoryBlock.ParentId = DeviceInfoBlock.Id;
                if (DeviceRowsetBlock != null) DeviceRowsetBlock.ParentId = DeviceInfoBlock.Id;

                DeviceSetupBlock.InitDefaultDataRow();
                if (DeviceRowsetBlock != null) DeviceRowsetBlock.InitDefaultDataRow();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        void DeviceSetupBlock_OnLoadData(object sender, EventArgs e)
        {
            // An empty Id means there is no stored setup block, so no event is raised.
            if (DeviceSetupBlock.Id != Guid.Empty)
            {
                if (OnLoadData != null) OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(DeviceSetupBlock.XmlData));
            }
        }

        /// <summary>
        /// Does nothing unless the setup block has a non-empty Id. Subscribers first write into the
        /// setup XML through OnSaveData, and then that XML is saved. The rowset is saved only if
        /// the setup save result converts to true and the rowset has its own Id; the rowset's save
        /// result is ignored.
        /// </summary>
        public void Save()
        {
            if (DeviceSetupBlock != null && DeviceSetupBlock.Id != Guid.Empty)
            {
                XmlNode node = DeviceSetupBlock.XmlData;
                if (OnSaveData != null) OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(node));

                MethodResultBase result = DeviceSetupBlock.SaveData();
                if (result)
                {
                    if (DeviceRowsetBlock != null && DeviceRowsetBlock.Id != Guid.Empty)
                    {
                        DeviceRowsetBlock.SaveData();
                    }
                }
            }
        }

        /// <summary>
        /// Each Id attribute that is present and non-empty sets the Id of its block, and that block
        /// is then loaded, in the order device, setup, rowset. A malformed GUID throws, and the
        /// exception is logged and stops all remaining steps.
        /// </summary>
        public void ReadIds(XmlNode node)
        {
            try
            {
                if (node.Attributes["deviceId"] != null && node.Attributes["deviceId"].Value != string.Empty)
                    if (DeviceInfoBlock != null)
                    {
                        DeviceInfoBlock.Id = new Guid(node.Attributes["deviceId"].Value);
                        DeviceInfoBlock.LoadData();
                    }
                if (node.Attributes["blockId"] != null && node.Attributes["blockId"].Value != string.Empty)
                    if (DeviceSetupBlock != null)
                    {
                        DeviceSetupBlock.Id = new Guid(node.Attributes["blockId"].Value);
                        DeviceSetupBlock.LoadData();
                    }

                if (node.Attributes["rowsetId"] != null && node.Attributes["rowsetId"].Value != string.Empty)
                    if (DeviceRowsetBlock != null)
                    {
                        DeviceRowsetBlock.Id = new Guid(node.Attributes["rowsetId"].Value);
                        DeviceRowsetBlock.LoadData();
                    }

                // Builds a separate document so that the measP..contA attributes can be passed as
                // one settings element. Attributes that are absent are left out; for example, a
                // node with only measP="1" yields <settings><measP>1</measP></settings>.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
                XmlNode settingsNode = doc.DocumentElement.AppendChild(doc.CreateElement("settings"));

                if (node.Attributes["measP"] != null) settingsNode.AppendChild(doc.CreateElement("measP")).InnerText = node.Attributes["measP"].Value;
                if (node.Attributes["measT"] != null) settingsNode.AppendChild(doc.CreateElement("measT")).InnerText = node.Attributes["measT"].Value;
                if (node.Attributes["measA"] != null) settingsNode.AppendChild(doc.CreateElement("measA")).InnerText = node.Attributes["measA"].Value;

                if (node.Attributes["contP"] != null) settingsNode.AppendChild(doc.CreateElement("contP")).InnerText = node.Attributes["contP"].Value;
                if (node.Attributes["contT"] != null) settingsNode.AppendChild(doc.CreateElement("contT")).InnerText = node.Attributes["contT"].Value;
                if (node.Attributes["contA"] != null) settingsNode.AppendChild(doc.CreateElement("contA")).InnerText = node.Attributes["contA"].Value;

                // This is raised even when none of those attributes exist, and in that case
                // subscribers receive an empty settings element.
                if (OnLoadData != null) OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(settingsNode));

                // A child settings element is raised second, so its values reach subscribers after
                // the attribute-based ones.
                if (node["settings"] != null)
                {
                    XmlNode newNode = node["settings"];
                    if (OnLoadData != null) OnLoadData(this, new CalibrationDataBlockUpdateEventArgs(newNode));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Writes the current Id of each non-null block as an attribute and creates the attribute
        /// if it is missing, so that ReadIds can restore the blocks later.
        /// </summary>
        public void WriteIds(XmlNode node)
        {
            try
            {
                XmlAttribute xatt;

                if (DeviceInfoBlock != null)
                {
                    xatt = node.Attributes["deviceId"];
                    if (xatt == null) xatt = node.Attributes.Append(node.OwnerDocument.CreateAttribute("deviceId"));
                    xatt.Value = DeviceInfoBlock.Id.ToString();
                }
                if (DeviceSetupBlock != null)
                {
                    xatt = node.Attributes["blockId"];
                    if (xatt == null) xatt = node.Attributes.Append(node.OwnerDocument.CreateAttribute("blockId"));
                    xatt.Value = DeviceSetupBlock.Id.ToString();
                }

                if (DeviceRowsetBlock != null)
                {
                    xatt = node.Attributes["rowsetId"];
                    if (xatt == null) xatt = node.Attributes.Append(node.OwnerDocument.CreateAttribute("rowsetId"));
                    xatt.Value = DeviceRowsetBlock.Id.ToString();
                }

                // An existing settings element is reused but emptied first; RemoveAll also drops
                // its attributes, so subscribers fill it from scratch.
                XmlNode settingsNode = node["settings"];
                if (settingsNode == null)
                {
                    settingsNode = node.AppendChild(node.OwnerDocument.CreateElement("settings"));
                }
                else
                {
                    settingsNode.RemoveAll();
                }
                if (OnSaveData != null) OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(settingsNode));

                // Subscribers are called a second time with the setup block XML, and then the
                // block is saved. Unlike Save, this step does not check the setup Id and does not
                // save the rowset.
                settingsNode = DeviceSetupBlock.XmlData;
                if (OnSaveData != null) OnSaveData(this, new CalibrationDataBlockUpdateEventArgs(settingsNode));
                DeviceSetupBlock.SaveData();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }
    }
}
