//------------------------------------------------------------------------------
// Ресурсы реле давления: строки свойств и значок модуля.
//------------------------------------------------------------------------------

namespace ServiceApplication.Devices.PressureRelay.Properties {
    using System;
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.PressureRelay.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   "Переменные".
        /// </summary>
        internal static string CategoryVariables {
            get {
                return ResourceManager.GetString("CategoryVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Канал контакта 1".
        /// </summary>
        internal static string ContactChannel1 {
            get {
                return ResourceManager.GetString("ContactChannel1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Канал контакта 2".
        /// </summary>
        internal static string ContactChannel2 {
            get {
                return ResourceManager.GetString("ContactChannel2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Формат описания".
        /// </summary>
        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Давление".
        /// </summary>
        internal static string Pmeas {
            get {
                return ResourceManager.GetString("Pmeas", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap icon_default {
            get {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
