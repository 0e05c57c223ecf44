namespace ServiceApplication.Devices.m530.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m530.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AccuracyPressure {
            get {
                return ResourceManager.GetString("AccuracyPressure", resourceCulture);
            }
        }

        internal static string CatControllerSettings {
            get {
                return ResourceManager.GetString("CatControllerSettings", resourceCulture);
            }
        }

        internal static string CategorySerialPort {
            get {
                return ResourceManager.GetString("CategorySerialPort", resourceCulture);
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

        internal static string CommunicationPortSpeed {
            get {
                return ResourceManager.GetString("CommunicationPortSpeed", resourceCulture);
            }
        }

        internal static string DescAccuracyPressure {
            get {
                return ResourceManager.GetString("DescAccuracyPressure", resourceCulture);
            }
        }

        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }

        internal static string DescPressureType {
            get {
                return ResourceManager.GetString("DescPressureType", resourceCulture);
            }
        }

        internal static string DescReadyWaitSeconds {
            get {
                return ResourceManager.GetString("DescReadyWaitSeconds", resourceCulture);
            }
        }

        internal static string DescStabilityLimit {
            get {
                return ResourceManager.GetString("DescStabilityLimit", resourceCulture);
            }
        }

        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }

        internal static string DeviceSetupInfo {
            get {
                return ResourceManager.GetString("DeviceSetupInfo", resourceCulture);
            }
        }

        internal static string FirstSubrangeOnly {
            get {
                return ResourceManager.GetString("FirstSubrangeOnly", resourceCulture);
            }
        }

        internal static string PressureType {
            get {
                return ResourceManager.GetString("PressureType", resourceCulture);
            }
        }

        internal static string PressureTypeAbsolute {
            get {
                return ResourceManager.GetString("PressureTypeAbsolute", resourceCulture);
            }
        }

        internal static string PressureTypeGaugeAuto {
            get {
                return ResourceManager.GetString("PressureTypeGaugeAuto", resourceCulture);
            }
        }

        internal static string Pstandard {
            get {
                return ResourceManager.GetString("Pstandard", resourceCulture);
            }
        }

        internal static string ReadyWaitSeconds {
            get {
                return ResourceManager.GetString("ReadyWaitSeconds", resourceCulture);
            }
        }

        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }

        internal static string StabilityLimit {
            get {
                return ResourceManager.GetString("StabilityLimit", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap m530 {
            get {
                object obj = ResourceManager.GetObject("m530", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
