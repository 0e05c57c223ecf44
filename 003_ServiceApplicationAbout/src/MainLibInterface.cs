using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.About
{
    /// <summary>
    /// Страница "О программе": версия программы и список загруженных библиотек.
    /// </summary>
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl
    {
        private IHostWindow mHostWindow;
        private LibAbout mLibrary;

        public MainLibInterface(IHostWindow hostWindow, LibAbout library)
        {
            InitializeComponent();
            Text = "О программе";
            mHostWindow = hostWindow;
            mLibrary = library;

            // Версия, дата сборки и язык интерфейса, как на стартовой странице.
            lVersion.Text = AppOptions.GetVersion();

            // Одна строка на каждую библиотеку, найденную при загрузке программы.
            DataTable table = new DataTable("plugins");
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("version", typeof(string));
            table.Columns.Add("description", typeof(string));
            table.Columns.Add("path", typeof(string));
            foreach (IPluginInfo info in Plugins.Instance.PluginsInfo)
            {
                table.Rows.Add(info.Name, Convert.ToString(info.Version), info.Description, info.FileName);
            }
            dgvPlugins.DataSource = table;
        }
    }
}
