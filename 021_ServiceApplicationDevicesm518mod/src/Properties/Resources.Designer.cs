namespace ServiceApplication.Devices.m518module.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m518module.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }

        internal static string AngleController {
            get {
                return ResourceManager.GetString("AngleController", resourceCulture);
            }
        }

        internal static string AngleMeasurer {
            get {
                return ResourceManager.GetString("AngleMeasurer", resourceCulture);
            }
        }

        internal static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }

        internal static string CalibrationDate {
            get {
                return ResourceManager.GetString("CalibrationDate", resourceCulture);
            }
        }

        internal static string CalibrationMode {
            get {
                return ResourceManager.GetString("CalibrationMode", resourceCulture);
            }
        }

        internal static string CategoryExternalDevices {
            get {
                return ResourceManager.GetString("CategoryExternalDevices", resourceCulture);
            }
        }

        internal static string CategoryVariables {
            get {
                return ResourceManager.GetString("CategoryVariables", resourceCulture);
            }
        }

        internal static string CommunicationPortName {
            get {
                return ResourceManager.GetString("CommunicationPortName", resourceCulture);
            }
        }

        internal static string Damping {
            get {
                return ResourceManager.GetString("Damping", resourceCulture);
            }
        }

        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }

        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }

        internal static string DeviceRowset {
            get {
                return ResourceManager.GetString("DeviceRowset", resourceCulture);
            }
        }

        internal static string DeviceSetupInfo {
            get {
                return ResourceManager.GetString("DeviceSetupInfo", resourceCulture);
            }
        }

        internal static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }

        internal static string DeviceTypeNone {
            get {
                return ResourceManager.GetString("DeviceTypeNone", resourceCulture);
            }
        }

        internal static string DeviceTypeTensometric {
            get {
                return ResourceManager.GetString("DeviceTypeTensometric", resourceCulture);
            }
        }

        internal static string DeviceTypeTensometricWithAccelerometer {
            get {
                return ResourceManager.GetString("DeviceTypeTensometricWithAccelerometer", resourceCulture);
            }
        }

        internal static string DeviceTypeCapacitive {
            get {
                return ResourceManager.GetString("DeviceTypeCapacitive", resourceCulture);
            }
        }

        internal static string DeviceTypeCapacitiveWithBasicCoefficients {
            get {
                return ResourceManager.GetString("DeviceTypeCapacitiveWithBasicCoefficients", resourceCulture);
            }
        }

        internal static string DeviceTypeTensometricWithAccelerometerLinear {
            get {
                return ResourceManager.GetString("DeviceTypeTensometricWithAccelerometerLinear", resourceCulture);
            }
        }

        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string GainT {
            get {
                return ResourceManager.GetString("GainT", resourceCulture);
            }
        }

        internal static string GainsP {
            get {
                return ResourceManager.GetString("GainsP", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module64 {
            get {
                object obj = ResourceManager.GetObject("Module64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ModuleLRV {
            get {
                return ResourceManager.GetString("ModuleLRV", resourceCulture);
            }
        }

        internal static string ModuleMaxPressure {
            get {
                return ResourceManager.GetString("ModuleMaxPressure", resourceCulture);
            }
        }

        internal static string ModuleName {
            get {
                return ResourceManager.GetString("ModuleName", resourceCulture);
            }
        }

        internal static string ModuleTest_xslt {
            get {
                return ResourceManager.GetString("ModuleTest_xslt", resourceCulture);
            }
        }

        internal static string ModuleType {
            get {
                return ResourceManager.GetString("ModuleType", resourceCulture);
            }
        }

        internal static string ModuleTypeAbsolute {
            get {
                return ResourceManager.GetString("ModuleTypeAbsolute", resourceCulture);
            }
        }

        internal static string ModuleTypeGauge {
            get {
                return ResourceManager.GetString("ModuleTypeGauge", resourceCulture);
            }
        }

        internal static string ModuleTypeGaugeVacuum {
            get {
                return ResourceManager.GetString("ModuleTypeGaugeVacuum", resourceCulture);
            }
        }

        internal static string ModuleTypeVacuum {
            get {
                return ResourceManager.GetString("ModuleTypeVacuum", resourceCulture);
            }
        }

        internal static string ModuleURV {
            get {
                return ResourceManager.GetString("ModuleURV", resourceCulture);
            }
        }

        internal static string OverloadDate {
            get {
                return ResourceManager.GetString("OverloadDate", resourceCulture);
            }
        }

        internal static string OverloadsCount {
            get {
                return ResourceManager.GetString("OverloadsCount", resourceCulture);
            }
        }

        internal static string Pangle {
            get {
                return ResourceManager.GetString("Pangle", resourceCulture);
            }
        }

        internal static string Pmeas {
            get {
                return ResourceManager.GetString("Pmeas", resourceCulture);
            }
        }

        internal static string PossiblePgains {
            get {
                return ResourceManager.GetString("PossiblePgains", resourceCulture);
            }
        }

        internal static string PressureController {
            get {
                return ResourceManager.GetString("PressureController", resourceCulture);
            }
        }

        internal static string PressureMeasurer {
            get {
                return ResourceManager.GetString("PressureMeasurer", resourceCulture);
            }
        }

        internal static string RangeTypeAbsolute {
            get {
                return ResourceManager.GetString("RangeTypeAbsolute", resourceCulture);
            }
        }

        internal static string RangeTypeGauge {
            get {
                return ResourceManager.GetString("RangeTypeGauge", resourceCulture);
            }
        }

        internal static string RangeTypeGaugeVacuum {
            get {
                return ResourceManager.GetString("RangeTypeGaugeVacuum", resourceCulture);
            }
        }

        internal static string RangeTypeVacuum {
            get {
                return ResourceManager.GetString("RangeTypeVacuum", resourceCulture);
            }
        }

        internal static string RangesCount {
            get {
                return ResourceManager.GetString("RangesCount", resourceCulture);
            }
        }

        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }

        internal static string TargetVarName {
            get {
                return ResourceManager.GetString("TargetVarName", resourceCulture);
            }
        }

        internal static string TemperatureController {
            get {
                return ResourceManager.GetString("TemperatureController", resourceCulture);
            }
        }

        internal static string TemperatureMeasurer {
            get {
                return ResourceManager.GetString("TemperatureMeasurer", resourceCulture);
            }
        }

        internal static string data_style {
            get {
                return ResourceManager.GetString("data_style", resourceCulture);
            }
        }

        internal static string DeviceTypeNotDeformational {
            get {
                return ResourceManager.GetString("DeviceTypeNotDeformational", resourceCulture);
            }
        }
    }
}
