using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Data;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Вход в поверку: учётная запись из таблицы accounts и её пароль (MD5, как в Account).
    /// После входа открывается список приборов.
    /// </summary>
    [ToolboxItem(false)]
    public class Login : UserControl, ILibraryInterfacePart
    {
        private LibCheck mLibObject;
        private ControlViewer mControlViewer;
        private Accounts mAccounts;
        private TableLayoutPanel tlpMain;
        private Label labelLogin;
        private ComboBox comboBoxLogin;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonLogin;
        private Label labelMessage;

        public Login(LibCheck libObject)
        {
            InitializeComponent();
            Text = "Вход";
            mLibObject = libObject;
            mControlViewer = new ControlViewer(libObject);
            mAccounts = new Accounts();
        }

        /// <summary>
        /// Проверяет пароль выбранной учётной записи и при успехе запоминает поверителя и открывает
        /// список приборов.
        /// </summary>
        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // An unknown login and a wrong password give the same message, so the message does not
            // say which one failed.
            Account account = mAccounts[comboBoxLogin.Text];
            if (account == null || !Account.VerifyMd5Hash(textBoxPassword.Text, account.Password))
            {
                labelMessage.Text = "Неверное имя пользователя или пароль.";
                textBoxPassword.SelectAll();
                return;
            }

            labelMessage.Text = String.Empty;
            // Clearing the password before switching away keeps it from staying in the field when
            // this control is shown again.
            textBoxPassword.Clear();

            // Checker and director data are stored, and LoggedName is set, before the device list
            // is created.
            CheckConfiguration configuration = SavedContainer<CheckConfiguration>.Instance;
            configuration.LoggedAccount = account.Login;
            configuration.CheckerName = account.Name;
            configuration.CheckerNameId = account.NameId;
            configuration.CheckerJob = account.Job;
            configuration.CheckerJobId = account.JobId;
            configuration.DirectorName = account.DirectorName;
            configuration.DirectorNameId = account.DirectorNameId;
            configuration.DirectorJob = account.DirectorJob;
            configuration.DirectorJobId = account.DirectorJobId;
            Database.Instance.LoggedName = account.Login;

            mControlViewer.Control = new DeviceDBList(mLibObject);
        }

        private void textBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter goes through the button, so both paths run the same password check.
                buttonLogin.PerformClick();
            }
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
            mControlViewer.Dispose();
        }

        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Заполняет список учётных записей; выбрана последняя вошедшая.
        /// </summary>
        public void InitializeData()
        {
            // The accounts are reloaded on every call, so the list follows the current table.
            mAccounts.Load();
            comboBoxLogin.Items.Clear();
            foreach (Account account in mAccounts)
            {
                comboBoxLogin.Items.Add(account.Login);
            }
            // The last logged-in account is preselected. If it is gone, the first one is used.
            // With no accounts the index stays -1 and nothing is selected.
            int index = comboBoxLogin.Items.IndexOf(SavedContainer<CheckConfiguration>.Instance.LoggedAccount);
            if (index < 0 && comboBoxLogin.Items.Count > 0)
            {
                index = 0;
            }
            comboBoxLogin.SelectedIndex = index;
            textBoxPassword.Focus();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mControlViewer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            labelLogin = new Label();
            comboBoxLogin = new ComboBox();
            labelPassword = new Label();
            textBoxPassword = new TextBox();
            buttonLogin = new Button();
            labelMessage = new Label();
            tlpMain.SuspendLayout();
            SuspendLayout();
            tlpMain.Anchor = AnchorStyles.None;
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            tlpMain.Controls.Add(labelLogin, 0, 0);
            tlpMain.Controls.Add(comboBoxLogin, 1, 0);
            tlpMain.Controls.Add(labelPassword, 0, 1);
            tlpMain.Controls.Add(textBoxPassword, 1, 1);
            tlpMain.Controls.Add(buttonLogin, 1, 2);
            tlpMain.Controls.Add(labelMessage, 0, 3);
            tlpMain.SetColumnSpan(labelMessage, 2);
            tlpMain.Location = new Point(200, 150);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            labelLogin.Anchor = AnchorStyles.Left;
            labelLogin.AutoSize = true;
            labelLogin.Name = "labelLogin";
            labelLogin.Text = "Пользователь:";
            comboBoxLogin.Dock = DockStyle.Fill;
            comboBoxLogin.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLogin.Name = "comboBoxLogin";
            comboBoxLogin.TabIndex = 0;
            labelPassword.Anchor = AnchorStyles.Left;
            labelPassword.AutoSize = true;
            labelPassword.Name = "labelPassword";
            labelPassword.Text = "Пароль:";
            textBoxPassword.Dock = DockStyle.Fill;
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.UseSystemPasswordChar = true;
            textBoxPassword.TabIndex = 1;
            textBoxPassword.KeyDown += textBoxPassword_KeyDown;
            buttonLogin.Anchor = AnchorStyles.Right;
            buttonLogin.AutoSize = true;
            buttonLogin.Name = "buttonLogin";
            buttonLogin.Text = "Войти";
            buttonLogin.TabIndex = 2;
            buttonLogin.UseVisualStyleBackColor = true;
            buttonLogin.Click += buttonLogin_Click;
            labelMessage.AutoSize = true;
            labelMessage.ForeColor = Color.Red;
            labelMessage.Name = "labelMessage";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tlpMain);
            Name = "Login";
            Size = new Size(640, 400);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
