/*
 * Holds the identity and pressure ranges of one RPT: label, location, serial number, units, mode,
 * and gauge and absolute lower and upper range values. ToString builds a one-line summary whose
 * content depends on the mode, and it shows the absolute range only when the mode is Both.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.NorviNo.Classes {
    public class RPTInfo {
        /// <summary>
        /// The defaults are empty strings, IH location, no units, Absolute mode and zero ranges;
        /// GaugeLrv and AbsoluteUrv also stay zero, as numeric field defaults.
        /// </summary>
        public RPTInfo() {
            mLabel = string.Empty;
            mLocation = RPTLocator.IH;
            mSerialNumber = string.Empty;
            mPressureUnits = HartUnits.None;
            mGaugeUrv = 0;
            mAbsoluteLrv = 0;
            mMode = RPTMode.Absolute;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, but the arguments then overwrite every
        /// field, so a null label or serial number is stored as null.
        /// </summary>
        public RPTInfo(string label, RPTLocator location, string serialNumber, RPTMode mode, double gaugeUrv, double gaugeLrv, double absoluteUrv, double absoluteLrv, HartUnits units) : this() {
            mLabel = label;
            mLocation = location;
            mSerialNumber = serialNumber;
            mPressureUnits = units;
            mGaugeUrv = gaugeUrv;
            mGaugeLrv = gaugeLrv;
            mAbsoluteUrv = absoluteUrv;
            mAbsoluteLrv = absoluteLrv;
            mMode = mode;
        }
        string mLabel;
        public string Label {
            get { return mLabel; }
            set { mLabel = value; }
        }
        RPTLocator mLocation;
        public RPTLocator Location {
            get { return mLocation; }
            set { mLocation = value; }
        }
        string mSerialNumber;
        public string SerialNumber {
            get { return mSerialNumber; }
            set { mSerialNumber = value; }
        }
        HartUnits mPressureUnits;
        public HartUnits PressureUnits {
            get { return mPressureUnits; }
            set { mPressureUnits = value; }
        }
        double mGaugeUrv;
        public double GaugeUrv {
            get { return mGaugeUrv; }
            set { mGaugeUrv = value; }
        }
        double mGaugeLrv;
        public double GaugeLrv {
            get { return mGaugeLrv; }
            set { mGaugeLrv = value; }
        }
        double mAbsoluteUrv;
        public double AbsoluteUrv {
            get { return mAbsoluteUrv; }
            set { mAbsoluteUrv = value; }
        }
        double mAbsoluteLrv;
        public double AbsoluteLrv {
            get { return mAbsoluteLrv; }
            set { mAbsoluteLrv = value; }
        }
        RPTMode mMode;
        public RPTMode Mode {
            get { return mMode; }
            set { mMode = value; }
        }
        
        public override string ToString() {
            // Both mode prints both ranges. For example, label P1, serial 123, gauge 0...100 and
            // absolute 0...200 give "P1 #123 G:0...100, A:0...200", followed by the units, mode
            // and location.
            if (mMode == RPTMode.Both) {
                return string.Format("{0} #{1} G:{2}...{3}, A:{4}...{5} {6}, {7}, {8}",
                    mLabel,
                    mSerialNumber,
                    mGaugeLrv, mGaugeUrv,
                    mAbsoluteLrv, mAbsoluteUrv,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureUnits),
                    mMode,
                    mLocation
                );
            } else {
                // Any other mode prints only the gauge range under the G: prefix, even when the
                // mode is Absolute, so the absolute range never appears here.
                return string.Format("{0} #{1} G:{2}...{3} {4}, {5}, {6}",
                    mLabel,
                    mSerialNumber,
                    mGaugeLrv, mGaugeUrv,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mPressureUnits),
                    mMode,
                    mLocation
                );
            }                           
        }
    }
  
}
