namespace ServiceApplication.Devices.Agilent34401A.Properties {
    using System;
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.Agilent34401A.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccuracyCurrent {
            get {
                return ResourceManager.GetString("AccuracyCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Класс точности(± % показаний В ± % диапазона В)/2.
        /// </summary>
        internal static string AccuracyVoltage {
            get {
                return ResourceManager.GetString("AccuracyVoltage", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap agilent {
            get {
                object obj = ResourceManager.GetObject("agilent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последовательный порт.
        /// </summary>
        internal static string CategorySerialPort {
            get {
                return ResourceManager.GetString("CategorySerialPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переменные.
        /// </summary>
        internal static string CategoryVariables {
            get {
                return ResourceManager.GetString("CategoryVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Data Bits.
        /// </summary>
        internal static string CommunicationPortDataBits {
            get {
                return ResourceManager.GetString("CommunicationPortDataBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Name.
        /// </summary>
        internal static string CommunicationPortName {
            get {
                return ResourceManager.GetString("CommunicationPortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parity.
        /// </summary>
        internal static string CommunicationPortParity {
            get {
                return ResourceManager.GetString("CommunicationPortParity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Baud Rate.
        /// </summary>
        internal static string CommunicationPortSpeed {
            get {
                return ResourceManager.GetString("CommunicationPortSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Stop Bits.
        /// </summary>
        internal static string CommunicationPortStopBits {
            get {
                return ResourceManager.GetString("CommunicationPortStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип выходного сигнала.
        /// </summary>
        internal static string ControlType {
            get {
                return ResourceManager.GetString("ControlType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Динамический.
        /// </summary>
        internal static string ControlTypeDynamic {
            get {
                return ResourceManager.GetString("ControlTypeDynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статический.
        /// </summary>
        internal static string ControlTypeStatic {
            get {
                return ResourceManager.GetString("ControlTypeStatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Data.
        /// </summary>
        internal static string DataBlock {
            get {
                return ResourceManager.GetString("DataBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}:  {1}V ± {2}% from Reading ± {3}% from Range/2.
        /// </summary>
        internal static string DescAccuracyCurrent {
            get {
                return ResourceManager.GetString("DescAccuracyCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}:  {1}mV ± {2}% from Reading ± {3}% from Range/2.
        /// </summary>
        internal static string DescAccuracyVoltage {
            get {
                return ResourceManager.GetString("DescAccuracyVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}:  {1}V.
        /// </summary>
        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}:  {1}V.
        /// </summary>
        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация о выбранном Агилент Мультиметр.
        /// </summary>
        internal static string DeviceSetupInfo {
            get {
                return ResourceManager.GetString("DeviceSetupInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только первый диапазон.
        /// </summary>
        internal static string FirstSubrangeOnly {
            get {
                return ResourceManager.GetString("FirstSubrangeOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на 16px_icon.
        /// </summary>
        internal static System.Drawing.Bitmap icon_default {
            get {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную картинку, похожую на 16px_icon.
        /// </summary>
        internal static System.Drawing.Bitmap icon_monitoring {
            get {
                object obj = ResourceManager.GetObject("icon_monitoring", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Instance Name.
        /// </summary>
        internal static string InstanceName {
            get {
                return ResourceManager.GetString("InstanceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип измeряемого давления.
        /// </summary>
        internal static string PressureType {
            get {
                return ResourceManager.GetString("PressureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Absolute.
        /// </summary>
        internal static string PressureTypeAbsolute {
            get {
                return ResourceManager.GetString("PressureTypeAbsolute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Gauge при Pstandart(абс) &lt; 0.310 или Автоматически.
        /// </summary>
        internal static string PressureTypeGaugeAuto {
            get {
                return ResourceManager.GetString("PressureTypeGaugeAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Атмосферное давление окружающей среды.
        /// </summary>
        internal static string Pstandart {
            get {
                return ResourceManager.GetString("Pstandart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диапазон.
        /// </summary>
        internal static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время ожидания готовности устойства.
        /// </summary>
        internal static string ReadyWaitSeconds {
            get {
                return ResourceManager.GetString("ReadyWaitSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разрешение.
        /// </summary>
        internal static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
    }
}
