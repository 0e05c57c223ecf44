//------------------------------------------------------------------------------
// Ресурсы меры сопротивления: строки свойств и значок модуля.
//------------------------------------------------------------------------------

namespace ServiceApplication.Devices.StandardResistor.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.StandardResistor.Properties.Resources", typeof(Resources).Assembly);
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
        ///   "Погрешность".
        /// </summary>
        internal static string Accuracy {
            get {
                return ResourceManager.GetString("Accuracy", resourceCulture);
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
        ///   "Формат описания: {0} - заводской номер, {1} - погрешность".
        /// </summary>
        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Измеритель напряжения на мере сопротивления".
        /// </summary>
        internal static string DescElectricMeasurer {
            get {
                return ResourceManager.GetString("DescElectricMeasurer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Наименование меры сопротивления".
        /// </summary>
        internal static string DescName {
            get {
                return ResourceManager.GetString("DescName", resourceCulture);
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
        ///   "Вольтметр".
        /// </summary>
        internal static string ElectricMeasurer {
            get {
                return ResourceManager.GetString("ElectricMeasurer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Ток".
        /// </summary>
        internal static string Imeas {
            get {
                return ResourceManager.GetString("Imeas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Наименование".
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Сопротивление, Ом".
        /// </summary>
        internal static string Resistance {
            get {
                return ResourceManager.GetString("Resistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Заводской номер".
        /// </summary>
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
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
