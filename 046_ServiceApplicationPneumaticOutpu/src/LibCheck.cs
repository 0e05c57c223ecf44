/*
 * Plugin entry control that builds its shared plugin objects in the constructor and then picks the
 * main control by database state: a login screen when the connection works, or a message panel
 * when it does not. On disposal it saves the check configuration.
 */
namespace ServiceApplication.PneumaticOutputCheck
{
    using System.Drawing;
    using System.Windows.Forms;
    using ServiceApplication.Core.DB;
    using ServiceApplication.Core.Plugins;
    using ServiceApplication.PneumaticOutputCheck.Controls;
    using ServiceApplication.PneumaticOutputCheck.Data;

    public class LibCheck : LibraryControlBase
    {
        public LibCheck(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // ObjectInstanceCollection and CheckSchema are both given this instance when they are
            // created.
            mPluginInfo = new PluginInfo();
            ObjectInstanceCollection = new ObjectInstanceCollection(this);
            CheckSchema = new CheckSchema(this);
        }

        private Control CreateErrorControl()
        {
            Panel mainControl = new Panel()
                                    {
                                        Text = "Поверка СИД",
                                    };

            System.Windows.Forms.Label connLabel = new System.Windows.Forms.Label();
            connLabel.Text = "Проверка связи с базой данных выявила ошибку.\nПродолжение работы невозможно.\nПроверьте настройки подключения.";
            connLabel.Font = new System.Drawing.Font(connLabel.Font, FontStyle.Bold);
            connLabel.AutoSize = false;
            connLabel.TextAlign = ContentAlignment.MiddleCenter;
            connLabel.Dock = DockStyle.Fill;
            mainControl.Controls.Add(connLabel);

            return mainControl;
        }

        protected override Control MainControlCreate()
        {
            string error;
            // The && makes ConnectionTest run only after IsConnectionValid is true. The error text
            // it returns is not shown; the panel shows a fixed message instead.
            if (Database.Instance.IsConnectionValid && (bool)Database.Instance.ConnectionTest(out error))
            {
                return new Login(this);
            }
            else
            {
                return CreateErrorControl();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Saving follows base.Dispose(), so an exception thrown there skips the save.
            CheckConfiguration.Save();
        }

        public ObjectInstanceCollection ObjectInstanceCollection { get; private set; }
        public CheckSchema CheckSchema { get; private set; }
   }
}
