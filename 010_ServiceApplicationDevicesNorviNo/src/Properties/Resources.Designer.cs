namespace ServiceApplication.Devices.NorviNo.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Devices.NorviNo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap LANNOLOR64 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LANNOLOR64", resourceCulture))); }
        }
        
        internal static string AccuracyPressure {
            get { return ResourceManager.GetString("AccuracyPressure", resourceCulture); }
        }
        
        internal static string CatControllerSettings {
            get { return ResourceManager.GetString("CatControllerSettings", resourceCulture); }
        }
        
        internal static string CatDriverControl {
            get { return ResourceManager.GetString("CatDriverControl", resourceCulture); }
        }
        
        internal static string CategorySerialPort {
            get { return ResourceManager.GetString("CategorySerialPort", resourceCulture); }
        }
        
        internal static string CategoryVariables {
            get { return ResourceManager.GetString("CategoryVariables", resourceCulture); }
        }
        
        internal static string CommunicationPortDataBits {
            get { return ResourceManager.GetString("CommunicationPortDataBits", resourceCulture); }
        }
        
        internal static string CommunicationPortName {
            get { return ResourceManager.GetString("CommunicationPortName", resourceCulture); }
        }
        
        internal static string CommunicationPortParity {
            get { return ResourceManager.GetString("CommunicationPortParity", resourceCulture); }
        }
        
        internal static string CommunicationPortSpeed {
            get { return ResourceManager.GetString("CommunicationPortSpeed", resourceCulture); }
        }
        
        internal static string CommunicationPortStopBits {
            get { return ResourceManager.GetString("CommunicationPortStopBits", resourceCulture); }
        }
        
        internal static string ConfirmChangeARange {
            get { return ResourceManager.GetString("ConfirmChangeARange", resourceCulture); }
        }
        
        internal static string ControlType {
            get { return ResourceManager.GetString("ControlType", resourceCulture); }
        }
        
        internal static string ControlTypeDynamic {
            get { return ResourceManager.GetString("ControlTypeDynamic", resourceCulture); }
        }
        
        internal static string ControlTypeStatic {
            get { return ResourceManager.GetString("ControlTypeStatic", resourceCulture); }
        }
        
        internal static string DescAccuracyPressure {
            get { return ResourceManager.GetString("DescAccuracyPressure", resourceCulture); }
        }
        
        internal static string DescConfirmChangeARange {
            get { return ResourceManager.GetString("DescConfirmChangeARange", resourceCulture); }
        }
        
        internal static string DescControlType {
            get { return ResourceManager.GetString("DescControlType", resourceCulture); }
        }
        
        internal static string DescDescriptionFormat {
            get { return ResourceManager.GetString("DescDescriptionFormat", resourceCulture); }
        }
        
        internal static string DescHoldLimit {
            get { return ResourceManager.GetString("DescHoldLimit", resourceCulture); }
        }
        
        internal static string DescPressureType {
            get { return ResourceManager.GetString("DescPressureType", resourceCulture); }
        }
        
        internal static string DescReadyWaitSeconds {
            get { return ResourceManager.GetString("DescReadyWaitSeconds", resourceCulture); }
        }
        
        internal static string DescStabilityLimit {
            get { return ResourceManager.GetString("DescStabilityLimit", resourceCulture); }
        }
        
        internal static string DescriptionFormat {
            get { return ResourceManager.GetString("DescriptionFormat", resourceCulture); }
        }
        
        internal static string DeviceSetupInfo {
            get { return ResourceManager.GetString("DeviceSetupInfo", resourceCulture); }
        }
        
        internal static string DriverActiveOnZero {
            get { return ResourceManager.GetString("DriverActiveOnZero", resourceCulture); }
        }
        
        internal static string DriverChannel {
            get { return ResourceManager.GetString("DriverChannel", resourceCulture); }
        }
        
        internal static string DriverControlActive {
            get { return ResourceManager.GetString("DriverControlActive", resourceCulture); }
        }
        
        internal static string FirstSubrangeOnly {
            get { return ResourceManager.GetString("FirstSubrangeOnly", resourceCulture); }
        }
        
        internal static string HoldLimit {
            get { return ResourceManager.GetString("HoldLimit", resourceCulture); }
        }
        
        internal static string PressureType {
            get { return ResourceManager.GetString("PressureType", resourceCulture); }
        }
        
        internal static string PressureTypeAbsolute {
            get { return ResourceManager.GetString("PressureTypeAbsolute", resourceCulture); }
        }
        
        internal static string PressureTypeGaugeAuto {
            get { return ResourceManager.GetString("PressureTypeGaugeAuto", resourceCulture); }
        }
        
        internal static string Pstandard {
            get { return ResourceManager.GetString("Pstandard", resourceCulture); }
        }
        
        internal static string ReadyWaitSeconds {
            get { return ResourceManager.GetString("ReadyWaitSeconds", resourceCulture); }
        }
        
        internal static string SerialNumber {
            get { return ResourceManager.GetString("SerialNumber", resourceCulture); }
        }
        
        internal static string StabilityLimit {
            get { return ResourceManager.GetString("StabilityLimit", resourceCulture); }
        }
    }
}
