using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.Common.DataViewFactories;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Выгрузка выбранных приборов и отмеченных поверок в файл XML, который читают
    /// "Импорт из файла в БД..." и "Импорт архива..." (ArchiveDataWorker).
    /// </summary>
    [ToolboxItem(false)]
    public class ExportCheckSelection : UserControl, ILibraryInterfacePart
    {
        private LibCheck mLibObject;
        private ArchiveDataWorker mArchiveDataWorker;
        private SplitContainer splitContainer;
        private DataGridView deviceListTable;
        private DataGridView checkListTable;
        private Button buttonSaveFile;

        public ExportCheckSelection(LibCheck libObject, Guid[] deviceGuids)
        {
            InitializeComponent();
            Text = "Экспорт";
            mLibObject = libObject;

            mArchiveDataWorker = new ArchiveDataWorker();
            // Devices and their checks are read for the same ids before the columns are built,
            // because the model column uses the worker's vocabulary.
            mArchiveDataWorker.ReadDevicesFromDatabase(deviceGuids);
            mArchiveDataWorker.ReadDevicesChecksFromDatabase(deviceGuids);

            DataViewColumnFactory factory = new DataViewColumnFactory();
            // Only the IsUse column is made from the plain factory, so it is the only column the
            // user can edit.
            DataViewColumnFactory readOnlyFactory = new ReadOnlyDataViewColumnFactoryDecorator(factory);
            deviceListTable.AutoGenerateColumns = false;
            deviceListTable.Columns.AddRange(
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceType, DataTemplateFactory.CreateCheckingDeviceTypeTemplate()),
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.ModelNameFromDataSource,
                    DataTemplateFactory.CreateVocabularyView(mArchiveDataWorker.Vocabulary, Database.VocabularyItemTypes.Model)),
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.SerialNumber),
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.InventoryNumber));
            checkListTable.AutoGenerateColumns = false;
            checkListTable.Columns.AddRange(
                factory.GetDataGridViewColumn(CreatingColumnTypes.IsUse),
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckDate),
                readOnlyFactory.GetDataGridViewColumn(CreatingColumnTypes.IsSuccessful));
            // Looked up by the name "use"; the IsUse column must carry that name.
            checkListTable.Columns["use"].HeaderText = "Выгрузить";

            mArchiveDataWorker.ViewDataOn(deviceListTable, checkListTable, null);
        }

        private void buttonSaveFile_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit, so the last toggled check is included in the
            // export.
            checkListTable.EndEdit();
            using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveXmlFileDialog())
            {
                // A cancelled dialog leaves the view open and writes nothing.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        mArchiveDataWorker.WriteToXmlFile(saveFileDialog.FileName);
                        // The view closes only after the file is written; on failure it stays open
                        // for another try.
                        mLibObject.ShowPrevControl();
                    }
                    catch (Exception ex)
                    {
                        EventLogger.Instance.Log(ex);
                        MessageBox.Show(mLibObject.HostWindow.Win, ex.Message, "Ошибка экспорта", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        private void InitializeComponent()
        {
            splitContainer = new SplitContainer();
            deviceListTable = new DataGridView();
            checkListTable = new DataGridView();
            buttonSaveFile = new Button();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)deviceListTable).BeginInit();
            ((ISupportInitialize)checkListTable).BeginInit();
            SuspendLayout();
            splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer.Location = new Point(3, 3);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(deviceListTable);
            splitContainer.Panel2.Controls.Add(checkListTable);
            splitContainer.Size = new Size(751, 390);
            splitContainer.SplitterDistance = 190;
            deviceListTable.AllowUserToAddRows = false;
            deviceListTable.AllowUserToDeleteRows = false;
            deviceListTable.BackgroundColor = SystemColors.Window;
            deviceListTable.Dock = DockStyle.Fill;
            deviceListTable.Name = "deviceListTable";
            deviceListTable.RowHeadersVisible = false;
            deviceListTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            checkListTable.AllowUserToAddRows = false;
            checkListTable.AllowUserToDeleteRows = false;
            checkListTable.BackgroundColor = SystemColors.Window;
            checkListTable.Dock = DockStyle.Fill;
            checkListTable.Name = "checkListTable";
            checkListTable.RowHeadersVisible = false;
            buttonSaveFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonSaveFile.Location = new Point(574, 400);
            buttonSaveFile.Name = "buttonSaveFile";
            buttonSaveFile.Size = new Size(180, 30);
            buttonSaveFile.Text = "Сохранить в файл...";
            buttonSaveFile.UseVisualStyleBackColor = true;
            buttonSaveFile.Click += buttonSaveFile_Click;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Controls.Add(buttonSaveFile);
            Name = "ExportCheckSelection";
            Size = new Size(757, 438);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)deviceListTable).EndInit();
            ((ISupportInitialize)checkListTable).EndInit();
            ResumeLayout(false);
        }
    }
}
