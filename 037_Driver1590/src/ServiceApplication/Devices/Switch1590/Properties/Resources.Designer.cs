namespace ServiceApplication.Devices.Switch1590.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Devices.Switch1590.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap icon_1590_211_0x {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_1590_211_0x", resourceCulture))); }
        }
        
        internal static string VoltageMode24 {
            get { return ResourceManager.GetString("VoltageMode24", resourceCulture); }
        }
        
        internal static string VoltageMode36 {
            get { return ResourceManager.GetString("VoltageMode36", resourceCulture); }
        }
        
        internal static string CurrentMode420 {
            get { return ResourceManager.GetString("CurrentMode420", resourceCulture); }
        }
        
        internal static string CurrentMode05 {
            get { return ResourceManager.GetString("CurrentMode05", resourceCulture); }
        }
        
        internal static string DeviceModeTransducer {
            get { return ResourceManager.GetString("DeviceModeTransducer", resourceCulture); }
        }
        
        internal static string DeviceModeECM {
            get { return ResourceManager.GetString("DeviceModeECM", resourceCulture); }
        }
    }
}
