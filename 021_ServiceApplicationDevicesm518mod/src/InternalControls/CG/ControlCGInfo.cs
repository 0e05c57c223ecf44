/*
 * A WinForms control that reads an information block from the device in the background and shows
 * it in a read-only grid as parameter and value rows. When the control loads, it binds the grid to
 * a two-column DataTable and starts the worker. DoWork fills the shared CGInfo through MemoryRead
 * and reports progress and messages under the module's StatusId. RunWorkerCompleted runs
 * afterwards and copies the fields into the table only if the read succeeded.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.InternalControls;

namespace ServiceApplication.Devices.m518module.InternalControls.CG
{
    [ToolboxItem(false)]
    public class ControlCGInfo : UserControl
    {
        #region .ctor

        public ControlCGInfo(Selroren518Module libObject)
        {
            // инициализация компонентов формы
            InitializeComponent();

            // сохранение ссылки на объект работы с прибором
            mLibObject = libObject;

            Text = "Технологическая информация";

            // бэкграундворкер для загрузки информации в контролы
            mWorker = new BackgroundWorker();
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;
            mWorker.DoWork += mWorker_DoWork;

            mInfo = new CGInfo();

            // The column names "name" and "value" match the DataPropertyName of ColumnName and
            // ColumnValue, so bound rows fill the designer's columns.
            mInfoTable = new DataTable("info");
            mInfoTable.Columns.Add("name", typeof(string));
            mInfoTable.Columns.Add("value", typeof(string));
        }

        #endregion

        void mWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Statuses.Instance.SetProgress(50, mLibObject.StatusId);
            Statuses.Instance.SetMessage("Чтение информации о ёмкостном сенсоре", mLibObject.StatusId);

            // The result of MemoryRead is unboxed to bool, so the call must return a boxed Boolean
            // or the cast throws; a throw ends up in e.Error of the completion handler.
            if ((bool)mLibObject.MemoryRead(mInfo, 32, 0, CGInfo.Size))
            {
                Statuses.Instance.SetMessage("Чтение информации завершено", mLibObject.StatusId);
                Statuses.Instance.SetProgress(100, mLibObject.StatusId);
                e.Result = true;
                return;
            }

            Statuses.Instance.SetMessage("Чтение информации не удалось", mLibObject.StatusId);
            Statuses.Instance.SetProgress(0, mLibObject.StatusId);
            e.Result = false;
        }

        /// <summary>
        /// An exception from DoWork arrives here as e.Error and gets the same failure message and
        /// zero progress as a false result.
        /// </summary>
        void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Statuses.Instance.SetMessage("Чтение информации не удалось", mLibObject.StatusId);
                Statuses.Instance.SetProgress(0, mLibObject.StatusId);
                return;
            }

            // On a false result the table is left as it was, so earlier rows, if any, stay
            // visible.
            if (Convert.ToBoolean(e.Result))
            {
                // Clearing first keeps a repeated read from appending a second set of the fourteen
                // rows below.
                mInfoTable.Rows.Clear();
                mInfoTable.Rows.Add("Серийный номер (число)", Convert.ToString(mInfo.SerialNumber));
                mInfoTable.Rows.Add("Серийный номер (строка)", mInfo.SerialNumberAsString);
                mInfoTable.Rows.Add("Модель", mInfo.ModelName);
                mInfoTable.Rows.Add("ВПИ", Convert.ToString(mInfo.URV));
                mInfoTable.Rows.Add("НПИ", Convert.ToString(mInfo.LRV));
                mInfoTable.Rows.Add("Минимальное значение диапазона", Convert.ToString(mInfo.RangeMinimum));
                mInfoTable.Rows.Add("Номер платы АЦП и номер исполнения", mInfo.ADCNumber);
                mInfoTable.Rows.Add("Материал уплотнительного кольца", mInfo.GasketRingMaterial);
                mInfoTable.Rows.Add("Заполняющая жидкость", mInfo.InternalMedium);
                mInfoTable.Rows.Add("Материал монтажного фланца", mInfo.FlangeMaterial);
                mInfoTable.Rows.Add("Материал мембраны", mInfo.MembraneMaterial);
                mInfoTable.Rows.Add("Производитель платы АЦП", mInfo.PlateVendor);
                mInfoTable.Rows.Add("Дата термотренировки", mInfo.TemperatureTrainingDate.ToLongDateString());
                mInfoTable.Rows.Add("Дата тестирования", Convert.ToString(mInfo.TestingDateTime));
            }
        }

        void OnLoad(object sender, EventArgs e)
        {
            dgvInfo.DataSource = mInfoTable;
            // Both designer columns have FillWeight 50, so in Fill mode each takes half the grid
            // width.
            dgvInfo.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvInfo.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The read starts only after the grid is bound, so the rows added on completion appear
            // without rebinding.
            mWorker.RunWorkerAsync();
        }

        #region Содержимое контрола

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvInfo = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvInfo
            // 
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnValue});
            this.dgvInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvInfo.Location = new System.Drawing.Point(0, 0);
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            this.dgvInfo.Size = new System.Drawing.Size(560, 394);
            this.dgvInfo.TabIndex = 1;
            // 
            // ColumnName
            // 
            this.ColumnName.DataPropertyName = "name";
            this.ColumnName.FillWeight = 50F;
            this.ColumnName.HeaderText = "Параметр";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnValue
            // 
            this.ColumnValue.DataPropertyName = "value";
            this.ColumnValue.FillWeight = 50F;
            this.ColumnValue.HeaderText = "Значение";
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.ReadOnly = true;
            // 
            // ControlCGInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dgvInfo);
            this.Name = "ControlCGInfo";
            this.Size = new System.Drawing.Size(560, 394);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).EndInit();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private DataGridView dgvInfo;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnValue;

        private BackgroundWorker mWorker;
        /// <summary>
        /// The worker thread writes this instance and the completion handler reads it, so the
        /// handler must not read it before the worker finishes.
        /// </summary>
        private CGInfo mInfo;
        private DataTable mInfoTable;
        private Selroren518Module mLibObject;

        #endregion
    }
}
