/*
 * Holds the conditions of a check: temperature, pressure, humidity, medium and site, plus the
 * selected and allowed check methods. It is shown as an expandable object in a property grid.
 * Every getter first asks the InfoBase lookup CallGetValue for a value under the key GetName
 * builds from the accessor, and falls back to its private field only when that call reports none.
 * Every setter passes the value to CallSetValue, stores it in the field, then calls
 * CallValueChanged. FillEmptyFromDefault uses the same lookups, by literal property names, to find
 * properties that still lack a value. It copies those from another CheckConditionsInfo through the
 * public setters.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;

using System.Drawing.Design;
namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as a node whose browsable
    /// properties can be expanded as children.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CheckConditionsInfo : InfoBase
    {
        /// <summary>
        /// Backing fields hold the constructor default or the last value set, and the getters
        /// return them only when CallGetValue finds nothing under the property's key.
        /// </summary>
        private double mTemperature;
        private double mTemperatureNormal;
        private double mAtmosphericPressure;
        private double mHumidity;
        private Guid mMediumId;
        private string mMedium;
        private Guid mCheckSiteId;
        private string mCheckSite;
        private CheckMethod mCheckMethod;
        private CheckMethod mAllowedCheckMethods;
        private bool mUseGammaK;

        /// <summary>
        /// These defaults are visible only while CallGetValue reports no stored value for a
        /// property; any stored value hides them.
        /// </summary>
        public CheckConditionsInfo()
        {
            mTemperature = 20;
            mTemperatureNormal = 20;
            mAtmosphericPressure = 760;
            mHumidity = 50;
            mMediumId = Guid.Empty;
            mMedium = string.Empty;
            mCheckSiteId = Guid.Empty;
            mCheckSite = string.Empty;
            // The three values are combined with bitwise OR, so the current and the allowed method
            // sets start out identical.
            mCheckMethod = CheckMethod.ByChecking | CheckMethod.ByStandart | CheckMethod.ByErrorDifference;
            mAllowedCheckMethods = CheckMethod.ByChecking | CheckMethod.ByStandart | CheckMethod.ByErrorDifference;
            mUseGammaK = true;
        }

        [LocalDisplayName(typeof(Resources), "Temperature")]
        public double Temperature
        {
            // A true result from CallGetValue wins over mTemperature; the field is only the
            // fallback. The key comes from GetName applied to this accessor's MethodInfo, so it
            // follows the property it sits in.
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mTemperature;
            }
            set
            {
                // The value goes to CallSetValue first, then into the field. CallValueChanged runs
                // last, after both steps.
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mTemperature = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Browsable(false) hides this property from the property grid; FillEmptyFromDefault still
        /// reads and fills it.
        /// </summary>
        [Browsable(false)]
        public double TemperatureNormal
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mTemperatureNormal;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mTemperatureNormal = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "AtmosphericPressure")]
        public double AtmosphericPressure
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mAtmosphericPressure;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mAtmosphericPressure = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "Humidity")]
        public double Humidity
        {
            get {
                double dValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out dValue))
                    return dValue;
                else
                    return mHumidity;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mHumidity = value;
                CallValueChanged();
            }
        }


        /// <summary>
        /// Hidden id paired with Medium; FillEmptyFromDefault replaces the two together.
        /// </summary>
        [Browsable(false)]
        public Guid MediumId
        {
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mMediumId;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mMediumId = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// The vocabulary attribute names MediumId and Medium, the same pair that
        /// FillEmptyFromDefault treats as one unit.
        /// </summary>
        [LocalDisplayName(typeof(Resources), "Medium")]
        [Editor(typeof(VocabularyTypeEditor), typeof(UITypeEditor))]
        [VocabularyOptions(Vocabulary.Medium, "MediumId", "Medium")]
        public string Medium
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mMedium;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mMedium = value;
                CallValueChanged();
            }
        }

        [Browsable(false)]
        public Guid CheckSiteId
        {
            get {
                Guid gValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out gValue))
                    return gValue;
                else
                    return mCheckSiteId;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckSiteId = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "CheckSite")]
        [Editor(typeof(VocabularyTypeEditor), typeof(UITypeEditor))]
        [VocabularyOptions(Vocabulary.Sites, "CheckSiteId", "CheckSite")]
        public string CheckSite
        {
            get {
                string sValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out sValue))
                    return sValue;
                else
                    return mCheckSite;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckSite = value;
                CallValueChanged();
            }
        }

        [LocalDisplayName(typeof(Resources), "CheckMethod")]
        public CheckMethod CheckMethod
        {
            get {
                object oValue;
                // The value is fetched as object and cast back, so the stored object must unbox to
                // CheckMethod, or the cast throws InvalidCastException.
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out oValue))
                    return (CheckMethod)oValue;
                else
                    return mCheckMethod;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mCheckMethod = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Hidden from the grid; nothing in this class keeps CheckMethod within these allowed
        /// values.
        /// </summary>
        [Browsable(false)]
        public CheckMethod AllowedCheckMethods
        {
            get {
                object oValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out oValue))
                    return (CheckMethod)oValue;
                else
                    return mAllowedCheckMethods;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mAllowedCheckMethods = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// Hidden flag, true by default, with no logic attached to it in this class.
        /// </summary>
        [Browsable(false)]
        public bool UseGammaK
        {
            get {
                bool bValue;
                if (CallGetValue(GetName(MethodInfo.GetCurrentMethod()), out bValue))
                    return bValue;
                else
                    return mUseGammaK;
            }
            set
            {
                CallSetValue(GetName(MethodInfo.GetCurrentMethod()), value);
                mUseGammaK = value;
                CallValueChanged();
            }
        }

        /// <summary>
        /// The converter takes its text from ToString, so returning an empty string leaves the
        /// collapsed row of this object blank in the property grid.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Copies defaults only when defaultData is a CheckConditionsInfo; for any other type or
        /// null it does nothing. Each copy goes through the public setter, so it also reaches
        /// CallSetValue and CallValueChanged.
        /// </summary>
        public override void FillEmptyFromDefault(InfoBase defaultData)
        {
            if (defaultData is CheckConditionsInfo)
            {
                CheckConditionsInfo defData = defaultData as CheckConditionsInfo;
                
                double dValue;
                // A property counts as empty only when CallGetValue reports no value for its
                // literal name, so a stored 0 still counts as set. These literals have to equal
                // the keys GetName produces for the accessors, or the check looks at a different
                // key.
                if (!CallGetValue("Temperature", out dValue))
                    Temperature = defData.Temperature;
                if (!CallGetValue("TemperatureNormal", out dValue))
                    TemperatureNormal = defData.TemperatureNormal;
                if (!CallGetValue("AtmosphericPressure", out dValue))
                    AtmosphericPressure = defData.AtmosphericPressure;
                if (!CallGetValue("Humidity", out dValue))
                    Humidity = defData.Humidity;

                Guid gValue;
                string sValue;
                // Id and name form one unit: if the id is missing or Guid.Empty, or the name is
                // missing, null or empty, both are overwritten. For example, a stored non-empty
                // MediumId with an empty Medium still gets the default's MediumId.
                if (!CallGetValue("MediumId", out gValue) || gValue == Guid.Empty || !CallGetValue("Medium", out sValue) || string.IsNullOrEmpty(sValue))
                {
                    MediumId = defData.MediumId;
                    Medium = defData.Medium;
                }
                
                if (!CallGetValue("CheckSiteId", out gValue) || gValue == Guid.Empty || !CallGetValue("CheckSite", out sValue) || string.IsNullOrEmpty(sValue))
                {
                    CheckSite = defData.CheckSite;
                    CheckSiteId = defData.CheckSiteId;
                }

                object oValue;
                // Only presence matters here: any stored value is kept, whatever flags it holds.
                if (!CallGetValue("CheckMethod", out oValue))
                    CheckMethod = defData.CheckMethod;
                if (!CallGetValue("AllowedCheckMethods", out oValue))
                    AllowedCheckMethods = defData.AllowedCheckMethods;

                bool bValue;
                // The bool is copied only when absent, so a stored false is kept rather than
                // replaced by defData.UseGammaK.
                if (!CallGetValue("UseGammaK", out bValue))
                    UseGammaK = defData.UseGammaK;
            }
        }
    }
}
