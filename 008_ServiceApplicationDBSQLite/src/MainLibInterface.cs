using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.DB.SQLite
{
    /// <summary>
    /// Страница настройки SQLite: файл базы данных и резервное копирование.
    /// </summary>
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl
    {
        private IHostWindow mHostWindow;

        public MainLibInterface(IHostWindow hostWindow)
        {
            InitializeComponent();
            Text = "SQLite";
            mHostWindow = hostWindow;

            tbDatabaseFile.Text = SavedContainer<Options>.Instance.DatabaseFile;
            tbBackupDirectory.Text = SavedContainer<Options>.Instance.BackupDirectory;
            // NumericUpDown.Value throws when the value lies outside Minimum..Maximum (0..3650
            // here), so a stored count outside that range fails the constructor.
            nudBackupDaysLimit.Value = SavedContainer<Options>.Instance.BackupDaysLimit;
            nudBackupDaysInterval.Value = SavedContainer<Options>.Instance.BackupDaysInterval;
        }

        private void btnDatabaseFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // Можно выбрать существующий файл или задать новый: он будет создан при подключении.
                dlg.OverwritePrompt = false;
                dlg.Filter = "База данных SQLite (*.db)|*.db|Все файлы (*.*)|*.*";
                // The dialog opens on the current path; with OverwritePrompt off, choosing an
                // existing file raises no prompt.
                dlg.FileName = tbDatabaseFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    tbDatabaseFile.Text = dlg.FileName;
            }
        }

        private void btnBackupDirectory_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = tbBackupDirectory.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    tbBackupDirectory.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Сохраняет настройки и подключается к указанному файлу; проверка подключения создает
        /// файл и недостающие таблицы.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The paths are trimmed before saving, while the text boxes keep showing the untrimmed
            // text.
            SavedContainer<Options>.Instance.DatabaseFile = tbDatabaseFile.Text.Trim();
            SavedContainer<Options>.Instance.BackupDirectory = tbBackupDirectory.Text.Trim();
            // The range 0..3650 always fits in int.
            SavedContainer<Options>.Instance.BackupDaysLimit = (int)nudBackupDaysLimit.Value;
            SavedContainer<Options>.Instance.BackupDaysInterval = (int)nudBackupDaysInterval.Value;
            // Settings are saved before the test, so they stay stored even when the connection
            // fails.
            SavedContainer<Options>.Save();

            string error;
            if (Database.Instance.ConnectionTest(out error))
                lStatus.Text = "Подключение к базе данных установлено.";
            else
            {
                lStatus.Text = "Не удалось подключиться к базе данных.";
                MessageBox.Show(mHostWindow.Win,
                    string.Format("При проверке подключения к БД выявлена ошибка:\n{0}\nПроверьте настройки БД.", error),
                    "Ошибка подключения к базе данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
