/*
 * A user control that takes an access code typed by the user and passes the user's two button
 * presses to its owner as events; it checks nothing itself. The owner reads Password after
 * OnCheckCode and answers OnShowCodes, which always carries a new ShowLibraryCodeEventArgs. The
 * codes button is enabled only if a plugin registered under a fixed id is found when the control
 * is built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Imaging;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.m520.InternalControls.Passwords
{
    //******************************* КЛАСС: пользовательский элемент *******************************
    // НАЗНАЧЕНИЕ
    //   Поле для ввода кода доступа
    //***********************************************************************************************
    [ToolboxItem(false)]
    public partial class ControlPasswords : UserControl
    {
        //******************************** ИНИЦИАЛИЗАЦИИ *******************************
        // НАЗНАЧЕНИЕ
        //   Инициализация переменных класса
        //******************************************************************************
        public ControlPasswords()
        {
            InitializeComponent();
            // The lookup runs once in the constructor, so a plugin loaded later does not enable
            // the button.
            IPluginInfo pi = Plugins.Instance.GetById(new Guid("{0C4B815C-0CCA-47f7-A853-EF99CF86AE46}")); 
            bShowCodes.Enabled = pi != null;
        }

        public event EventHandler OnCheckCode;
        public event EventHandler<ShowLibraryCodeEventArgs> OnShowCodes;

        public string Mask
        {
            // Setting the mask changes which characters the masked box accepts, and so the form
            // Password takes.
            get { return tbPassword.Mask; }
            set { tbPassword.Mask = value; }
        }

        public string Password
        {
            // With the box's default text format, this includes the mask's literal characters.
            get { return tbPassword.Text; }
            set { tbPassword.Text = value; }
        }

        private void bCheckCode_Click(object sender, EventArgs e)
        {
            // With no subscribers the click does nothing; the sender passed on is the control, not
            // the button.
            OnCheckCode?.Invoke(this, EventArgs.Empty);
        }

        private void bShowCodes_Click(object sender, EventArgs e)
        {
            OnShowCodes?.Invoke(this, new ShowLibraryCodeEventArgs());
        }
    }
}
