/*
 * Describes a device taking part in a check: its ids, model and site, serial and inventory
 * numbers, commissioning and check dates, check interval, accuracy and variation limits, range
 * values and a HartUnits unit. Each getter reads through CallGetValue from InfoBase and falls back
 * to its private field only when that call reports no value. Each setter passes the value to
 * CallSetValue, stores it in the field and then calls CallValueChanged. Most visible properties
 * carry MergableProperty(true), so a property grid can show them when several objects are selected
 * together. FillEmptyFromDefault copies missing values from another CheckDeviceInfo through the
 * public setters, looking them up by literal names.
 */
using System;
using System.Reflection;
using ServiceApplication.Types;
using System.ComponentModel;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;

using System.Drawing.Design;
namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// ExpandableObjectConverter makes this object expandable in a property grid, with its
    /// browsable properties shown as children.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CheckDeviceInfo : InfoBase
    {
        /// <summary>
        /// DeviceId and CheckId have no paired name property, and FillEmptyFromDefault never
        /// touches them.
        /// </summary>
        private Guid mDeviceId;
        private Guid mCheckId;
        private Guid mModelId;
        private string mModelName;
        private Guid mSiteId;
        private string mSiteName;
        private string mSerialNumber;
        private string mInventoryNumber;
        /// <summary>
        /// Date fields are seeded from DateTime.Now at construction, so an object that is built and
        /// never filled carries its construction time as its dates.
        /// </summary>
        private DateTime mComissioningDate;
        private double mCheckIntervalYears;
        private double mAccuracyLimit;
        private double mVariationLimit;
        private double mURV;
        private double mLRV;
        private global::ServiceApplication.Types.HartUnits mUnits;
        private DateTime mCheckDate;
        private DateTime mNextCheckDate;

        /// <summary>
        /// These defaults apply only while CallGetValue reports no stored value for a property.
        /// </summary>
        public CheckDeviceInfo()
        {
            mDeviceId = Guid.Empty;
            mCheckId = Guid.Empty;
            mModelId = Guid.Empty;
            mModelName = string.Empty;
            mSiteId = Guid.Empty;
            mSiteName = string.Empty;
            mSerialNumber = string.Empty;
            mInventoryNumber = string.Empty;
            // DateTime.Now is read separately for each date, so the three values can differ by the
            // time that passes between the calls.
            mComissioningDate = DateTime.Now;
            mCheckIntervalYears = 1;
            mAccuracyLimit = 0.1;
            mVariationLimit = 0.1;
            // Range defaults are 0 for the lower value and 160 for the upper one; nothing in this
            // class keeps LRV below URV.
            mURV = 160;
            mLRV = 0;
            // HartUnits.None stays the unit until a value is set or copied from a default.
            mUnits = HartUnits.None;
            mCheckDate = DateTime.Now;
            // Set one year after construction, matching the default interval of 1; AddYears turns
            // 29 February into 28 February when the target year is not a leap year. Later changes
            // to CheckIntervalYears or CheckDate do not recompute this field.
            mNextCheckDate = DateTime.Now.AddYears(1);
        }

        [Browsable(false)]
        public Guid DeviceId
        {
            // A true result from CallGetValue, under the key GetName builds from this accessor,
            // wins over mDeviceId; the field is only the fallback.
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mDeviceId;
            }
            set
            {
                // The value goes to CallSetValue first, then into the field, and CallValueChanged
                // runs only after both steps.
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mDeviceId = value;
                CallValueChanged();
            }
        }

        [Browsable(false)]
        public Guid CheckId
        {
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mCheckId;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckId = value;
                CallValueChanged();
            }
        }


        /// <summary>
        /// Hidden id paired with ModelName; the two are replaced together when either one is
        /// missing.
        /// </summary>
        [Browsable(false)]
        public Guid ModelId
        {
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mModelId;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mModelId = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// MergableProperty(true) lets a property grid show and edit this value across several
        /// selected objects. The vocabulary attribute names the ModelId and ModelName pair.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "ModelName")]
        [Editor(typeof(VocabularyTypeEditor), typeof(UITypeEditor))]
        [VocabularyOptions(Vocabulary.Models, "ModelId", "ModelName")]
        [MergableProperty(true)]
        public string ModelName
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mModelName;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mModelName = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Hidden id paired with SiteName and handled as one unit with it, like ModelId.
        /// </summary>
        [Browsable(false)]
        public Guid SiteId
        {
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mSiteId;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mSiteId = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "SiteName")]
        [Editor(typeof(VocabularyTypeEditor), typeof(UITypeEditor))]
        [VocabularyOptions(Vocabulary.Sites, "SiteId", "SiteName")]
        [MergableProperty(true)]
        public string SiteName
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mSiteName;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mSiteName = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Unlike ModelName, a stored empty serial number counts as set, so FillEmptyFromDefault
        /// keeps it.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "SerialNumber")]
        [MergableProperty(true)]
        public string SerialNumber
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mSerialNumber;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mSerialNumber = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "InventoryNumber")]
        [MergableProperty(true)]
        public string InventoryNumber
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mInventoryNumber;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mInventoryNumber = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Defaults to the construction time; FillEmptyFromDefault replaces it only when no value
        /// is stored.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "ComissioningDate")]
        [MergableProperty(true)]
        public DateTime ComissioningDate
        {
            get {
                DateTime dtValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dtValue))
                    return dtValue;
                else
                    return mComissioningDate;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mComissioningDate = value;
                CallValueChanged();
            }
        }



        /// <summary>
        /// A double, so fractional intervals such as 0.5 years are accepted; nothing here limits
        /// the range or ties it to NextCheckDate.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "CheckIntervalYears")]
        [MergableProperty(true)]
        public double CheckIntervalYears
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mCheckIntervalYears;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckIntervalYears = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Default 0.1. The setter has no range check, so zero or negative values are stored as
        /// given.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "AccuracyLimit")]
        [MergableProperty(true)]
        public double AccuracyLimit
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mAccuracyLimit;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mAccuracyLimit = value;
                CallValueChanged();
            }
        }


        [LocalDisplayName(typeof(Resources), "VariationLimit")]
        [MergableProperty(true)]
        public double VariationLimit
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mVariationLimit;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mVariationLimit = value;
                CallValueChanged();
            }
        }


        /// <summary>
        /// The setters of URV and LRV accept any double, including an LRV above URV.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "URV")]
        [MergableProperty(true)]
        public double URV
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mURV;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mURV = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "LRV")]
        [MergableProperty(true)]
        public double LRV
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mLRV;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mLRV = value;
                CallValueChanged();
            }
        }


        /// <summary>
        /// HartUnitsTypeEditor supplies the property grid editor for this value.
        /// </summary>
        [Editor(typeof(HartUnitsTypeEditor), typeof(UITypeEditor))]
        [LocalDisplayName(typeof(Resources), "Units")]
        [MergableProperty(true)]
        public HartUnits Units
        {
            get {
                object oValue;
                // Units is fetched as object and cast, so the stored object must unbox to
                // HartUnits, or the cast throws InvalidCastException.
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out oValue))
                    return (HartUnits)oValue;
                else
                    return mUnits;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mUnits = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "CheckDate")]
        [MergableProperty(true)]
        public DateTime CheckDate
        {
            get {
                DateTime dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mCheckDate;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckDate = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Stored separately from CheckDate and CheckIntervalYears; setting either of them does not
        /// change this value.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "NextCheckDate")]
        [MergableProperty(true)]
        public DateTime NextCheckDate
        {
            get {
                DateTime dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mNextCheckDate;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mNextCheckDate = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// The empty text keeps the collapsed row of this expandable object blank in the property
        /// grid.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Runs only when defaultData is a CheckDeviceInfo; any other type or null leaves this
        /// object unchanged. DeviceId and CheckId are never copied.
        /// </summary>
        public override void FillEmptyFromDefault(InfoBase defaultData)
        {
            if (defaultData is CheckDeviceInfo)
            {
                CheckDeviceInfo defDevice = defaultData as CheckDeviceInfo;
                double dValue;
                Guid gValue;
                string sValue;
                // Pair rule: if ModelId is missing or Guid.Empty, or ModelName is missing, null or
                // empty, both come from the default. So a stored ModelName with no id is also
                // overwritten with the default's name.
                if (!CallGetValue("ModelId", out gValue) || gValue == Guid.Empty || !CallGetValue("ModelName", out sValue) || string.IsNullOrEmpty(sValue))
                {
                    ModelId = defDevice.ModelId;
                    ModelName = defDevice.ModelName;
                }
                // The site pair follows the same rule as the model pair.
                if (!CallGetValue("SiteId", out gValue) || gValue == Guid.Empty || !CallGetValue("SiteName", out sValue) || string.IsNullOrEmpty(sValue))
                {
                    SiteId = defDevice.SiteId;
                    SiteName = defDevice.SiteName;
                }
                // A plain presence test: a stored empty string counts as set and is not replaced.
                if (!CallGetValue("SerialNumber", out sValue))
                    SerialNumber = defDevice.SerialNumber;
                if (!CallGetValue("InventoryNumber", out sValue))
                    InventoryNumber = defDevice.InventoryNumber;

                DateTime dtValue;
                // Presence only: a stored DateTime.MinValue still counts as set.
                if (!CallGetValue("ComissioningDate", out dtValue))
                    ComissioningDate = defDevice.ComissioningDate;

                // A stored 0 counts as set, so the interval, the limits and the range values are
                // replaced only when absent.
                if (!CallGetValue("CheckIntervalYears", out dValue))
                    CheckIntervalYears = defDevice.CheckIntervalYears;
                if (!CallGetValue("AccuracyLimit", out dValue))
                    AccuracyLimit = defDevice.AccuracyLimit;
                if (!CallGetValue("VariationLimit", out dValue))
                    VariationLimit = defDevice.VariationLimit;
                if (!CallGetValue("URV", out dValue))
                    URV = defDevice.URV;
                if (!CallGetValue("LRV", out dValue))
                    LRV = defDevice.LRV;
                object oValue;
                // Units uses an object out value, matching its getter.
                if (!CallGetValue("Units", out oValue))
                    Units = defDevice.Units;
                // CheckDate and NextCheckDate are filled independently; copying one does not
                // adjust the other.
                if (!CallGetValue("CheckDate", out dtValue))
                    CheckDate = defDevice.CheckDate;
                if (!CallGetValue("NextCheckDate", out dtValue))
                    NextCheckDate = defDevice.NextCheckDate;
            }
        }
    }
}
