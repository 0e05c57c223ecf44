//------------------------------------------------------------------------------
// Ресурсы уровнемера: строки свойств, стрелки направления и значок.
//------------------------------------------------------------------------------

namespace ServiceApplication.Devices.Radar.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.Radar.Properties.Resources", typeof(Resources).Assembly);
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
        ///   "Формат описания".
        /// </summary>
        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Расстояние".
        /// </summary>
        internal static string Dmeas {
            get {
                return ResourceManager.GetString("Dmeas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Канал измерителя".
        /// </summary>
        internal static string ElectricChannel {
            get {
                return ResourceManager.GetString("ElectricChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   "Канал коммутатора измерителя электрического сигнала (0 - коммутатор не используется)".
        /// </summary>
        internal static string ElectricChannelDesc {
            get {
                return ResourceManager.GetString("ElectricChannelDesc", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap arrow_down {
            get {
                object obj = ResourceManager.GetObject("arrow_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrow_up {
            get {
                object obj = ResourceManager.GetObject("arrow_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap radar {
            get {
                object obj = ResourceManager.GetObject("radar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
