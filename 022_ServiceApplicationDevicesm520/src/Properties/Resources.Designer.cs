namespace ServiceApplication.Devices.m520.Properties {
    using System;
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m520.Properties.Resources", typeof(Resources).Assembly);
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
        internal static string DeviceId {
            get {
                return ResourceManager.GetString("DeviceId", resourceCulture);
            }
        }
        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }
        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }
        internal static string ModuleLocation {
            get {
                return ResourceManager.GetString("ModuleLocation", resourceCulture);
            }
        }
        internal static string ModuleLocationInternal {
            get {
                return ResourceManager.GetString("ModuleLocationInternal", resourceCulture);
            }
        }
        internal static string ModuleLocationExternal {
            get {
                return ResourceManager.GetString("ModuleLocationExternal", resourceCulture);
            }
        }
        internal static global::System.Drawing.Bitmap pkd {
            get {
                object obj = ResourceManager.GetObject("pkd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_default {
            get {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_eeprom {
            get {
                object obj = ResourceManager.GetObject("icon_eeprom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_hart {
            get {
                object obj = ResourceManager.GetObject("icon_hart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_module_cap {
            get {
                object obj = ResourceManager.GetObject("icon_module_cap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_module_tens {
            get {
                object obj = ResourceManager.GetObject("icon_module_tens", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_monitoring {
            get {
                object obj = ResourceManager.GetObject("icon_monitoring", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_remote {
            get {
                object obj = ResourceManager.GetObject("icon_remote", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap icon_setup {
            get {
                object obj = ResourceManager.GetObject("icon_setup", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap progress_point {
            get {
                object obj = ResourceManager.GetObject("progress_point", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap lcd_background {
            get {
                object obj = ResourceManager.GetObject("lcd_background", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
