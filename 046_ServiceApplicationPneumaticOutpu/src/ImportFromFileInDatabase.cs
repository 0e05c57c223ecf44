/*
 * A user control for importing data from a file: the user picks an XML file, an ArchiveDataWorker
 * reads it on a BackgroundWorker, and two read-only grids show the devices and checks it holds.
 * The grids are detached before each read and rebound only when the read succeeds. The apply
 * button asks the worker to synchronize its data and then returns to the previous control. Errors
 * in the constructor, the read and the apply step are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Check.Common.DataViewFactories;
using ServiceApplication.Check.Common;
using ServiceApplication.PneumaticOutputCheck.MetrologyPart;


namespace ServiceApplication.PneumaticOutputCheck
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ImportFromFileInDatabase : UserControl, ILibraryInterfacePart
    {
        #region Поля

        /// <summary>
        /// Holds the data read from the file and the vocabulary used by the device grid templates.
        /// It is created in the constructor before the grids are built, because InitDeviceListTable
        /// reads its Vocabulary.
        /// </summary>
        private ArchiveDataWorker mArchiveDataWorker;
        private LibCheck mLibObject;
        private System.ComponentModel.BackgroundWorker mBackgroundWorker;

        #endregion

        #region Приватные методы

        #region Работа с таблицами

        private void ResetDataSource()
        {
            deviceListTable.DataSource = null;
            deviceListTable.DataMember = string.Empty;

            checkListTable.DataSource = null;
            checkListTable.DataMember = string.Empty;
        }

        private void SetDataSource()
        {
            mArchiveDataWorker.ViewDataOn(deviceListTable, checkListTable, null);
        }

        private void InitCheckListTable()
        {
            // With auto-generation off, binding adds no columns of its own, so the grid shows only
            // the columns built below.
            checkListTable.AutoGenerateColumns = false;

            // Both factories share the read-only decorator. Only the check site column also gets
            // the wrap-mode setting.
            DataViewColumnFactory reaonlyFactory = new ReadOnlyDataViewColumnFactoryDecorator(
                                                    new DataViewColumnFactory());
            DataViewColumnFactory wrapModeFactory = new WrapModeDataViewColumnFactoryDecorator(
                                                        reaonlyFactory, System.Windows.Forms.DataGridViewTriState.NotSet);
            // Column order here is the order shown; only the check site column carries the
            // wrap-mode setting.
            checkListTable.Columns.AddRange(
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.IsUse, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckDate, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.NextDate, null),
                wrapModeFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckSiteName, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.IsSuccessful, null)
            );
        }

        /// <summary>
        /// Every column is read-only. Model and work site columns use templates built from the
        /// worker's vocabulary, and the HART units template is limited to the pressure and distance
        /// variables.
        /// </summary>
        private void InitDeviceListTable()
        {
            deviceListTable.AutoGenerateColumns = false;

            DataViewColumnFactory reaonlyFactory = new ReadOnlyDataViewColumnFactoryDecorator(
                                                    new DataViewColumnFactory());
            deviceListTable.Columns.AddRange(
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.IsUse, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceType,
                                                     DataTemplateFactory.CreateCheckingDeviceTypeTemplate()),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.ModelNameFromDataSource,
                                                     DataTemplateFactory.CreateVocabularyView(mArchiveDataWorker.Vocabulary,
                                                                                              Core.DB.Database.VocabularyItemTypes.Model)),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.SerialNumber, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.InventoryNumber, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.WorkSiteNameFromDataSource,
                                                     DataTemplateFactory.CreateVocabularyView(mArchiveDataWorker.Vocabulary,
                                                                                              Core.DB.Database.VocabularyItemTypes.Site)),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckInterval,
                                                     DataTemplateFactory.CreateCheckIntevalTemplate()),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.Accuracy, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.VariationLimit, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.LRV, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.URV, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.OutputSignalRange, null),
                reaonlyFactory.GetDataGridViewColumn(CreatingColumnTypes.HartUnits, 
                                                     DataTemplateFactory.CreateHartUnitsTemplate(new Guid[]{Variable.PressureId, Variable.DistanceId}))
                );
        }

        /// <summary>
        /// The BackgroundWorker is created on the UI thread, so RunWorkerCompleted, which rebinds
        /// the grids, runs back on that thread while DoWork runs on a pool thread.
        /// </summary>
        private void InitBackgroundWorker()
        {
            mBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            mBackgroundWorker.DoWork += mBackgroundWorker_DoWork;
            mBackgroundWorker.RunWorkerCompleted += mBackgroundWorker_RunWorkerCompleted;
        }

        [Obsolete("Не реализован")]
        private void BeforeDisposing()
        { }
        #endregion

        #region Обработчики событий

        /// <summary>
        /// Shared by both grids: puts the exception text into the failing cell's error text and
        /// sets ThrowException to false, so a bad value marks the cell and does not raise an
        /// exception.
        /// </summary>
        void dataGridView_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
            (sender as DataGridView)[e.ColumnIndex, e.RowIndex].ErrorText = e.Exception.Message;
            e.ThrowException = false;
        }

       

        /// <summary>
        /// The dialog is disposed when the using block ends; a read starts only when the user
        /// confirms a file.
        /// </summary>
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = FileDialogFactory.CreateOpenXmlFileDialog())
            {
                if (ofd.ShowDialog() == DialogResult.OK && !mBackgroundWorker.IsBusy)
                {
                    // The grids are unbound before the worker starts changing the archive data,
                    // and stay unbound if the read fails.
                    ResetDataSource();

                    // RunWorkerAsync throws InvalidOperationException if a previous read is still
                    // running. The button is never disabled, so a second quick open while a read
                    // is in progress is skipped by the IsBusy check above.
                    mBackgroundWorker.RunWorkerAsync(ofd.FileName);
                }
            }
        }

        /// <summary>
        /// SynchronizeData runs first, and ShowPrevControl is reached only if it does not throw. On
        /// an exception the error is logged and this control stays on screen.
        /// </summary>
        private void buttonApplyData_Click(object sender, EventArgs e)
        {
            try
            {
                mArchiveDataWorker.SynchronizeData();
                mLibObject.ShowPrevControl();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Runs on a pool thread with the file name passed to RunWorkerAsync as its argument. Every
        /// exception is caught and logged, so Result is set on both paths: true after a full read,
        /// false otherwise.
        /// </summary>
        void mBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                string path = e.Argument.ToString();
                mArchiveDataWorker.ReadFromXmlFile(path);
                e.Result = true;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                e.Result = false;
            }
        }

        void mBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The unboxing relies on DoWork always storing a bool in Result; on false the grids
            // stay detached.
            bool result = (bool)e.Result;
            if (result)
            {
                SetDataSource();
            }
        }
        #endregion

        #endregion

        #region Конструкторы

        /// <summary>
        /// Order matters: the designer controls must exist before the columns are added, and the
        /// worker before the device table, whose templates read its vocabulary. A failure is logged
        /// and leaves the control partly initialized.
        /// </summary>
        public ImportFromFileInDatabase(LibCheck libObject)
        {
            try
            {
                InitializeComponent();
                mLibObject = libObject;
                this.Text = "Импорт";

                mArchiveDataWorker = new ArchiveDataWorker();
                InitBackgroundWorker();
                InitDeviceListTable();
                InitCheckListTable();
                // Binds the grids to whatever the new ArchiveDataWorker holds before any file is
                // read.
                SetDataSource();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        #endregion

        #region ILibInterface Members

        [Obsolete("Не реализован")]
        public void PrepareControlBackFromStack()
        { }

        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        { }
        [Obsolete("Не реализован")]
        public void InitializeData()
        { }
        #endregion

        /// <summary>
        /// The components container is disposed only on an explicit Dispose call, not from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
