namespace ServiceApplication.Devices.switch1583.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Devices.switch1583.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap icon_1583_120_01 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_1583_120_01", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap icon_setup {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_setup", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap diagram2 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("diagram2", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap spdmcon_select_yes {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("spdmcon_select_yes", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap spdmcon_select_no {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("spdmcon_select_no", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap spdmcon_select_warn {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("spdmcon_select_warn", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap spdmcon_select_error {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("spdmcon_select_error", resourceCulture))); }
        }
        
        internal static string DeviceOutputModeCurrent {
            get { return ResourceManager.GetString("DeviceOutputModeCurrent", resourceCulture); }
        }
        
        internal static string DeviceOutputModeVoltage {
            get { return ResourceManager.GetString("DeviceOutputModeVoltage", resourceCulture); }
        }
        
        internal static string DeviceOutputModeManometer {
            get { return ResourceManager.GetString("DeviceOutputModeManometer", resourceCulture); }
        }
        
        internal static string PressureModeGageVacuum {
            get { return ResourceManager.GetString("PressureModeGageVacuum", resourceCulture); }
        }
        
        internal static string PressureModeAbsolute {
            get { return ResourceManager.GetString("PressureModeAbsolute", resourceCulture); }
        }
        
        internal static string BoardExternal {
            get { return ResourceManager.GetString("BoardExternal", resourceCulture); }
        }
        
        internal static string BoardInternal {
            get { return ResourceManager.GetString("BoardInternal", resourceCulture); }
        }
    }
}
