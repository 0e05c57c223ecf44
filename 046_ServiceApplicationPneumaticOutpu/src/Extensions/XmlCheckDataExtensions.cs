/*
 * Extension methods on XmlCheckData that move values between its sections and other forms: a
 * vocabulary entry for a chosen item kind, an output range string read by XPath, running maxima of
 * error and variation taken from point tables, and a round trip of the device's common information
 * to and from a DataRow. The two DataRow methods use the same column names, so a row filled by
 * ImportInDeviceDataRow can be read back by ImportCommonInfoFromDeviceDataRow; deviceId is the one
 * column that only the reader uses. The maxima methods update ResultsInfo in place and build on
 * its current values.
 */
namespace ServiceApplication.PneumaticOutputCheck.Extensions
{
    using System;
    using System.Globalization;
    using System.Xml;
    using ServiceApplication.Check.Common;
    using ServiceApplication.Core.DB;
    using ServiceApplication.Types;

    public static class XmlCheckDataExtensions
    {
        /// <summary>
        /// Pairs the id and display value of the chosen item with the vocabulary it belongs to.
        /// Site and CheckSite both use the Site vocabulary, but Site reads from CommonInfo and
        /// CheckSite reads from ConditionInfo.
        /// </summary>
        public static ItemData GetItemData(this XmlCheckData xmlCheckData, ItemTypes itemType)
        {
            switch (itemType)
            {
                case ItemTypes.CheckSite:
                    return new ItemData(xmlCheckData.ConditionInfo.CheckSiteId, xmlCheckData.ConditionInfo.CheckSite, Database.VocabularyItemTypes.Site);
                case ItemTypes.Hermetical:
                    return new ItemData(xmlCheckData.ExaminationInfo.HermeticalId, xmlCheckData.ExaminationInfo.HermeticalValue, Database.VocabularyItemTypes.Hermetical);
                case ItemTypes.Medium:
                    return new ItemData(xmlCheckData.ConditionInfo.MediumId, xmlCheckData.ConditionInfo.Medium, Database.VocabularyItemTypes.Medium);
                case ItemTypes.Model:
                    return new ItemData(xmlCheckData.CommonInfo.ModelId, xmlCheckData.CommonInfo.ModelName, Database.VocabularyItemTypes.Model);
                case ItemTypes.Operability:
                    return new ItemData(xmlCheckData.ExaminationInfo.OperabilityId, xmlCheckData.ExaminationInfo.OperabilityValue, Database.VocabularyItemTypes.Operability);
                case ItemTypes.Revision:
                    return new ItemData(xmlCheckData.ExaminationInfo.RevisionId, xmlCheckData.ExaminationInfo.RevisionValue, Database.VocabularyItemTypes.Revision);
                case ItemTypes.Site:
                    return new ItemData(xmlCheckData.CommonInfo.SiteId, xmlCheckData.CommonInfo.SiteName, Database.VocabularyItemTypes.Site);
                case ItemTypes.Zero:
                    return new ItemData(xmlCheckData.ExaminationInfo.ZeroId, xmlCheckData.ExaminationInfo.ZeroValue, Database.VocabularyItemTypes.Zero);
                default:
                    // Reached only for a value outside the eight enum members, such as an integer
                    // cast to ItemTypes; the message says the value is not provided for.
                    throw new ArgumentException("Данное значение не предусмотрено");
            }
        }

        #region With DataRow

        /// <summary>
        /// Returns an empty string unless both lrv and urv parse under the electric output node;
        /// with 4 and 20 the result is "4...20". string.Format uses the current culture, so
        /// fractional bounds are written with that culture's decimal separator.
        /// </summary>
        public static string GetOutputSignalRange(this XmlCheckData xmlCheckData)
        {
            string outputSignalRange = string.Empty;
            double down, up;
            if (xmlCheckData.TryGetDouble(@"//data/specification/electricOutput/lrv", out down) && xmlCheckData.TryGetDouble(@"//data/specification/electricOutput/urv", out up))
            {
                outputSignalRange = string.Format("{0}...{1}", down, up);
            }

            return outputSignalRange;
        }

        /// <summary>
        /// Keeps the error with the largest magnitude and preserves its sign: starting from 0.3,
        /// points of -0.5 and 0.2 leave AccuracyMax at -0.5. A smaller or equal magnitude never
        /// replaces the current value, so results accumulate across calls on several nodes.
        /// </summary>
        public static void SetAccuracyMaxFrom(this XmlCheckData xmlCheckData, XmlNode xmlNode)
        {
            // The path is relative to xmlNode, so the caller chooses which table is scanned.
            foreach (XmlNode load in xmlNode.SelectNodes("pointsTable/load/points"))
            {
                if (load["error"] != null)
                {
                    // Parsed with the invariant culture, so the XML must use a dot as decimal
                    // separator. Text that cannot be parsed throws FormatException and stops the
                    // scan.
                    double error = Convert.ToDouble(load["error"].InnerText, CultureInfo.InvariantCulture);
                    if (Math.Abs(error) > Math.Abs(xmlCheckData.ResultsInfo.AccuracyMax))
                    {
                        xmlCheckData.ResultsInfo.AccuracyMax = error;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as SetAccuracyMaxFrom, applied to variation.
        /// </summary>
        public static void SetVariationMaxFrom(this XmlCheckData xmlCheckData, XmlNode xmlNode)
        {
            foreach (XmlNode load in xmlNode.SelectNodes("pointsTable/load/points"))
            {
                if (load["variation"] != null)
                {
                    // As with error, a tie keeps the value already held, because only a strictly
                    // greater magnitude replaces it.
                    double variation = Convert.ToDouble(load["variation"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    if (Math.Abs(variation) > Math.Abs(xmlCheckData.ResultsInfo.VariationMax))
                    {
                        xmlCheckData.ResultsInfo.VariationMax = variation;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the device fields into a row under matching column names. deviceId is not
        /// written, so the row keeps its existing key, and Units is stored as its integer value.
        /// </summary>
        public static void ImportInDeviceDataRow(this XmlCheckData xmlCheckData, System.Data.DataRow deviceDataRow)
        {
            deviceDataRow["modelId"]          = xmlCheckData.CommonInfo.ModelId;
            deviceDataRow["serialNumber"]     = xmlCheckData.CommonInfo.SerialNumber;
            deviceDataRow["inventoryNumber"]  = xmlCheckData.CommonInfo.InventoryNumber;
            deviceDataRow["comissioningDate"] = xmlCheckData.CommonInfo.ComissioningDate;
            deviceDataRow["checkInterval"]    = xmlCheckData.CommonInfo.CheckIntervalYears;
            deviceDataRow["accuracy"]         = xmlCheckData.CommonInfo.AccuracyLimit;
            deviceDataRow["variationLimit"]   = xmlCheckData.CommonInfo.VariationLimit;
            deviceDataRow["workSiteId"]       = xmlCheckData.CommonInfo.SiteId;
            deviceDataRow["urv"]              = xmlCheckData.CommonInfo.URV;
            deviceDataRow["lrv"]              = xmlCheckData.CommonInfo.LRV;
            deviceDataRow["units"]            = (int)xmlCheckData.CommonInfo.Units;
        }

        public static void ImportCommonInfoFromDeviceDataRow(this XmlCheckData xmlCheckData, System.Data.DataRow deviceDataRow)
        {
            // Each cast unboxes the column value directly, so a DBNull or a column of another type
            // throws InvalidCastException.
            xmlCheckData.CommonInfo.DeviceId            = (Guid)deviceDataRow["deviceId"];
            xmlCheckData.CommonInfo.ModelId             = (Guid)deviceDataRow["modelId"];
            xmlCheckData.CommonInfo.SerialNumber        = deviceDataRow["serialNumber"].ToString();
            xmlCheckData.CommonInfo.InventoryNumber     = deviceDataRow["inventoryNumber"].ToString();
            xmlCheckData.CommonInfo.ComissioningDate    = (DateTime)deviceDataRow["comissioningDate"];
            xmlCheckData.CommonInfo.CheckIntervalYears  = (double)deviceDataRow["checkInterval"];
            xmlCheckData.CommonInfo.AccuracyLimit       = (double)deviceDataRow["accuracy"];
            // The accuracy and variation limits go to both CommonInfo and Criterions, so the check
            // criteria take the values of the device record.
            xmlCheckData.Criterions.AccuracyLimit       = (double)deviceDataRow["accuracy"];
            xmlCheckData.CommonInfo.VariationLimit      = (double)deviceDataRow["variationLimit"];
            xmlCheckData.Criterions.VariationLimit      = (double)deviceDataRow["variationLimit"];
            xmlCheckData.CommonInfo.SiteId              = (Guid)deviceDataRow["workSiteId"];
            xmlCheckData.CommonInfo.URV                 = (double)deviceDataRow["urv"];
            xmlCheckData.CommonInfo.LRV                 = (double)deviceDataRow["lrv"];
            // The unbox to int has to come before the enum cast, so the column must hold an Int32,
            // which matches what ImportInDeviceDataRow writes.
            xmlCheckData.CommonInfo.Units               = (HartUnits)((int)deviceDataRow["units"]);
        }

        #endregion

        public enum ItemTypes
        {
            Site,
            Model,
            CheckSite,
            Medium,
            Hermetical,
            Operability,
            Revision,
            Zero
        }
    }
}
