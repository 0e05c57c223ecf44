/*
 * Stores one check record as an XML document built from an embedded template and exposes it as six
 * property groups. The groups raise GetValue and SetValue events instead of holding data. Shared
 * handlers look up the group and property name in a relations table that gives an XPath and a
 * stored type, then read or write the node through the base container's typed helpers. The same
 * property name can map to different nodes in different groups. FillEmptyFromDefault copies
 * missing values group by group from another container.
 */
using System;
using System.Data;
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Types;
using System.Reflection;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Xml-контейнер должен уметь работать с группами свойств.
    /// </summary>
    public class XmlCheckData : XmlDataContainer
    {
        /// <summary>
        /// Each group is created once in the constructor and returned by the properties below; the
        /// handlers match rows against these exact instances.
        /// </summary>
        private CheckDeviceInfo mCommonInfo;
        private CheckConditionsInfo mConditionInfo;
        private CheckSecondaryDevices mSecondaryDevices;
        private CheckExaminationInfo mExaminationInfo;
        private CheckResultsInfo mResultsInfo;
        private CheckCriterions mCriterions;

        /// <summary>
        /// Maps a pair of group instance and property name to an XPath and the CLR type the value
        /// is stored as; every access scans it row by row and takes the first match.
        /// </summary>
        private DataTable mTableRelations;

        public XmlCheckData()
        {
            // The template is loaded first, so the document holding the nodes named in the
            // relations table exists before any value is read or written.
            LoadXml(Properties.Resources.XmlCheckDataTemplate);

            mCommonInfo = new CheckDeviceInfo();
            mConditionInfo = new CheckConditionsInfo();
            mSecondaryDevices = new CheckSecondaryDevices();
            mExaminationInfo = new CheckExaminationInfo();
            mResultsInfo = new CheckResultsInfo();
            mCriterions = new CheckCriterions();

            // All groups share the same two handlers, which tell the groups apart only by the
            // sender.
            mCommonInfo.GetValue += OnGetValue;
            mCommonInfo.SetValue += OnSetValue;
            mConditionInfo.GetValue += OnGetValue;
            mConditionInfo.SetValue += OnSetValue;
            mSecondaryDevices.GetValue += OnGetValue;
            mSecondaryDevices.SetValue += OnSetValue;
            mExaminationInfo.GetValue += OnGetValue;
            mExaminationInfo.SetValue += OnSetValue;
            mResultsInfo.GetValue += OnGetValue;
            mResultsInfo.SetValue += OnSetValue;
            mCriterions.GetValue += OnGetValue;
            mCriterions.SetValue += OnSetValue;

            mTableRelations = new DataTable("relations");
            // The sourceObject column holds the group instance itself, and the handlers compare it
            // by reference.
            mTableRelations.Columns.Add("sourceObject", typeof(InfoBase));
            mTableRelations.Columns.Add("propertyName", typeof(String));
            mTableRelations.Columns.Add("xpath", typeof(String));
            mTableRelations.Columns.Add("type", typeof(Type));

            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "DeviceId", "/data/deviceId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "CheckId", "/data/checkId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "ModelId", "/data/commonInfo/modelId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "ModelName", "/data/commonInfo/modelName", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "SiteId", "/data/commonInfo/usingSiteId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "SiteName", "/data/commonInfo/usingSiteName", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "SerialNumber", "/data/commonInfo/serialNumber", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "InventoryNumber", "/data/commonInfo/inventoryNumber", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "ComissioningDate", "/data/commonInfo/comissioningDate", typeof(DateTime) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "CheckIntervalYears", "/data/commonInfo/checkIntervalYears", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "AccuracyLimit", "/data/specification/accuracy", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "VariationLimit", "/data/specification/variation", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "URV", "/data/specification/urv", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "LRV", "/data/specification/lrv", typeof(Double) });
            // Units, CheckMethod and AllowedCheckMethods are stored as text and converted to and
            // from their enums by the handlers.
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "Units", "/data/specification/units", typeof(HartUnits) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "CheckDate", "/data/checkDate", typeof(DateTime) });
            mTableRelations.Rows.Add(new Object[] { mCommonInfo, "NextCheckDate", "/data/nextDate", typeof(DateTime) });

            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "Temperature", "/data/checkConditions/temperature", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "TemperatureNormal", "/data/checkConditions/temperatureNormal", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "AtmosphericPressure", "/data/checkConditions/atmosphericPressure", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "Humidity", "/data/checkConditions/humidity", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "MediumId", "/data/checkConditions/workingMediumId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "Medium", "/data/checkConditions/workingMediumName", typeof(string)});
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "CheckSiteId", "/data/checkConditions/checkSiteId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "CheckSite", "/data/checkConditions/checkSiteName", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "CheckMethod", "/data/checkConditions/checkMethod", typeof(CheckMethod) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "AllowedCheckMethods", "/data/checkConditions/allowedCheckMethods", typeof(CheckMethod) });
            mTableRelations.Rows.Add(new Object[] { mConditionInfo, "UseGammaK", "/data/checkConditions/useGammaK", typeof(Boolean) });

            mTableRelations.Rows.Add(new Object[] { mSecondaryDevices, "PressureControllerName", "/data/secondaryDevices/pressureController/name", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mSecondaryDevices, "PressureMeasurerName", "/data/secondaryDevices/pressureMeasurer/name", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mSecondaryDevices, "ElectricMeasurerName", "/data/secondaryDevices/electricMeasurer/name", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mSecondaryDevices, "ContactTesterName", "/data/secondaryDevices/contactTester/name", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mSecondaryDevices, "DevicesShortList", "/data/secondaryDevices/devicesShortList", typeof(String) });

            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "HermeticalId", "/data/testing/hermeticalId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "OperabilityId", "/data/testing/operabilityId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "RevisionId", "/data/testing/revisionId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "ZeroId", "/data/testing/zeroId", typeof(Guid) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "HermeticalValue", "/data/testing/hermetical", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "OperabilityValue", "/data/testing/operability", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "RevisionValue", "/data/testing/revision", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mExaminationInfo, "ZeroValue", "/data/testing/zero", typeof(String) });

            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "AccuracyMax", "/data/results/accuracy/max", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "AccuracyMessage", "/data/results/accuracy/message", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "VariationMax", "/data/results/variation/max", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "VariationMessage", "/data/results/variation/message", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "Success", "/data/results/success", typeof(bool) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "Conclusion", "/data/results/conclusion", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "Comment", "/data/results/comment", typeof(String) });
            mTableRelations.Rows.Add(new Object[] { mResultsInfo, "Methodology", "/data/results/methodology", typeof(String) });

            mTableRelations.Rows.Add(new Object[] { mCriterions, "AlphaP", "/data/criterions/alphaP", typeof(Double) });
            // AccuracyLimit and VariationLimit exist in both CommonInfo and Criterions, and the
            // sender decides the node. CommonInfo's AccuracyLimit reads
            // /data/specification/accuracy, while the Criterions group's AccuracyLimit reads
            // /data/criterions/accuracyLimit.
            mTableRelations.Rows.Add(new Object[] { mCriterions, "AccuracyLimit", "/data/criterions/accuracyLimit", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCriterions, "VariationLimit", "/data/criterions/variationLimit", typeof(Double) });
            mTableRelations.Rows.Add(new Object[] { mCriterions, "GammaK", "/data/criterions/gammaK", typeof(Double) });
        }

        /// <summary>
        /// Reads a group property from the XML. Data is cleared first, so an unknown name, a
        /// missing property or an unreadable node all end with Data null and Exists false.
        /// </summary>
        private void OnGetValue(Object sender, GetValueEventArgs e)
        {
            e.Data = null;

		    var source = sender as InfoBase;
            var rowRelation = (DataRow)null;

            foreach(DataRow row in mTableRelations.Rows)
            {
                // Reference comparison of the stored group with the sender, plus an exact,
                // case-sensitive name match; a name not listed for that group leaves rowRelation
                // null.
                if (row["sourceObject"] == source && Convert.ToString(row["propertyName"]) == e.Name)
                {
                    rowRelation = row;
                    break;
                }
            }

            if (rowRelation != null)
            {
                // The group's runtime type must also have a public property with this name; a
                // listed name without one reads nothing.
                var property = rowRelation["sourceObject"].GetType().GetProperty(e.Name);
                if (property != null)
                {
                    var type = (Type)rowRelation["type"];
                    var path = Convert.ToString(rowRelation["xpath"]);

                    var str = (string)null;
                    double val;
                    DateTime dt;
                    Guid id;
                    int i;
                    bool bln;

                    // At most one branch can match because the type is a single value. Strings
                    // count as absent when the node text is empty, so an empty node reports Exists
                    // false rather than an empty string.
                    if (type == typeof(String) && TryGetString(path, out str) && !String.IsNullOrEmpty(str))
                    {
                        e.Data = str;
                    }

                    // For Guid, Double, DateTime, Int32 and Boolean, a failed TryGet leaves Data
                    // null.
                    if (type == typeof(Guid) && TryGetGuid(path, out id))
                    {
                        e.Data = id;
                    }

                    if (type == typeof(Double) && TryGetDouble(path, out val))
                    {
                        e.Data = val;
                    }

                    if (type == typeof(DateTime) && TryGetDateTime(path, out dt))
                    {
                        e.Data = dt;
                    }

                    if (type == typeof(Int32) && TryGetInt32(path, out i))
                    {
                        e.Data = i;
                    }
                    
                    if (type == typeof(Boolean) && TryGetBoolean(path, out bln))
                    {
                        e.Data = bln;
                    }

                    if (type == typeof(HartUnits) && TryGetString(path, out str) && !String.IsNullOrEmpty(str))
                    {
                        // Enum values are parsed from the node text with the converter
                        // GlobalEnumConverter.Conv returns; an empty node counts as absent, as
                        // with strings.
                        e.Data = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(str);
                    }

                    if (type == typeof(CheckMethod) && TryGetString(path, out str) && !String.IsNullOrEmpty(str))
                    {
                        e.Data = (CheckMethod)GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertFromInvariantString(str);
                    }
                }
            }

            // Exists is true only when Data ended non-null, so a present but empty or unreadable
            // node looks the same as a missing one.
            if (e.Data == null)
            {
                e.Exists = false;
            }
            else
            {
                e.Exists = true;
            }
        }

        /// <summary>
        /// Writes a group property into the XML using the same lookup as OnGetValue. An unlisted
        /// group and name pair, or a group without that public property, writes nothing and raises
        /// no error.
        /// </summary>
        private void OnSetValue(Object sender, SetValueEventArgs e)
        {
            var source = sender as InfoBase;
            var rowRelation = (DataRow)null;

            foreach (DataRow row in mTableRelations.Rows)
            {
                if (row["sourceObject"] == source && Convert.ToString(row["propertyName"]) == e.Name)
                {
                    rowRelation = row;
                    break;
                }
            }

            if (rowRelation != null)
            {
                var property = rowRelation["sourceObject"].GetType().GetProperty(e.Name);
                if (property != null)
                {
                    var type = (Type)rowRelation["type"];
                    var path = Convert.ToString(rowRelation["xpath"]);
                    var str = (String)null;

                    if (type == typeof(String))
                    {
                        // Convert.ToString turns null into an empty string, so writing null stores
                        // empty text, which OnGetValue later reports as absent.
                        SetString(path, Convert.ToString(e.Data));
                    }

                    if (type == typeof(Guid))
                    {
                        // The value goes through its string form: a Guid or its text works, while
                        // null becomes an empty string and the Guid constructor throws
                        // FormatException.
                        SetGuid(path, new Guid(Convert.ToString(e.Data)));
                    }

                    if (type == typeof(Double))
                    {
                        // For null, Convert gives 0 for Double and Int32, DateTime.MinValue for
                        // DateTime and false for Boolean, so a null write stores those values
                        // rather than clearing the node.
                        SetDouble(path, Convert.ToDouble(e.Data));
                    }

                    if (type == typeof(DateTime))
                    {
                        SetDateTime(path, Convert.ToDateTime(e.Data));
                    }

                    if (type == typeof(Int32))
                    {
                        SetInt32(path, Convert.ToInt32(e.Data));
                    }

                    if (type == typeof(Boolean))
                    {
                        SetBoolean(path, Convert.ToBoolean(e.Data));
                    }

                    if (type == typeof(HartUnits))
                    {
                        // Enum values are written as the text the converter produces, the same
                        // form OnGetValue parses back.
                        str = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(e.Data);
                        SetString(path, str);
                    }

                    if (type == typeof(CheckMethod))
                    {
                        str = GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertToInvariantString(e.Data);
                        SetString(path, str);
                    }
                }
            }
        }

        /// <summary>
        /// CommonInfo and ConditionInfo take localized display names from the resources and appear
        /// in property browsers; MergableProperty lets CommonInfo be shown when several objects are
        /// selected in a PropertyGrid.
        /// </summary>
        [LocalDisplayName(typeof(global::ServiceApplication.Check.Common.Properties.Resources), "CommonInfo")]
        [MergableProperty(true)]
        public CheckDeviceInfo CommonInfo
        {
            get { return mCommonInfo; }
        }

        [LocalDisplayName(typeof(global::ServiceApplication.Check.Common.Properties.Resources), "ConditionInfo")]
        public CheckConditionsInfo ConditionInfo
        {
            get { return mConditionInfo; }
        }

        /// <summary>
        /// The remaining groups are hidden from property browsers but read and write the same XML
        /// through the shared handlers.
        /// </summary>
        [Browsable(false)]
        public CheckSecondaryDevices SecondaryDevices
        {
            get { return mSecondaryDevices; }
        }

        [Browsable(false)]
        public CheckExaminationInfo ExaminationInfo
        {
            get { return mExaminationInfo; }
        }

        [Browsable(false)]
        public CheckResultsInfo ResultsInfo
        {
            get { return mResultsInfo; }
        }

        [Browsable(false)]
        public CheckCriterions Criterions
        {
            get { return mCriterions; }
        }

        /// <summary>
        /// Заполняет не заполненные поля экземпляра на основе информации, содержащейся в одноименных полях defaultData.
        /// </summary>
        public void FillEmptyFromDefault(XmlCheckData defaultData)
        {
            // Pairs each group with the matching group of defaultData; a null defaultData throws
            // NullReferenceException on the first call.
            mConditionInfo.FillEmptyFromDefault(defaultData.mConditionInfo);
            mCriterions.FillEmptyFromDefault(defaultData.mCriterions);
            mExaminationInfo.FillEmptyFromDefault(defaultData.mExaminationInfo);
            mResultsInfo.FillEmptyFromDefault(defaultData.mResultsInfo);
            mSecondaryDevices.FillEmptyFromDefault(defaultData.mSecondaryDevices);
            mCommonInfo.FillEmptyFromDefault(defaultData.mCommonInfo);
        }
    }
}
