namespace ServiceApplication.Devices.m514mmp.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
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
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m514mmp.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AccuracyVoltage {
            get {
                return ResourceManager.GetString("AccuracyVoltage", resourceCulture);
            }
        }
        
        internal static string CategorySerialPort {
            get {
                return ResourceManager.GetString("CategorySerialPort", resourceCulture);
            }
        }
        
        internal static string CategoryVariables {
            get {
                return ResourceManager.GetString("CategoryVariables", resourceCulture);
            }
        }
        
        internal static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        internal static string CommunicationPortDataBits {
            get {
                return ResourceManager.GetString("CommunicationPortDataBits", resourceCulture);
            }
        }
        
        internal static string CommunicationPortName {
            get {
                return ResourceManager.GetString("CommunicationPortName", resourceCulture);
            }
        }
        
        internal static string CommunicationPortParity {
            get {
                return ResourceManager.GetString("CommunicationPortParity", resourceCulture);
            }
        }
        
        internal static string CommunicationPortSpeed {
            get {
                return ResourceManager.GetString("CommunicationPortSpeed", resourceCulture);
            }
        }
        
        internal static string CommunicationPortStopBits {
            get {
                return ResourceManager.GetString("CommunicationPortStopBits", resourceCulture);
            }
        }
        
        internal static string CoupleTypeA1 {
            get {
                return ResourceManager.GetString("CoupleTypeA1", resourceCulture);
            }
        }
        
        internal static string CoupleTypeA2 {
            get {
                return ResourceManager.GetString("CoupleTypeA2", resourceCulture);
            }
        }
        
        internal static string CoupleTypeA3 {
            get {
                return ResourceManager.GetString("CoupleTypeA3", resourceCulture);
            }
        }
        
        internal static string CoupleTypeB {
            get {
                return ResourceManager.GetString("CoupleTypeB", resourceCulture);
            }
        }
        
        internal static string CoupleTypeE {
            get {
                return ResourceManager.GetString("CoupleTypeE", resourceCulture);
            }
        }
        
        internal static string CoupleTypeJ {
            get {
                return ResourceManager.GetString("CoupleTypeJ", resourceCulture);
            }
        }
        
        internal static string CoupleTypeK {
            get {
                return ResourceManager.GetString("CoupleTypeK", resourceCulture);
            }
        }
        
        internal static string CoupleTypeL {
            get {
                return ResourceManager.GetString("CoupleTypeL", resourceCulture);
            }
        }
        
        internal static string CoupleTypeN {
            get {
                return ResourceManager.GetString("CoupleTypeN", resourceCulture);
            }
        }
        
        internal static string CoupleTypeR {
            get {
                return ResourceManager.GetString("CoupleTypeR", resourceCulture);
            }
        }
        
        internal static string CoupleTypeS {
            get {
                return ResourceManager.GetString("CoupleTypeS", resourceCulture);
            }
        }
        
        internal static string CoupleTypeT {
            get {
                return ResourceManager.GetString("CoupleTypeT", resourceCulture);
            }
        }
        
        internal static string CurrentRange {
            get {
                return ResourceManager.GetString("CurrentRange", resourceCulture);
            }
        }
        
        internal static string CurrentRange020 {
            get {
                return ResourceManager.GetString("CurrentRange020", resourceCulture);
            }
        }
        
        internal static string CurrentRange05 {
            get {
                return ResourceManager.GetString("CurrentRange05", resourceCulture);
            }
        }
        
        internal static string CurrentRange420 {
            get {
                return ResourceManager.GetString("CurrentRange420", resourceCulture);
            }
        }
        
        internal static string CurrentRangeDesc {
            get {
                return ResourceManager.GetString("CurrentRangeDesc", resourceCulture);
            }
        }
        
        internal static string CurrentRangeTypeMax {
            get {
                return ResourceManager.GetString("CurrentRangeTypeMax", resourceCulture);
            }
        }
        
        internal static string CurrentRangeTypeMin {
            get {
                return ResourceManager.GetString("CurrentRangeTypeMin", resourceCulture);
            }
        }
        
        internal static string DescAccuracyCurrent {
            get {
                return ResourceManager.GetString("DescAccuracyCurrent", resourceCulture);
            }
        }
        
        internal static string DescAccuracyVoltage {
            get {
                return ResourceManager.GetString("DescAccuracyVoltage", resourceCulture);
            }
        }
        
        internal static string DescDescriptionFormat {
            get {
                return ResourceManager.GetString("DescDescriptionFormat", resourceCulture);
            }
        }
        
        internal static string DescriptionFormat {
            get {
                return ResourceManager.GetString("DescriptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_default {
            get {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_monitoring {
            get {
                object obj = ResourceManager.GetObject("icon_monitoring", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InstanceName {
            get {
                return ResourceManager.GetString("InstanceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap m514mmp {
            get {
                object obj = ResourceManager.GetObject("m514mmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        internal static string SignalTypeCurr {
            get {
                return ResourceManager.GetString("SignalTypeCurr", resourceCulture);
            }
        }
        
        internal static string SignalTypeNone {
            get {
                return ResourceManager.GetString("SignalTypeNone", resourceCulture);
            }
        }
        
        internal static string SignalTypeRes {
            get {
                return ResourceManager.GetString("SignalTypeRes", resourceCulture);
            }
        }
        
        internal static string SignalTypeTCJ {
            get {
                return ResourceManager.GetString("SignalTypeTCJ", resourceCulture);
            }
        }
        
        internal static string SignalTypeTCouple {
            get {
                return ResourceManager.GetString("SignalTypeTCouple", resourceCulture);
            }
        }
        
        internal static string SignalTypeTRes {
            get {
                return ResourceManager.GetString("SignalTypeTRes", resourceCulture);
            }
        }
        
        internal static string SignalTypeVolt {
            get {
                return ResourceManager.GetString("SignalTypeVolt", resourceCulture);
            }
        }
        
        internal static string VoltageRange {
            get {
                return ResourceManager.GetString("VoltageRange", resourceCulture);
            }
        }
        
        internal static string VoltageRangeTypeMax {
            get {
                return ResourceManager.GetString("VoltageRangeTypeMax", resourceCulture);
            }
        }
        
        internal static string VoltageRangeTypeMin {
            get {
                return ResourceManager.GetString("VoltageRangeTypeMin", resourceCulture);
            }
        }
    }
}
