namespace ServiceApplication.Devices.m510.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m510.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Average
        {
            get { return ResourceManager.GetString("Average", resourceCulture); }
        }

        internal static string CategoryExternalDevices
        {
            get { return ResourceManager.GetString("CategoryExternalDevices", resourceCulture); }
        }

        internal static string CategoryVariables
        {
            get { return ResourceManager.GetString("CategoryVariables", resourceCulture); }
        }

        internal static string CommonCategory
        {
            get { return ResourceManager.GetString("CommonCategory", resourceCulture); }
        }

        internal static string CommunicationPortName
        {
            get { return ResourceManager.GetString("CommunicationPortName", resourceCulture); }
        }

        internal static string Controllers
        {
            get { return ResourceManager.GetString("Controllers", resourceCulture); }
        }

        internal static string CurrentAccuracy
        {
            get { return ResourceManager.GetString("CurrentAccuracy", resourceCulture); }
        }

        internal static string Damping
        {
            get { return ResourceManager.GetString("Damping", resourceCulture); }
        }

        internal static string DataBlock
        {
            get { return ResourceManager.GetString("DataBlock", resourceCulture); }
        }

        internal static string DescCurrentAccuracy
        {
            get { return ResourceManager.GetString("DescCurrentAccuracy", resourceCulture); }
        }

        internal static string DescDescriptionFormat
        {
            get { return ResourceManager.GetString("DescDescriptionFormat", resourceCulture); }
        }

        internal static string DescResistanceAccuracy
        {
            get { return ResourceManager.GetString("DescResistanceAccuracy", resourceCulture); }
        }

        internal static string DescriptionFormat
        {
            get { return ResourceManager.GetString("DescriptionFormat", resourceCulture); }
        }

        internal static string DescVoltageAccuracy
        {
            get { return ResourceManager.GetString("DescVoltageAccuracy", resourceCulture); }
        }

        internal static string Gains
        {
            get { return ResourceManager.GetString("Gains", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap icon_default
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_default", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap icon_generation
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_generation", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap icon_monitoring
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_monitoring", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap icon_setup
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_setup", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string InstanceName
        {
            get { return ResourceManager.GetString("InstanceName", resourceCulture); }
        }

        internal static string Measurers
        {
            get { return ResourceManager.GetString("Measurers", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap selroren_510
        {
            get
            {
                object obj = ResourceManager.GetObject("selroren_510", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ModeIgen
        {
            get { return ResourceManager.GetString("ModeIgen", resourceCulture); }
        }

        internal static string ModeImeas
        {
            get { return ResourceManager.GetString("ModeImeas", resourceCulture); }
        }

        internal static string ModeRmeas
        {
            get { return ResourceManager.GetString("ModeRmeas", resourceCulture); }
        }

        internal static string ModeUgen
        {
            get { return ResourceManager.GetString("ModeUgen", resourceCulture); }
        }

        internal static string ModeUmeas
        {
            get { return ResourceManager.GetString("ModeUmeas", resourceCulture); }
        }

        internal static string ModuleType
        {
            get { return ResourceManager.GetString("ModuleType", resourceCulture); }
        }

        internal static string ModuleTypeAbsolute
        {
            get { return ResourceManager.GetString("ModuleTypeAbsolute", resourceCulture); }
        }

        internal static string ModuleTypeGauge
        {
            get { return ResourceManager.GetString("ModuleTypeGauge", resourceCulture); }
        }

        internal static string ModuleTypeGaugeVacuum
        {
            get { return ResourceManager.GetString("ModuleTypeGaugeVacuum", resourceCulture); }
        }

        internal static string ModuleTypeVacuum
        {
            get { return ResourceManager.GetString("ModuleTypeVacuum", resourceCulture); }
        }

        internal static string ResistanceAccuracy
        {
            get { return ResourceManager.GetString("ResistanceAccuracy", resourceCulture); }
        }

        internal static string SerialNumber
        {
            get { return ResourceManager.GetString("SerialNumber", resourceCulture); }
        }

        internal static string SerialPortCategory
        {
            get { return ResourceManager.GetString("SerialPortCategory", resourceCulture); }
        }

        internal static string VariablesOnGraphic
        {
            get { return ResourceManager.GetString("VariablesOnGraphic", resourceCulture); }
        }

        internal static string VoltageAccuracy
        {
            get { return ResourceManager.GetString("VoltageAccuracy", resourceCulture); }
        }
    }
}
