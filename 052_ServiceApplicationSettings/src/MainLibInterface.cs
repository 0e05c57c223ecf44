/*
 * Provides the settings page: three radio buttons choose the data directory (local, roaming or
 * common), and a checkbox with a combo box edit the saved filter panel options. Choosing a button
 * deletes the other two data files and makes sure the chosen one exists. InitializeData must run
 * after construction to label the buttons with their paths and attach the radio handlers.
 * BeforeDisposing detaches those handlers and saves the filter options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using System.IO;
using ServiceApplication.Core;
using System.Diagnostics;
using ServiceApplication.Core.Classes.Options;

namespace ServiceApplication.Settings
{
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        public MainLibInterface(IHostWindow hostWindow)
        {
            InitializeComponent();
            Text = "Настройки";
            mHostWindow = hostWindow;
            mToolTip = new ToolTip();
            mToolTip.SetToolTip(rbRoaming, "Каталог, выполняющий функции общего хранилища для данных приложения текущего перемещающегося пользователя.");
            mToolTip.SetToolTip(rbCommon, "Каталог, выполняющий функции общего хранилища для данных приложения, используемого всеми пользователями. ");
            mToolTip.SetToolTip(rbLocal, "Каталог, служащий общим хранилищем данных приложения, используемых текущим пользователем, который не перемещается. ");
            cbFilterPosition.Items.AddRange(new object[] {"Слева", "Справа", "Сверху", "Снизу"});
            // The combo items are in the same order as mStyles, so an index maps straight to a
            // dock. A saved dock that is not in the array gives -1 and leaves nothing selected.
            // Setting the index raises OnFilterDockChange, which writes back the same value.
            cbFilterPosition.SelectedIndex = Array.LastIndexOf(mStyles, SavedContainer<FilterOptions>.Instance.FilterDock);
            cbFilterEnable.Checked = SavedContainer<FilterOptions>.Instance.FilterEnable;
            // This line is needed when FilterEnable is false. The checkbox is already unchecked,
            // so setting Checked raises no event that would disable the combo.
            cbFilterPosition.Enabled = SavedContainer<FilterOptions>.Instance.FilterEnable;
        }

        private DockStyle[] mStyles = new[] {DockStyle.Left, DockStyle.Right, DockStyle.Top , DockStyle.Bottom};
        /// <summary>
        /// Counts failed directory switches in CheckedChanged, so automatic reselection is tried
        /// only once.
        /// </summary>
        private int mErrorCounter;
        private IHostWindow mHostWindow;

        /// <summary>
        /// Runs for every radio button whose state changes, so one switch gives two calls. The
        /// target is chosen from the Checked states, not from sender. If no button is checked,
        /// useFile stays empty and deleteFiles stays null, so no file is touched.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            if (sender==rbCommon || sender==rbLocal || sender==rbRoaming)
            {
                string useFile = string.Empty;
                string[] deleteFiles = null;
                if (rbLocal.Checked)
                {
                    useFile = AppOptions.LocalDataFile;
                    deleteFiles = new[] {AppOptions.CommonDataFile, AppOptions.RoamingDataFile};
                }
                if (rbRoaming.Checked)
                {
                    useFile = AppOptions.RoamingDataFile;
                    deleteFiles = new[] { AppOptions.CommonDataFile, AppOptions.LocalDataFile };
                }
                if (rbCommon.Checked)
                {
                    useFile = AppOptions.CommonDataFile;
                    deleteFiles = new[] { AppOptions.LocalDataFile, AppOptions.RoamingDataFile };
                }
                try
                {
                    if (deleteFiles!=null)
                        foreach (string f in deleteFiles)
                        {
                            if (Directory.Exists(Path.GetDirectoryName(f)) && File.Exists(f)) File.Delete(f);
                        }

                    if (!string.IsNullOrEmpty(useFile))
                    {
                        string path = Path.GetDirectoryName(useFile);
                        if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                        if (!File.Exists(useFile))
                        {
                            // A newly created file gets a single zero byte, so it is not left
                            // empty.
                            var fs = File.Create(useFile);
                            fs.WriteByte(0);
                            fs.Close();
                            fs.Dispose();
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(mHostWindow.Win,
                                    "Не удалось изменить настройку каталога данных.\n" + ex.Message, "Ошибка",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // On the first failure the counter is 1, and SelectCurrentDataDir re-checks
                    // the button for the current AppOptions.DataDir, which runs this handler
                    // again. If that also fails, the counter reaches 2 and is reset to 0 with no
                    // reselection, so failures cannot loop.
                    mErrorCounter++;
                    if (mErrorCounter<2)
                    {
                        SelectCurrentDataDir();
                    }
                    else
                    {
                        mErrorCounter = 0;
                    }
                }
            }
        }
        #region ILibraryInterfacePart Members

        /// <summary>
        /// If DataDir matches none of the three paths, the current check stays as it is.
        /// </summary>
        private void SelectCurrentDataDir()
        {
            if (AppOptions.DataDir == AppOptions.CommonData) rbCommon.Checked = true;
            if (AppOptions.DataDir == AppOptions.LocalData) rbLocal.Checked = true;
            if (AppOptions.DataDir == AppOptions.RoamingData) rbRoaming.Checked = true;
        }

        /// <summary>
        /// Called from Dispose before the components are released. Detaching first keeps buttons
        /// that change state during teardown from deleting data files.
        /// </summary>
        private void BeforeDisposing()
        {
            rbRoaming.CheckedChanged -= CheckedChanged;
            rbCommon.CheckedChanged -= CheckedChanged;
            rbLocal.CheckedChanged -= CheckedChanged;
            SavedContainer<FilterOptions>.Save();
        }

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
            SavedContainer<FilterOptions>.Save();
        }

        #endregion

        public void InitializeData()
        {
            // The buttons show the full directory paths, and tsmiCopyPath_Click copies or opens
            // this Text.
            rbLocal.Text = AppOptions.LocalData;
            rbCommon.Text = AppOptions.CommonData;
            rbRoaming.Text = AppOptions.RoamingData;
            SelectCurrentDataDir();
            // The handlers are attached only after the initial selection, so showing the current
            // directory neither deletes nor creates files.
            rbRoaming.CheckedChanged += CheckedChanged;
            rbCommon.CheckedChanged += CheckedChanged;
            rbLocal.CheckedChanged += CheckedChanged;
            mErrorCounter = 0;
            // On Unix only the Local button stays selectable.
            if (AppOptions.IsUnix)
            {
                rbCommon.Enabled = rbRoaming.Enabled = false;
            }
        }

        private void tsmiCopyPath_Click(object sender, EventArgs e)
        {
            // SourceControl is the radio button that opened the shared context menu. Both menu
            // items send their clicks here and are told apart by sender.
            if (cmsCopyPath.SourceControl is RadioButton)
            {
                var rb = cmsCopyPath.SourceControl as RadioButton;
                string s = rb.Text;
                if (sender == tsmiCopyPath)
                {
                    Clipboard.SetText(s, TextDataFormat.UnicodeText);
                }
                if (sender == tsmiOpenPath)
                {
                    AppOptions.OpenWithShell(s);
                }
            }
        }

        private void OnFilterDockChange(object sender, EventArgs e)
        {
            int index = cbFilterPosition.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, which would index outside mStyles.
            if (index >= 0) SavedContainer<FilterOptions>.Instance.FilterDock = mStyles[index];
        }

        private void OnFilterEnableChanged(object sender, EventArgs e)
        {
            // Only the in-memory options change here. They are written by SavedContainer.Save in
            // RevokeControlFromInterface or BeforeDisposing.
            SavedContainer<FilterOptions>.Instance.FilterEnable = cbFilterEnable.Checked;
            cbFilterPosition.Enabled = cbFilterEnable.Checked;
        }
    }
}
