namespace ServiceApplication.Devices.Pump.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Devices.Pump.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap icon_pump {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_pump", resourceCulture))); }
        }
        
        internal static string SerialNumber {
            get { return ResourceManager.GetString("SerialNumber", resourceCulture); }
        }
        
        internal static string FirstSubrangeOnly {
            get { return ResourceManager.GetString("FirstSubrangeOnly", resourceCulture); }
        }
        
        internal static string Pstandard {
            get { return ResourceManager.GetString("Pstandard", resourceCulture); }
        }
        
        internal static string CategoryVariables {
            get { return ResourceManager.GetString("CategoryVariables", resourceCulture); }
        }
    }
}
