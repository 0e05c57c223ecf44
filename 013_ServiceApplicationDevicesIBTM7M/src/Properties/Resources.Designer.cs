namespace ServiceApplication.Devices.IBTM_7M.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Devices.IBTM_7M.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap ivtm_7m {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ivtm_7m", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap icon_monitoring {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_monitoring", resourceCulture))); }
        }
        
        internal static string CommunicationPortName {
            get { return ResourceManager.GetString("CommunicationPortName", resourceCulture); }
        }
        
        internal static string CategorySerialPort {
            get { return ResourceManager.GetString("CategorySerialPort", resourceCulture); }
        }
        
        internal static string CategoryVariables {
            get { return ResourceManager.GetString("CategoryVariables", resourceCulture); }
        }
    }
}
