//------------------------------------------------------------------------------
// Строго типизированный класс ресурсов ServiceApplication.Types.Properties (по образцу ResXFileCodeGenerator).
//------------------------------------------------------------------------------

namespace ServiceApplication.Types.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Types.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap arrow_up {
            get {
                object obj = ResourceManager.GetObject("arrow_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrow_up_down {
            get {
                object obj = ResourceManager.GetObject("arrow_up_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_delete {
            get {
                object obj = ResourceManager.GetObject("icon_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap led_green {
            get {
                object obj = ResourceManager.GetObject("led_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap led_red {
            get {
                object obj = ResourceManager.GetObject("led_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BooleanTypeNo {
            get {
                return ResourceManager.GetString("BooleanTypeNo", resourceCulture);
            }
        }
        
        internal static string BooleanTypeYes {
            get {
                return ResourceManager.GetString("BooleanTypeYes", resourceCulture);
            }
        }
        
        internal static string CommonCategory {
            get {
                return ResourceManager.GetString("CommonCategory", resourceCulture);
            }
        }
        
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        internal static string DescSerialNumber {
            get {
                return ResourceManager.GetString("DescSerialNumber", resourceCulture);
            }
        }
        
        internal static string LoadSeriesTransform {
            get {
                return ResourceManager.GetString("LoadSeriesTransform", resourceCulture);
            }
        }
        
        internal static string PressureEtalonData {
            get {
                return ResourceManager.GetString("PressureEtalonData", resourceCulture);
            }
        }
        
        internal static string PressureEtalonGm {
            get {
                return ResourceManager.GetString("PressureEtalonGm", resourceCulture);
            }
        }
        
        internal static string PressureEtalonGa {
            get {
                return ResourceManager.GetString("PressureEtalonGa", resourceCulture);
            }
        }
        
        internal static string PressureEtalonAlphaT {
            get {
                return ResourceManager.GetString("PressureEtalonAlphaT", resourceCulture);
            }
        }
        
        internal static string PressureEtalonLevelDiffCoeff {
            get {
                return ResourceManager.GetString("PressureEtalonLevelDiffCoeff", resourceCulture);
            }
        }
        
        internal static string PressureEtalonLevelDiff {
            get {
                return ResourceManager.GetString("PressureEtalonLevelDiff", resourceCulture);
            }
        }
        
        internal static string PressureEtalonTemperatureAround {
            get {
                return ResourceManager.GetString("PressureEtalonTemperatureAround", resourceCulture);
            }
        }
        
        internal static string PressureEtalonPressureBarometric {
            get {
                return ResourceManager.GetString("PressureEtalonPressureBarometric", resourceCulture);
            }
        }
        
        internal static string hunit001 {
            get {
                return ResourceManager.GetString("hunit001", resourceCulture);
            }
        }
        
        internal static string hunit002 {
            get {
                return ResourceManager.GetString("hunit002", resourceCulture);
            }
        }
        
        internal static string hunit003 {
            get {
                return ResourceManager.GetString("hunit003", resourceCulture);
            }
        }
        
        internal static string hunit004 {
            get {
                return ResourceManager.GetString("hunit004", resourceCulture);
            }
        }
        
        internal static string hunit005 {
            get {
                return ResourceManager.GetString("hunit005", resourceCulture);
            }
        }
        
        internal static string hunit006 {
            get {
                return ResourceManager.GetString("hunit006", resourceCulture);
            }
        }
        
        internal static string hunit007 {
            get {
                return ResourceManager.GetString("hunit007", resourceCulture);
            }
        }
        
        internal static string hunit008 {
            get {
                return ResourceManager.GetString("hunit008", resourceCulture);
            }
        }
        
        internal static string hunit009 {
            get {
                return ResourceManager.GetString("hunit009", resourceCulture);
            }
        }
        
        internal static string hunit010 {
            get {
                return ResourceManager.GetString("hunit010", resourceCulture);
            }
        }
        
        internal static string hunit011 {
            get {
                return ResourceManager.GetString("hunit011", resourceCulture);
            }
        }
        
        internal static string hunit012 {
            get {
                return ResourceManager.GetString("hunit012", resourceCulture);
            }
        }
        
        internal static string hunit013 {
            get {
                return ResourceManager.GetString("hunit013", resourceCulture);
            }
        }
        
        internal static string hunit014 {
            get {
                return ResourceManager.GetString("hunit014", resourceCulture);
            }
        }
        
        internal static string hunit015 {
            get {
                return ResourceManager.GetString("hunit015", resourceCulture);
            }
        }
        
        internal static string hunit016 {
            get {
                return ResourceManager.GetString("hunit016", resourceCulture);
            }
        }
        
        internal static string hunit017 {
            get {
                return ResourceManager.GetString("hunit017", resourceCulture);
            }
        }
        
        internal static string hunit018 {
            get {
                return ResourceManager.GetString("hunit018", resourceCulture);
            }
        }
        
        internal static string hunit019 {
            get {
                return ResourceManager.GetString("hunit019", resourceCulture);
            }
        }
        
        internal static string hunit020 {
            get {
                return ResourceManager.GetString("hunit020", resourceCulture);
            }
        }
        
        internal static string hunit021 {
            get {
                return ResourceManager.GetString("hunit021", resourceCulture);
            }
        }
        
        internal static string hunit022 {
            get {
                return ResourceManager.GetString("hunit022", resourceCulture);
            }
        }
        
        internal static string hunit023 {
            get {
                return ResourceManager.GetString("hunit023", resourceCulture);
            }
        }
        
        internal static string hunit024 {
            get {
                return ResourceManager.GetString("hunit024", resourceCulture);
            }
        }
        
        internal static string hunit025 {
            get {
                return ResourceManager.GetString("hunit025", resourceCulture);
            }
        }
        
        internal static string hunit026 {
            get {
                return ResourceManager.GetString("hunit026", resourceCulture);
            }
        }
        
        internal static string hunit027 {
            get {
                return ResourceManager.GetString("hunit027", resourceCulture);
            }
        }
        
        internal static string hunit028 {
            get {
                return ResourceManager.GetString("hunit028", resourceCulture);
            }
        }
        
        internal static string hunit029 {
            get {
                return ResourceManager.GetString("hunit029", resourceCulture);
            }
        }
        
        internal static string hunit030 {
            get {
                return ResourceManager.GetString("hunit030", resourceCulture);
            }
        }
        
        internal static string hunit031 {
            get {
                return ResourceManager.GetString("hunit031", resourceCulture);
            }
        }
        
        internal static string hunit032 {
            get {
                return ResourceManager.GetString("hunit032", resourceCulture);
            }
        }
        
        internal static string hunit033 {
            get {
                return ResourceManager.GetString("hunit033", resourceCulture);
            }
        }
        
        internal static string hunit034 {
            get {
                return ResourceManager.GetString("hunit034", resourceCulture);
            }
        }
        
        internal static string hunit035 {
            get {
                return ResourceManager.GetString("hunit035", resourceCulture);
            }
        }
        
        internal static string hunit036 {
            get {
                return ResourceManager.GetString("hunit036", resourceCulture);
            }
        }
        
        internal static string hunit037 {
            get {
                return ResourceManager.GetString("hunit037", resourceCulture);
            }
        }
        
        internal static string hunit038 {
            get {
                return ResourceManager.GetString("hunit038", resourceCulture);
            }
        }
        
        internal static string hunit039 {
            get {
                return ResourceManager.GetString("hunit039", resourceCulture);
            }
        }
        
        internal static string hunit040 {
            get {
                return ResourceManager.GetString("hunit040", resourceCulture);
            }
        }
        
        internal static string hunit041 {
            get {
                return ResourceManager.GetString("hunit041", resourceCulture);
            }
        }
        
        internal static string hunit042 {
            get {
                return ResourceManager.GetString("hunit042", resourceCulture);
            }
        }
        
        internal static string hunit043 {
            get {
                return ResourceManager.GetString("hunit043", resourceCulture);
            }
        }
        
        internal static string hunit044 {
            get {
                return ResourceManager.GetString("hunit044", resourceCulture);
            }
        }
        
        internal static string hunit045 {
            get {
                return ResourceManager.GetString("hunit045", resourceCulture);
            }
        }
        
        internal static string hunit046 {
            get {
                return ResourceManager.GetString("hunit046", resourceCulture);
            }
        }
        
        internal static string hunit047 {
            get {
                return ResourceManager.GetString("hunit047", resourceCulture);
            }
        }
        
        internal static string hunit048 {
            get {
                return ResourceManager.GetString("hunit048", resourceCulture);
            }
        }
        
        internal static string hunit049 {
            get {
                return ResourceManager.GetString("hunit049", resourceCulture);
            }
        }
        
        internal static string hunit050 {
            get {
                return ResourceManager.GetString("hunit050", resourceCulture);
            }
        }
        
        internal static string hunit051 {
            get {
                return ResourceManager.GetString("hunit051", resourceCulture);
            }
        }
        
        internal static string hunit052 {
            get {
                return ResourceManager.GetString("hunit052", resourceCulture);
            }
        }
        
        internal static string hunit053 {
            get {
                return ResourceManager.GetString("hunit053", resourceCulture);
            }
        }
        
        internal static string hunit054 {
            get {
                return ResourceManager.GetString("hunit054", resourceCulture);
            }
        }
        
        internal static string hunit055 {
            get {
                return ResourceManager.GetString("hunit055", resourceCulture);
            }
        }
        
        internal static string hunit056 {
            get {
                return ResourceManager.GetString("hunit056", resourceCulture);
            }
        }
        
        internal static string hunit057 {
            get {
                return ResourceManager.GetString("hunit057", resourceCulture);
            }
        }
        
        internal static string hunit058 {
            get {
                return ResourceManager.GetString("hunit058", resourceCulture);
            }
        }
        
        internal static string hunit059 {
            get {
                return ResourceManager.GetString("hunit059", resourceCulture);
            }
        }
        
        internal static string hunit060 {
            get {
                return ResourceManager.GetString("hunit060", resourceCulture);
            }
        }
        
        internal static string hunit061 {
            get {
                return ResourceManager.GetString("hunit061", resourceCulture);
            }
        }
        
        internal static string hunit062 {
            get {
                return ResourceManager.GetString("hunit062", resourceCulture);
            }
        }
        
        internal static string hunit063 {
            get {
                return ResourceManager.GetString("hunit063", resourceCulture);
            }
        }
        
        internal static string hunit064 {
            get {
                return ResourceManager.GetString("hunit064", resourceCulture);
            }
        }
        
        internal static string hunit065 {
            get {
                return ResourceManager.GetString("hunit065", resourceCulture);
            }
        }
        
        internal static string hunit066 {
            get {
                return ResourceManager.GetString("hunit066", resourceCulture);
            }
        }
        
        internal static string hunit067 {
            get {
                return ResourceManager.GetString("hunit067", resourceCulture);
            }
        }
        
        internal static string hunit068 {
            get {
                return ResourceManager.GetString("hunit068", resourceCulture);
            }
        }
        
        internal static string hunit069 {
            get {
                return ResourceManager.GetString("hunit069", resourceCulture);
            }
        }
        
        internal static string hunit070 {
            get {
                return ResourceManager.GetString("hunit070", resourceCulture);
            }
        }
        
        internal static string hunit071 {
            get {
                return ResourceManager.GetString("hunit071", resourceCulture);
            }
        }
        
        internal static string hunit072 {
            get {
                return ResourceManager.GetString("hunit072", resourceCulture);
            }
        }
        
        internal static string hunit073 {
            get {
                return ResourceManager.GetString("hunit073", resourceCulture);
            }
        }
        
        internal static string hunit074 {
            get {
                return ResourceManager.GetString("hunit074", resourceCulture);
            }
        }
        
        internal static string hunit075 {
            get {
                return ResourceManager.GetString("hunit075", resourceCulture);
            }
        }
        
        internal static string hunit076 {
            get {
                return ResourceManager.GetString("hunit076", resourceCulture);
            }
        }
        
        internal static string hunit077 {
            get {
                return ResourceManager.GetString("hunit077", resourceCulture);
            }
        }
        
        internal static string hunit078 {
            get {
                return ResourceManager.GetString("hunit078", resourceCulture);
            }
        }
        
        internal static string hunit079 {
            get {
                return ResourceManager.GetString("hunit079", resourceCulture);
            }
        }
        
        internal static string hunit080 {
            get {
                return ResourceManager.GetString("hunit080", resourceCulture);
            }
        }
        
        internal static string hunit081 {
            get {
                return ResourceManager.GetString("hunit081", resourceCulture);
            }
        }
        
        internal static string hunit082 {
            get {
                return ResourceManager.GetString("hunit082", resourceCulture);
            }
        }
        
        internal static string hunit083 {
            get {
                return ResourceManager.GetString("hunit083", resourceCulture);
            }
        }
        
        internal static string hunit084 {
            get {
                return ResourceManager.GetString("hunit084", resourceCulture);
            }
        }
        
        internal static string hunit085 {
            get {
                return ResourceManager.GetString("hunit085", resourceCulture);
            }
        }
        
        internal static string hunit086 {
            get {
                return ResourceManager.GetString("hunit086", resourceCulture);
            }
        }
        
        internal static string hunit087 {
            get {
                return ResourceManager.GetString("hunit087", resourceCulture);
            }
        }
        
        internal static string hunit088 {
            get {
                return ResourceManager.GetString("hunit088", resourceCulture);
            }
        }
        
        internal static string hunit089 {
            get {
                return ResourceManager.GetString("hunit089", resourceCulture);
            }
        }
        
        internal static string hunit090 {
            get {
                return ResourceManager.GetString("hunit090", resourceCulture);
            }
        }
        
        internal static string hunit091 {
            get {
                return ResourceManager.GetString("hunit091", resourceCulture);
            }
        }
        
        internal static string hunit092 {
            get {
                return ResourceManager.GetString("hunit092", resourceCulture);
            }
        }
        
        internal static string hunit093 {
            get {
                return ResourceManager.GetString("hunit093", resourceCulture);
            }
        }
        
        internal static string hunit094 {
            get {
                return ResourceManager.GetString("hunit094", resourceCulture);
            }
        }
        
        internal static string hunit095 {
            get {
                return ResourceManager.GetString("hunit095", resourceCulture);
            }
        }
        
        internal static string hunit096 {
            get {
                return ResourceManager.GetString("hunit096", resourceCulture);
            }
        }
        
        internal static string hunit097 {
            get {
                return ResourceManager.GetString("hunit097", resourceCulture);
            }
        }
        
        internal static string hunit098 {
            get {
                return ResourceManager.GetString("hunit098", resourceCulture);
            }
        }
        
        internal static string hunit099 {
            get {
                return ResourceManager.GetString("hunit099", resourceCulture);
            }
        }
        
        internal static string hunit100 {
            get {
                return ResourceManager.GetString("hunit100", resourceCulture);
            }
        }
        
        internal static string hunit101 {
            get {
                return ResourceManager.GetString("hunit101", resourceCulture);
            }
        }
        
        internal static string hunit102 {
            get {
                return ResourceManager.GetString("hunit102", resourceCulture);
            }
        }
        
        internal static string hunit103 {
            get {
                return ResourceManager.GetString("hunit103", resourceCulture);
            }
        }
        
        internal static string hunit104 {
            get {
                return ResourceManager.GetString("hunit104", resourceCulture);
            }
        }
        
        internal static string hunit105 {
            get {
                return ResourceManager.GetString("hunit105", resourceCulture);
            }
        }
        
        internal static string hunit106 {
            get {
                return ResourceManager.GetString("hunit106", resourceCulture);
            }
        }
        
        internal static string hunit107 {
            get {
                return ResourceManager.GetString("hunit107", resourceCulture);
            }
        }
        
        internal static string hunit108 {
            get {
                return ResourceManager.GetString("hunit108", resourceCulture);
            }
        }
        
        internal static string hunit109 {
            get {
                return ResourceManager.GetString("hunit109", resourceCulture);
            }
        }
        
        internal static string hunit110 {
            get {
                return ResourceManager.GetString("hunit110", resourceCulture);
            }
        }
        
        internal static string hunit111 {
            get {
                return ResourceManager.GetString("hunit111", resourceCulture);
            }
        }
        
        internal static string hunit112 {
            get {
                return ResourceManager.GetString("hunit112", resourceCulture);
            }
        }
        
        internal static string hunit113 {
            get {
                return ResourceManager.GetString("hunit113", resourceCulture);
            }
        }
        
        internal static string hunit114 {
            get {
                return ResourceManager.GetString("hunit114", resourceCulture);
            }
        }
        
        internal static string hunit115 {
            get {
                return ResourceManager.GetString("hunit115", resourceCulture);
            }
        }
        
        internal static string hunit116 {
            get {
                return ResourceManager.GetString("hunit116", resourceCulture);
            }
        }
        
        internal static string hunit117 {
            get {
                return ResourceManager.GetString("hunit117", resourceCulture);
            }
        }
        
        internal static string hunit118 {
            get {
                return ResourceManager.GetString("hunit118", resourceCulture);
            }
        }
        
        internal static string hunit119 {
            get {
                return ResourceManager.GetString("hunit119", resourceCulture);
            }
        }
        
        internal static string hunit120 {
            get {
                return ResourceManager.GetString("hunit120", resourceCulture);
            }
        }
        
        internal static string hunit121 {
            get {
                return ResourceManager.GetString("hunit121", resourceCulture);
            }
        }
        
        internal static string hunit122 {
            get {
                return ResourceManager.GetString("hunit122", resourceCulture);
            }
        }
        
        internal static string hunit123 {
            get {
                return ResourceManager.GetString("hunit123", resourceCulture);
            }
        }
        
        internal static string hunit124 {
            get {
                return ResourceManager.GetString("hunit124", resourceCulture);
            }
        }
        
        internal static string hunit125 {
            get {
                return ResourceManager.GetString("hunit125", resourceCulture);
            }
        }
        
        internal static string hunit126 {
            get {
                return ResourceManager.GetString("hunit126", resourceCulture);
            }
        }
        
        internal static string hunit127 {
            get {
                return ResourceManager.GetString("hunit127", resourceCulture);
            }
        }
        
        internal static string hunit128 {
            get {
                return ResourceManager.GetString("hunit128", resourceCulture);
            }
        }
        
        internal static string hunit129 {
            get {
                return ResourceManager.GetString("hunit129", resourceCulture);
            }
        }
        
        internal static string hunit130 {
            get {
                return ResourceManager.GetString("hunit130", resourceCulture);
            }
        }
        
        internal static string hunit131 {
            get {
                return ResourceManager.GetString("hunit131", resourceCulture);
            }
        }
        
        internal static string hunit132 {
            get {
                return ResourceManager.GetString("hunit132", resourceCulture);
            }
        }
        
        internal static string hunit133 {
            get {
                return ResourceManager.GetString("hunit133", resourceCulture);
            }
        }
        
        internal static string hunit134 {
            get {
                return ResourceManager.GetString("hunit134", resourceCulture);
            }
        }
        
        internal static string hunit135 {
            get {
                return ResourceManager.GetString("hunit135", resourceCulture);
            }
        }
        
        internal static string hunit136 {
            get {
                return ResourceManager.GetString("hunit136", resourceCulture);
            }
        }
        
        internal static string hunit137 {
            get {
                return ResourceManager.GetString("hunit137", resourceCulture);
            }
        }
        
        internal static string hunit138 {
            get {
                return ResourceManager.GetString("hunit138", resourceCulture);
            }
        }
        
        internal static string hunit139 {
            get {
                return ResourceManager.GetString("hunit139", resourceCulture);
            }
        }
        
        internal static string hunit140 {
            get {
                return ResourceManager.GetString("hunit140", resourceCulture);
            }
        }
        
        internal static string hunit141 {
            get {
                return ResourceManager.GetString("hunit141", resourceCulture);
            }
        }
        
        internal static string hunit142 {
            get {
                return ResourceManager.GetString("hunit142", resourceCulture);
            }
        }
        
        internal static string hunit143 {
            get {
                return ResourceManager.GetString("hunit143", resourceCulture);
            }
        }
        
        internal static string hunit144 {
            get {
                return ResourceManager.GetString("hunit144", resourceCulture);
            }
        }
        
        internal static string hunit145 {
            get {
                return ResourceManager.GetString("hunit145", resourceCulture);
            }
        }
        
        internal static string hunit146 {
            get {
                return ResourceManager.GetString("hunit146", resourceCulture);
            }
        }
        
        internal static string hunit147 {
            get {
                return ResourceManager.GetString("hunit147", resourceCulture);
            }
        }
        
        internal static string hunit148 {
            get {
                return ResourceManager.GetString("hunit148", resourceCulture);
            }
        }
        
        internal static string hunit149 {
            get {
                return ResourceManager.GetString("hunit149", resourceCulture);
            }
        }
        
        internal static string hunit150 {
            get {
                return ResourceManager.GetString("hunit150", resourceCulture);
            }
        }
        
        internal static string hunit151 {
            get {
                return ResourceManager.GetString("hunit151", resourceCulture);
            }
        }
        
        internal static string hunit152 {
            get {
                return ResourceManager.GetString("hunit152", resourceCulture);
            }
        }
        
        internal static string hunit153 {
            get {
                return ResourceManager.GetString("hunit153", resourceCulture);
            }
        }
        
        internal static string hunit154 {
            get {
                return ResourceManager.GetString("hunit154", resourceCulture);
            }
        }
        
        internal static string hunit155 {
            get {
                return ResourceManager.GetString("hunit155", resourceCulture);
            }
        }
        
        internal static string hunit160 {
            get {
                return ResourceManager.GetString("hunit160", resourceCulture);
            }
        }
        
        internal static string hunit161 {
            get {
                return ResourceManager.GetString("hunit161", resourceCulture);
            }
        }
        
        internal static string hunit162 {
            get {
                return ResourceManager.GetString("hunit162", resourceCulture);
            }
        }
        
        internal static string hunit163 {
            get {
                return ResourceManager.GetString("hunit163", resourceCulture);
            }
        }
        
        internal static string hunit164 {
            get {
                return ResourceManager.GetString("hunit164", resourceCulture);
            }
        }
        
        internal static string hunit165 {
            get {
                return ResourceManager.GetString("hunit165", resourceCulture);
            }
        }
        
        internal static string hunit166 {
            get {
                return ResourceManager.GetString("hunit166", resourceCulture);
            }
        }
        
        internal static string hunit167 {
            get {
                return ResourceManager.GetString("hunit167", resourceCulture);
            }
        }
        
        internal static string hunit168 {
            get {
                return ResourceManager.GetString("hunit168", resourceCulture);
            }
        }
        
        internal static string hunit169 {
            get {
                return ResourceManager.GetString("hunit169", resourceCulture);
            }
        }
        
        internal static string hunit235 {
            get {
                return ResourceManager.GetString("hunit235", resourceCulture);
            }
        }
        
        internal static string hunit236 {
            get {
                return ResourceManager.GetString("hunit236", resourceCulture);
            }
        }
        
        internal static string hunit237 {
            get {
                return ResourceManager.GetString("hunit237", resourceCulture);
            }
        }
        
        internal static string hunit238 {
            get {
                return ResourceManager.GetString("hunit238", resourceCulture);
            }
        }
        
        internal static string hunit239 {
            get {
                return ResourceManager.GetString("hunit239", resourceCulture);
            }
        }
        
        internal static string hunit240 {
            get {
                return ResourceManager.GetString("hunit240", resourceCulture);
            }
        }
        
        internal static string hunit241 {
            get {
                return ResourceManager.GetString("hunit241", resourceCulture);
            }
        }
        
        internal static string hunit250 {
            get {
                return ResourceManager.GetString("hunit250", resourceCulture);
            }
        }
        
        internal static string hunit251 {
            get {
                return ResourceManager.GetString("hunit251", resourceCulture);
            }
        }
        
        internal static string hunit252 {
            get {
                return ResourceManager.GetString("hunit252", resourceCulture);
            }
        }
        
        internal static string hunit253 {
            get {
                return ResourceManager.GetString("hunit253", resourceCulture);
            }
        }
    }
}
