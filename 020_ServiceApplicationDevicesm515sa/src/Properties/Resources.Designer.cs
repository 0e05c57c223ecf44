namespace ServiceApplication.Devices.m515sa.Properties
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServiceApplication.Devices.m515sa.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap icon_monitoring
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("icon_monitoring", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap icon_dut_archive
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("icon_dut_archive", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap icon_hermetical
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("icon_hermetical", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap icon_setup
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("icon_setup", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap m_515_501
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("m_515_501", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap module_m_515
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("module_m_515", resourceCulture))); }
        }

        internal static string XmlCheckDataTemplate
        {
            get { return ResourceManager.GetString("XmlCheckDataTemplate", resourceCulture); }
        }
    }
}
