namespace ServiceApplication.PneumaticOutputCheck.Properties {
    using System;

    /// <summary>
    /// Строго типизированный класс ресурсов поверки.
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
                    resourceMan = new global::System.Resources.ResourceManager("ServiceApplication.PneumaticOutputCheck.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Check64 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Check64", resourceCulture); }
        }

        internal static System.Drawing.Bitmap icon_passed {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("icon_passed", resourceCulture); }
        }

        internal static System.Drawing.Bitmap icon_cross {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("icon_cross", resourceCulture); }
        }
    }
}
