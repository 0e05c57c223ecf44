using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Check.Common;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.PneumaticOutputCheck.Extensions;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
	public class ArchiveDataWorker
    {
        #region Поля и инициализация

        private DataAdapter mDevicesTableDataAdapter;
        private DataAdapter mChecksTableDataAdapter;
        private DataAdapter mVocabularyDataAdapter;
        private DataSet mDataSet;

        private void InitData()
        {
            if (Database.Instance.Open(this))
            {
                Database.Instance.GetTable(QueuryFactory.CreateFullCheckVocabularyQueury(), mDataSet,
                    "check_vocabulary", out mVocabularyDataAdapter);
                // "0 = 1" returns no rows. These calls only obtain adapters matching the table
                // columns, used later by SynchronizeData for inserts.
                Database.Instance.GetTable("select * from check_devices where 0 = 1;", mDataSet, "check_devices",
                    out mDevicesTableDataAdapter);
                Database.Instance.GetTable("select * from check_checks where 0 = 1;", mDataSet, "check_checks",
                    out mChecksTableDataAdapter);

                Database.Instance.Close(this);
            }
        }

        private void InitChecksDataTable()
        {
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
            // Columns marked "virtual" are helper columns for the grids and import, and they have
            // no counterpart in check_checks.
            Checks.Columns.Add("use", typeof (Boolean)).DefaultValue = true;
            Checks.Columns["use"].ExtendedProperties.Add("virtual", true);
            Checks.Columns.Add("checkSite", typeof (String));
            Checks.Columns["checkSite"].ExtendedProperties.Add("virtual", true);
        }

        private void InitDevicesDataTable()
        {
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
            // use defaults to true, so every imported row is written unless SetUseColumnValues
            // clears it.
            Devices.Columns.Add("use", typeof (Boolean)).DefaultValue = true;
            Devices.Columns["use"].ExtendedProperties.Add("virtual", true);
            Devices.Columns.Add("outputSignalRange", typeof (String)).DefaultValue = String.Empty;
            Devices.Columns["outputSignalRange"].ExtendedProperties.Add("virtual", true);
        }

        private void InitDataSet()
        {
            mDataSet = new DataSet("data");
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_vocabulary"));
            InitDevicesDataTable();
            InitChecksDataTable();
            mDataSet.Tables.Add(DataTemplateFactory.CreatePointsTemplate());
            AddRelations();
        }

        #endregion

        #region Таблицы и свойства

        private void AddRelations()
        {
            // The relations link devices to checks and points by deviceId. ViewDataOn binds the
            // child grids through their names, and a deviceId change cascades along them.
            mDataSet.Relations.Add("devices_checks",
                Devices.Columns["deviceId"], Checks.Columns["deviceId"]);
            mDataSet.Relations.Add("devices_points",
                Devices.Columns["deviceId"], Points.Columns["deviceId"]);
        }

        public DataTable Vocabulary
        {
            get { return mDataSet.Tables["check_vocabulary"]; }
        }

        public DataTable Devices
        {
            get { return mDataSet.Tables["check_devices"]; }
        }

        public DataTable Checks
        {
            get { return mDataSet.Tables["check_checks"]; }
        }

        public DataTable Points
        {
            get { return mDataSet.Tables["points"]; }
        }

        #endregion

        #region Вспомогательные методы

        private String GetInnerTextOrDefaultFrom(XmlNode xmlNode, String xmlElementName, Object defaultValue)
        {
            // Empty text counts as absent. A null default yields an empty string.
            if ((xmlNode == null) ||
                (xmlNode[xmlElementName] == null) ||
                (String.IsNullOrEmpty(xmlNode[xmlElementName].InnerText)))
            {
                return (defaultValue == null) ? String.Empty : defaultValue.ToString();
            }
            else
            {
                return xmlNode[xmlElementName].InnerText;
            }
        }

        private DataRow GetDataRowFromVocabulary(Database.VocabularyItemTypes itemType,
            Predicate<DataRow> predicate)
        {
            DataRow dataRow = null;
            DataView dataView = DataTemplateFactory.CreateVocabularyView(mDataSet, itemType);
            // ToTable works on a copy, so the returned row is detached from Vocabulary and editing
            // it changes nothing. Only the first match is returned, or null if none matches.
            foreach (DataRow row in dataView.ToTable().Rows)
            {
                if (predicate(row))
                {
                    dataRow = row;
                    break;
                }
            }
            return dataRow;
        }

        private String GetValueFromVocabularyByGuid(Guid textGuid, Database.VocabularyItemTypes itemType)
        {
            Predicate<DataRow> predicate = delegate(DataRow dataRow)
                { return dataRow["textId"].ToString() == textGuid.ToString().ToLower(); };
            String textValue = String.Empty;
            DataRow itemRow = GetDataRowFromVocabulary(itemType, predicate);
            if (itemRow != null)
            {
                textValue = itemRow["textValue"].ToString();
            }
            return textValue;
        }

        private ItemData AddToVocabulary(Guid textGuid, String textValue, Database.VocabularyItemTypes itemType)
        {
            Guid textId = textGuid;
            Predicate<DataRow> predicateByTextValue = delegate(DataRow dataRow)
                { return dataRow["textValue"].ToString() == textValue; };
            Predicate<DataRow> predicateByTextGuid = delegate(DataRow dataRow)
                { return (Guid)dataRow["textId"] == textGuid; };
            DataRow itemRowByTextValue = GetDataRowFromVocabulary(itemType, predicateByTextValue);
            DataRow itemRowByTextGuid = GetDataRowFromVocabulary(itemType, predicateByTextGuid);
            // A match on the text wins over a match on the guid, so the same text arriving under
            // another guid reuses the existing id. A new entry is made only when neither matches
            // and the text is not empty.
            if (itemRowByTextValue != null)
            {
                textId = new Guid(itemRowByTextValue["textId"].ToString().ToLower());
            }
            else if ((itemRowByTextGuid == null) && (!String.IsNullOrEmpty(textValue)))
            {
                textId = Guid.NewGuid();
                DataRow newItemRow = Vocabulary.NewRow();
                newItemRow["textId"] = textId;
                newItemRow["textValue"] = textValue;
                newItemRow["textType"] = (int)itemType;
                Vocabulary.Rows.Add(newItemRow);
            }
            else
            {
                // Reached when the text is empty or the guid is already present. The id is then
                // taken from the row that Select returns for this textType, not from textGuid.
                DataRow itemRow = Vocabulary.Rows.Select((int)itemType, "textType");
                textId = (Guid) itemRow["textId"];
            }
            // The returned value is read back from the vocabulary, so it is the stored text, or
            // empty if the id is not found there.
            return new ItemData(textId, GetValueFromVocabularyByGuid(textId, itemType), itemType);
        }

        private ItemData AddToVocabulary(ItemData itemData)
        {
            return AddToVocabulary(itemData.Guid, itemData.Value, itemData.Type);
        }

        private DataRow GetDeviceDataRowFrom(XmlNode deviceXmlNode)
        {
            DataRow deviceRow = mDataSet.Tables["check_devices"].NewRow();

            //аутентификационные данные
            Guid deviceId = new Guid(GetInnerTextOrDefaultFrom(deviceXmlNode, "deviceId", Guid.NewGuid()));
            deviceRow["deviceId"] = deviceId;
            Guid typeId = new Guid(GetInnerTextOrDefaultFrom(deviceXmlNode, "typeId", DefaultImportData.Empty.TypeId));
            deviceRow["typeId"] = typeId;
            Guid modelId = new Guid(GetInnerTextOrDefaultFrom(deviceXmlNode, "modelId", DefaultImportData.Empty.ModelId));
            String modelValue = GetInnerTextOrDefaultFrom(deviceXmlNode, "modelName", String.Empty);
            modelId = AddToVocabulary(modelId, modelValue, Database.VocabularyItemTypes.Model).Guid;
            deviceRow["modelId"] = modelId;
            String serialNumber = GetInnerTextOrDefaultFrom(deviceXmlNode, "serialNumber", DefaultImportData.Empty.SerialNumber);
            deviceRow["serialNumber"] = serialNumber;
            String inventoryNumber = GetInnerTextOrDefaultFrom(deviceXmlNode, "inventoryNumber", DefaultImportData.Empty.InventoryNumber);
            deviceRow["inventoryNumber"] = inventoryNumber;
            // Defaults are formatted and parsed with the invariant culture, so values read the
            // same whatever the UI culture is.
            DateTime comissioningDate = Convert.ToDateTime(GetInnerTextOrDefaultFrom(deviceXmlNode, "comissioningDate",
                DefaultImportData.Empty.ComissioningDate.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["comissioningDate"] = comissioningDate;
            double checkIntervalYears = Convert.ToDouble(GetInnerTextOrDefaultFrom(deviceXmlNode, "checkIntervalYears",
                DefaultImportData.Empty.CheckIntervalYears.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["checkInterval"] = checkIntervalYears;
            double accuracy = Convert.ToDouble(GetInnerTextOrDefaultFrom(deviceXmlNode, "accuracy",
                DefaultImportData.Empty.ErrorLimit.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["accuracy"] = accuracy;
            double variaionLimit = Convert.ToDouble(GetInnerTextOrDefaultFrom(deviceXmlNode, "variation",
                DefaultImportData.Empty.VariationLimit.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["variationLimit"] = variaionLimit;
            //рабочие условия
            Guid workSiteId = new Guid(GetInnerTextOrDefaultFrom(deviceXmlNode, "workSiteId", DefaultImportData.Empty.WorkSiteId));
            String workSiteValue = GetInnerTextOrDefaultFrom(deviceXmlNode, "workSiteName", String.Empty);
            workSiteId = AddToVocabulary(workSiteId, workSiteValue, Database.VocabularyItemTypes.Site).Guid;
            deviceRow["workSiteId"] = workSiteId;
            //данные по диапазону измерений
            double urv = Convert.ToDouble(GetInnerTextOrDefaultFrom(deviceXmlNode, "urv",
                DefaultImportData.Empty.Urv.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["urv"] = urv;
            double lrv = Convert.ToDouble(GetInnerTextOrDefaultFrom(deviceXmlNode, "lrv",
                DefaultImportData.Empty.Lrv.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            deviceRow["lrv"] = lrv;
            // Units are read as the enum name through the converter. WriteToXmlFile writes them
            // the same way.
            HartUnits units = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(GetInnerTextOrDefaultFrom(deviceXmlNode, "units",
                GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(DefaultImportData.Empty.Units)));
            deviceRow["units"] = units;
            return deviceRow;
        }

        private DataRow GetCheckDataRowFrom(XmlNode checkXmlNode, Guid deviceGuid, double checkInterval)
        {
            DataRow checkRow = mDataSet.Tables["check_checks"].NewRow();

            Guid checkId = new Guid(GetInnerTextOrDefaultFrom(checkXmlNode, "checkId", Guid.NewGuid()));
            checkRow["checkId"] = checkId;
            checkRow["deviceId"] = deviceGuid;
            DateTime checkDate = Convert.ToDateTime(GetInnerTextOrDefaultFrom(checkXmlNode, "checkDate",
                DefaultImportData.Empty.CheckDate.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            checkRow["checkDate"] = checkDate;
            // With no nextDate, the date is checkDate plus the interval in whole months. For
            // example, 1.5 years gives 18 months and 0.25 years gives 3. Math.Round rounds halves
            // to even, so 2.5 months gives 2.
            DateTime nextDate = Convert.ToDateTime(GetInnerTextOrDefaultFrom(checkXmlNode, "nextDate",
                checkDate.AddMonths((int)Math.Round(12 * checkInterval, 0)).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            checkRow["nextDate"] = nextDate;
            // If data/data/results is absent, SelectSingleNode returns null and the helper falls
            // back to the default.
            Boolean successful = Convert.ToBoolean(GetInnerTextOrDefaultFrom(checkXmlNode.SelectSingleNode("data/data/results"), "success",
                DefaultImportData.Empty.IsCheckSuccess.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            checkRow["successful"] = successful;

            return checkRow;
        }

        private DataRow[] GetPointDataRowsFrom(XmlNode checkXmlNode, Guid deviceGuid)
        {
            List<DataRow> dataRowList = new List<DataRow>();
            XmlNodeList pointXmlNodeList = checkXmlNode.SelectNodes("pointsTable/load/points");
            foreach (XmlNode pointXmlNode in pointXmlNodeList)
            {
                DataRow dataRow = Points.NewRow();
                dataRow["deviceId"] = deviceGuid;
                // Any point field that is missing or empty reads as 0. No points nodes gives an
                // empty array.
                Int32 id = Convert.ToInt32(GetInnerTextOrDefaultFrom(pointXmlNode, "id", 0), CultureInfo.InvariantCulture);
                dataRow["id"] = id;
                Double point = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "point", 0.0), CultureInfo.InvariantCulture);
                dataRow["point"] = point;
                Double standartValue = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "standartValue", 0.0), CultureInfo.InvariantCulture);
                dataRow["standartValue"] = standartValue;
                Double electricValue = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "electricValue", 0.0), CultureInfo.InvariantCulture);
                dataRow["electricValue"] = electricValue;
                Double error = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "error", 0.0), CultureInfo.InvariantCulture);
                dataRow["error"] = error;
                Double standartSignal = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "standartSignal", 0.0), CultureInfo.InvariantCulture);
                dataRow["standartSignal"] = standartSignal;
                Double variation = Convert.ToDouble(GetInnerTextOrDefaultFrom(pointXmlNode, "variation", 0.0), CultureInfo.InvariantCulture);
                dataRow["variation"] = variation;
                dataRowList.Add(dataRow);
            }
            return dataRowList.ToArray();
        }

        private XmlNodeList GetDeviceNodeListFromXmlDocument(String xmlDocumentName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(xmlDocumentName);
            return xmlDocument.SelectNodes("/data/devices/device");
        }

        private String ImportInDataRowFromXmlNode(DataRow dataRow, String receiveColumnName,
            XmlNode xmlNode, String importingXmlElementName)
        {
            String xmlText;
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", String.Empty));
                // Only the first child of the element is stored, and the element must exist and
                // have a child. The text goes both into the column and to the caller, which parses
                // it for xmldata.
                xmlDocument.AppendChild(xmlDocument.ImportNode(xmlNode[importingXmlElementName].FirstChild, true));
                xmlDocument.Save(stringWriter);
                stringWriter.Flush();
                dataRow[receiveColumnName] = stringWriter.ToString();
                xmlText = stringWriter.ToString();
            }
            return xmlText;
        }

        private String ImportInDataRowFromXmlNode(DataRow dataRow, XmlNode xmlNode, String elementName)
        {
            return ImportInDataRowFromXmlNode(dataRow, elementName, xmlNode, elementName);
        }

        private void SynchronizeXmlCheckData(XmlCheckData xmlCheckData)
        {
            // Each item is looked up in the vocabulary or added to it, and the check XML is
            // rewritten with the resulting id and stored text.
            ItemData itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Site));
            xmlCheckData.CommonInfo.SiteId = itemData.Guid;
            xmlCheckData.CommonInfo.SiteName = itemData.Value;

            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Model));
            xmlCheckData.CommonInfo.ModelId = itemData.Guid;
            xmlCheckData.CommonInfo.ModelName = itemData.Value;

            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.CheckSite));
            xmlCheckData.ConditionInfo.CheckSiteId = itemData.Guid;
            xmlCheckData.ConditionInfo.CheckSite = itemData.Value;

            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Medium));
            xmlCheckData.ConditionInfo.MediumId = itemData.Guid;
            xmlCheckData.ConditionInfo.Medium = itemData.Value;

            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Hermetical));
            xmlCheckData.ExaminationInfo.HermeticalId = itemData.Guid;
            xmlCheckData.ExaminationInfo.HermeticalValue = itemData.Value;
            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Operability));
            xmlCheckData.ExaminationInfo.OperabilityId = itemData.Guid;
            xmlCheckData.ExaminationInfo.OperabilityValue = itemData.Value;
            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Revision));
            xmlCheckData.ExaminationInfo.RevisionId = itemData.Guid;
            xmlCheckData.ExaminationInfo.RevisionValue = itemData.Value;
            itemData = AddToVocabulary(xmlCheckData.GetItemData(XmlCheckDataExtensions.ItemTypes.Zero));
            xmlCheckData.ExaminationInfo.ZeroId = itemData.Guid;
            xmlCheckData.ExaminationInfo.ZeroValue = itemData.Value;
        }

        private void RemoveNotUsingItemsFrom(DataTable dataTable)
        {
            // The loop runs backwards so RemoveAt does not shift rows that have not been visited
            // yet.
            for (Int32 i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                if (!(Boolean)dataTable.Rows[i]["use"])
                {
                    dataTable.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Children are cleared before devices, so no check or point row is ever left pointing at a
        /// removed device.
        /// </summary>
        private void ClearRows()
        {
            Points.Rows.Clear();
            Checks.Rows.Clear();
            Devices.Rows.Clear();
        }

        private void AddRowsFrom(String xmlFileName)
        {
            XmlNodeList xmlNodeList = GetDeviceNodeListFromXmlDocument(xmlFileName);
            foreach (XmlNode deviceNode in xmlNodeList)
            {
                DataRow deviceRow = GetDeviceDataRowFrom(deviceNode);
                ImportInDataRowFromXmlNode(deviceRow, deviceNode, "infoCustom");
                // The device row must be in the table before its checks and points are added,
                // because the relations' foreign key needs the parent deviceId to exist.
                Devices.Rows.Add(deviceRow);

                foreach (XmlNode checkNode in deviceNode.SelectNodes("checks/check"))
                {
                    DataRow checkRow = GetCheckDataRowFrom(checkNode, (Guid)deviceRow["deviceId"], (Double)deviceRow["checkInterval"]);
                    ImportInDataRowFromXmlNode(checkRow, checkNode, "pointsTable");
                    XmlCheckData xmlCheckData = new XmlCheckData();
                    xmlCheckData.LoadXml(ImportInDataRowFromXmlNode(checkRow, "xmldata", checkNode, "data"));
                    // Common info is copied from the device row before synchronizing, because
                    // synchronizing may swap the model and site ids for ones already in the
                    // vocabulary.
                    xmlCheckData.ImportCommonInfoFromDeviceDataRow(deviceRow);
                    xmlCheckData.SetVariationMaxFrom(checkNode);
                    xmlCheckData.SetAccuracyMaxFrom(checkNode);
                    SynchronizeXmlCheckData(xmlCheckData);
                    // Point rows are keyed only by deviceId, not by check. So points and the
                    // output range are taken only when the device has exactly one check; with
                    // several checks no points are loaded and outputSignalRange keeps its empty
                    // default.
                    if (deviceNode.SelectNodes("checks/check").Count == 1)
                    {
                        foreach (DataRow dataRow in GetPointDataRowsFrom(checkNode, (Guid)deviceRow["deviceId"]))
                        {
                            Points.Rows.Add(dataRow);
                        }
                        deviceRow["outputSignalRange"] = xmlCheckData.GetOutputSignalRange();
                    }
                    // This overwrites the raw xmldata stored during import with the synchronized
                    // version.
                    checkRow["xmldata"] = xmlCheckData.GetXml();
                    checkRow["checkSite"] = xmlCheckData.ConditionInfo.CheckSite;
                    Checks.Rows.Add(checkRow);
                }
            }
        }
        #endregion

        #region Открытые методы

        public ArchiveDataWorker()
        {
            // The tables, virtual columns and relations must exist before InitData loads the
            // vocabulary and creates the adapters.
            InitDataSet();
            InitData();
        }

        public void SynchronizeData()
        {
            if (Database.Instance.Open(this))
            {
                Database.Instance.UpdateTable(mDataSet, "check_vocabulary", mVocabularyDataAdapter);
                // Rows are removed rather than deleted, so the adapter sends nothing for them.
                // Vocabulary goes first so the ids that devices and checks refer to are stored
                // before them.
                RemoveNotUsingItemsFrom(Checks);
                Database.Instance.UpdateTable(mDataSet, "check_checks", mChecksTableDataAdapter);
                // Removing a device row that still has check children deletes those children too,
                // through the relation's default cascade. So devices are removed only after the
                // checks are written, which keeps new checks of devices already in the database.
                RemoveNotUsingItemsFrom(Devices);
                Database.Instance.UpdateTable(mDataSet, "check_devices", mDevicesTableDataAdapter);
                Database.Instance.Close(this);
            }
        }

        /// <summary>
        /// SetUseColumnValues needs the database to mark rows that already exist. If the database
        /// cannot be opened, every row stays marked for use.
        /// </summary>
        public void ReadFromXmlFile(String xmlFileName)
        {
            ClearRows();
            AddRowsFrom(xmlFileName);
            SetUseColumnValues();
        }

        public void ViewDataOn(DataGridView deviceListTable, DataGridView checkListTable, DataGridView pointListTable)
        {
            if (deviceListTable != null)
            {
                deviceListTable.DataSource = mDataSet;
                deviceListTable.DataMember = Devices.TableName;
            }
            // Mono's grid cannot bind to the relation while the device table is empty (its related
            // currency manager reads the parent's current row), so the checks are bound once devices
            // are read.
            if (checkListTable != null && Devices.Rows.Count > 0)
            {
                checkListTable.DataSource = mDataSet;
                checkListTable.DataMember = String.Format("{0}.devices_checks", Devices.TableName);
            }
            if (pointListTable != null)
            {
                pointListTable.DataSource = mDataSet;
                pointListTable.DataMember = String.Format("{0}.devices_points", Devices.TableName);
            }
        }

        public void SetUseColumnValues()
        {
            if (Database.Instance.Open(this))
            {
                Int32 equalGuidDevices;
                Int32 checksWithSameGuidCount;
                foreach (DataRow deviceRow in Devices.Rows)
                {
                    // Single quotes are doubled so the serial number can sit inside the SQL string
                    // literal.
                    String escapedSerialNumber = deviceRow["serialNumber"].ToString().Replace("'", "''");
                    equalGuidDevices = Convert.ToInt32(Database.Instance.
                        ExecuteScalar(String.Format(
                        "select count(*) from check_devices where modelId = '{0}' and serialNumber = '{1}';",
                        deviceRow["modelId"].ToString(), escapedSerialNumber)), CultureInfo.InvariantCulture);
                    // A device already stored (same model and serial number) is not inserted
                    // again. Its file deviceId is replaced by the stored one, and that change
                    // cascades to its checks and points through the relations.
                    if (equalGuidDevices > 0)
                    {
                        deviceRow["use"] = false;
                        // If several stored devices match, the id comes from whichever row
                        // ExecuteScalar returns first.
                        Guid dataBaseDeviceGuid = new Guid(Database.Instance.
                            ExecuteScalar(String.Format(
                            "select deviceId from check_devices where modelId = '{0}' and serialNumber = '{1}';",
                            deviceRow["modelId"].ToString(), escapedSerialNumber)).ToString());
                        // Поверки прибора, который уже есть в БД, добавляются к нему: идентификатор
                        // прибора из файла заменяется (вместе с поверками и точками по связям).
                        deviceRow["deviceId"] = dataBaseDeviceGuid;

                        foreach (DataRow checkRow in deviceRow.GetChildRows(mDataSet.Relations["devices_checks"]))
                        {
                            checksWithSameGuidCount = Convert.ToInt32(Database.Instance.
                                ExecuteScalar(String.Format(
                                "select count(*) from check_checks where checkId = '{0}';",
                                checkRow["checkId"])), CultureInfo.InvariantCulture);
                            // A check whose checkId is already stored is marked unused, so
                            // SynchronizeData drops it instead of inserting a duplicate.
                            if (checksWithSameGuidCount > 0)
                            {
                                checkRow["use"] = false;
                            }
                        }
                    }
                }
                Database.Instance.Close(this);
            }
        }

        /// <summary>
        /// Записывает приборы и отмеченные (use) поверки в файл того вида, что читает ReadFromXmlFile.
        /// </summary>
        public void WriteToXmlFile(String xmlFileName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", String.Empty));
            XmlNode devicesNode = xmlDocument.AppendChild(xmlDocument.CreateElement("data"))
                .AppendChild(xmlDocument.CreateElement("devices"));
            // Every device is written, but only checks still marked use. Values use the invariant
            // culture so ReadFromXmlFile parses them back.
            foreach (DataRow deviceRow in Devices.Rows)
            {
                XmlNode deviceNode = devicesNode.AppendChild(xmlDocument.CreateElement("device"));
                AppendXmlElement(deviceNode, "deviceId", deviceRow["deviceId"]);
                AppendXmlElement(deviceNode, "typeId", deviceRow["typeId"]);
                AppendXmlElement(deviceNode, "modelId", deviceRow["modelId"]);
                AppendXmlElement(deviceNode, "modelName", GetValueFromVocabularyByGuid((Guid)deviceRow["modelId"], Database.VocabularyItemTypes.Model));
                AppendXmlElement(deviceNode, "serialNumber", deviceRow["serialNumber"]);
                AppendXmlElement(deviceNode, "inventoryNumber", deviceRow["inventoryNumber"]);
                AppendXmlElement(deviceNode, "comissioningDate", deviceRow["comissioningDate"]);
                AppendXmlElement(deviceNode, "checkIntervalYears", deviceRow["checkInterval"]);
                AppendXmlElement(deviceNode, "accuracy", deviceRow["accuracy"]);
                AppendXmlElement(deviceNode, "variation", deviceRow["variationLimit"]);
                AppendXmlElement(deviceNode, "workSiteId", deviceRow["workSiteId"]);
                AppendXmlElement(deviceNode, "workSiteName", GetValueFromVocabularyByGuid((Guid)deviceRow["workSiteId"], Database.VocabularyItemTypes.Site));
                AppendXmlElement(deviceNode, "urv", deviceRow["urv"]);
                AppendXmlElement(deviceNode, "lrv", deviceRow["lrv"]);
                // The column is converted to an int first, then written as the enum name that
                // ReadFromXmlFile expects.
                AppendXmlElement(deviceNode, "units", GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString((HartUnits)Convert.ToInt32(deviceRow["units"])));
                AppendXmlDocument(deviceNode, "infoCustom", deviceRow["infoCustom"]);
                XmlNode checksNode = deviceNode.AppendChild(xmlDocument.CreateElement("checks"));
                foreach (DataRow checkRow in deviceRow.GetChildRows(mDataSet.Relations["devices_checks"]))
                {
                    if (!(Boolean)checkRow["use"])
                    {
                        continue;
                    }
                    XmlNode checkNode = checksNode.AppendChild(xmlDocument.CreateElement("check"));
                    AppendXmlElement(checkNode, "checkId", checkRow["checkId"]);
                    AppendXmlElement(checkNode, "checkDate", checkRow["checkDate"]);
                    AppendXmlElement(checkNode, "nextDate", checkRow["nextDate"]);
                    AppendXmlDocument(checkNode, "data", checkRow["xmldata"]);
                    AppendXmlDocument(checkNode, "pointsTable", checkRow["pointsTable"]);
                }
            }
            xmlDocument.Save(xmlFileName);
        }

        private void AppendXmlElement(XmlNode parentNode, String elementName, Object value)
        {
            parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(elementName)).InnerText =
                Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Вкладывает XML из текстового столбца (infoCustom, xmldata, pointsTable) в элемент elementName.
        /// </summary>
        private void AppendXmlDocument(XmlNode parentNode, String elementName, Object xmlText)
        {
            XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(elementName));
            // A null, DBNull or empty column yields an empty element. Otherwise the text must be a
            // well-formed XML document.
            if (!String.IsNullOrEmpty(Convert.ToString(xmlText)))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(Convert.ToString(xmlText));
                node.AppendChild(parentNode.OwnerDocument.ImportNode(xmlDocument.DocumentElement, true));
            }
        }

        public void ReadDevicesFromDatabase(params Guid[] deviceGuids)
        {
            if (Database.Instance.Open(this))
            {
                // The adapter is replaced, so a later SynchronizeData updates check_devices
                // through the one from this query.
                Database.Instance.GetTable(QueuryFactory.CreateSelectCheckDevicesQueury(deviceGuids),
                    mDataSet, "check_devices", out mDevicesTableDataAdapter);
                Database.Instance.Close(this);
            }
        }

        public void ReadDevicesChecksFromDatabase(params Guid[] deviceGuids)
        {
            if (Database.Instance.Open(this))
            {
                Database.Instance.GetTable(QueuryFactory.CreateSelectDevicesChecksQueury(deviceGuids),
                    mDataSet, "check_checks", out mChecksTableDataAdapter);
                Database.Instance.Close(this);
            }
        }
        #endregion
    }
}
