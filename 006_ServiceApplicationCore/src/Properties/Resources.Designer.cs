namespace ServiceApplication.Core.Properties {
    using System;

    /// <summary>
    /// Строго типизированный класс ресурсов Core.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Icon icon_64 {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("icon_64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap icon_home {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("icon_home", resourceCulture); }
        }

        internal static System.Drawing.Bitmap header {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("header", resourceCulture); }
        }

        internal static System.Drawing.Bitmap arrow_right2 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("arrow_right2", resourceCulture); }
        }

        internal static string CommonCategory {
            get { return ResourceManager.GetString("CommonCategory", resourceCulture); }
        }

        internal static string InstanceName {
            get { return ResourceManager.GetString("InstanceName", resourceCulture); }
        }

        internal static string DescInstanceName {
            get { return ResourceManager.GetString("DescInstanceName", resourceCulture); }
        }
    }
}
