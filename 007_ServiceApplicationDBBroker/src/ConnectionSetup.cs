/*
 * Builds a panel for choosing a database driver plugin and showing that driver's own setup
 * control. The constructor adds one button-style checkbox per plugin found with the custom info
 * "database layer". If a plugin's name matches the current driver, it calls OnClick for that
 * checkbox. OnClick switches the driver to the one named in the checkbox tag, docks the driver's
 * setup control and leaves only that checkbox checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.DB.Broker
{
    [ToolboxItem(false)]
    public partial class ConnectionSetup : UserControl
    {
        private LibBroker mLibObject = null;
        private IPluginInfo[] mAdaptersInfo;
        /// <summary>
        /// Инициализировать форму настройки параметров соединения с базой данных.
        /// </summary>
        public ConnectionSetup( LibBroker libObject )
        {
            // Этот вызов необходим для поддержки конструктора формы.
            InitializeComponent();

            this.Text = "Настройка базы данных";

            mLibObject = libObject;

            mAdaptersInfo = Plugins.Instance.GetByCustomInfo("database layer");

            ToolTip tt = new ToolTip();
            foreach ( var item in mAdaptersInfo )
            {
                var p = new CheckBox();
                p.Appearance = Appearance.Button;
                // The checked state is not toggled by the click itself; OnClick sets it only when
                // SelectDriver succeeds.
                p.AutoCheck = false;
                p.AutoSize = true;
                p.Image = item.Icon;
                // The plugin name is read back in OnClick as the driver to select.
                p.Tag = item.Name;
                p.Click += new EventHandler(OnClick);
                tt.SetToolTip(p, item.Description);
                flpDBSelect.Controls.Add(p);
                // The current driver's button is preselected, and its setup control is shown at
                // once.
                if (item.Name == Core.DB.Database.Instance.DriverName)
                {
                    p.Checked = true;
                    OnClick(p, EventArgs.Empty);
                }
            }
        }
        private void OnClick( object sender, EventArgs ea )
        {
            if ( sender is CheckBox )
            {
                CheckBox p = sender as CheckBox;

                // DBSetupControlReturn is called only when a driver is already set, before another
                // is selected.
                if (!string.IsNullOrEmpty ( Database.Instance.DriverName ) )
                    Database.Instance.DBSetupControlReturn();
                string s = Convert.ToString ( p.Tag );

                // Выбирается плагин для связи с БД.
                if ((bool)Database.Instance.SelectDriver(s))
                {
                    // Загружается
                    Control contrl = Database.Instance.DBSetupControlGet();
                    Controls.Add(contrl);
                    contrl.Dock = DockStyle.Fill;
                    // Bringing the control to the front makes it dock last, so Fill takes the
                    // space below the top-docked button strip.
                    contrl.BringToFront();
                    p.Checked = true;
                    foreach (Control control in flpDBSelect.Controls)
                    {
                        CheckBox cb = control as CheckBox;
                        if (cb != p)
                            cb.Checked = false;
                    }
                }
            }
            
        }
    }
}
