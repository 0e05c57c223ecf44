/*
 * Edits a device's calibration table in a grid and moves it to and from the device, and also sends
 * a zero shift and a scale value on their own. The calibration set lives in mCalibrationData.
 * CoeffsToGui copies it into a 35-row DataTable bound to the grid, and GuiToCoeffs copies the grid
 * back by row position. Device exchanges go through mLibObject.Driver inside delegates queued on a
 * ThreadWorker, and grid and label updates are queued with EnqueueSyncMethod. The worker's idle
 * method polls a measurement for display, and each write is followed by a read-back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
    [ToolboxItem(false)]
    public class ControlImeasData : UserControl
    {
        Selroren520 mLibObject;
        /// <summary>
        /// Holds the single coeffs table the grid is bound to; its row order is the contract
        /// between CoeffsToGui and GuiToCoeffs.
        /// </summary>
        System.Data.DataSet mDataset;
        /// <summary>
        /// Runs every device exchange and queued grid update; it is created in the constructor and
        /// disposed in BeforeDisposing.
        /// </summary>
        ThreadWorker mWorker;
        /// <summary>
        /// Current calibration set: replaced by a new default instance or by the device's read
        /// answer, filled in place by GuiToCoeffs, and passed to the write request.
        /// </summary>
        IUmeasCalibrationData mCalibrationData;

        /// <summary>
        /// Disposes the worker first, then the designer components, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvCoeffs = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bWriteCoeffs = new System.Windows.Forms.Button();
            this.bDefaultCoeffs = new System.Windows.Forms.Button();
            this.bReadCoeffs = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelOverloadDate = new System.Windows.Forms.Label();
            this.labelOverloadValue = new System.Windows.Forms.Label();
            this.buttonOverloadReset = new System.Windows.Forms.Button();
            this.labelValue = new System.Windows.Forms.Label();
            this.numZero = new System.Windows.Forms.NumericUpDown();
            this.numScale = new System.Windows.Forms.NumericUpDown();
            this.buttonSetZero = new System.Windows.Forms.Button();
            this.buttonSetScale = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffs)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numZero)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScale)).BeginInit();
            this.SuspendLayout();
            // 
            // label10
            // 
            label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label10.AutoSize = true;
            label10.BackColor = System.Drawing.Color.Transparent;
            label10.Location = new System.Drawing.Point(3, 0);
            label10.Name = "label10";
            label10.Padding = new System.Windows.Forms.Padding(3);
            label10.Size = new System.Drawing.Size(103, 19);
            label10.TabIndex = 20;
            label10.Text = "Дата перегрузки:";
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(3, 19);
            label1.Name = "label1";
            label1.Padding = new System.Windows.Forms.Padding(3);
            label1.Size = new System.Drawing.Size(125, 19);
            label1.TabIndex = 20;
            label1.Text = "Величина перегрузки:";
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Location = new System.Drawing.Point(3, 67);
            label2.Name = "label2";
            label2.Padding = new System.Windows.Forms.Padding(3);
            label2.Size = new System.Drawing.Size(118, 19);
            label2.TabIndex = 20;
            label2.Text = "Текущие показания:";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.dgvCoeffs);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Location = new System.Drawing.Point(286, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(579, 526);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Калибровочные данные";
            // 
            // dgvCoeffs
            // 
            this.dgvCoeffs.AllowUserToAddRows = false;
            this.dgvCoeffs.AllowUserToDeleteRows = false;
            this.dgvCoeffs.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvCoeffs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCoeffs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCoeffs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCoeffs.Location = new System.Drawing.Point(3, 16);
            this.dgvCoeffs.Name = "dgvCoeffs";
            this.dgvCoeffs.Size = new System.Drawing.Size(573, 478);
            this.dgvCoeffs.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.bWriteCoeffs);
            this.panel1.Controls.Add(this.bDefaultCoeffs);
            this.panel1.Controls.Add(this.bReadCoeffs);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 494);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(573, 29);
            this.panel1.TabIndex = 1;
            // 
            // bWriteCoeffs
            // 
            this.bWriteCoeffs.BackColor = System.Drawing.Color.Transparent;
            this.bWriteCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWriteCoeffs.Location = new System.Drawing.Point(165, 3);
            this.bWriteCoeffs.Name = "bWriteCoeffs";
            this.bWriteCoeffs.Size = new System.Drawing.Size(75, 23);
            this.bWriteCoeffs.TabIndex = 2;
            this.bWriteCoeffs.Text = "Записать";
            this.bWriteCoeffs.UseVisualStyleBackColor = true;
            this.bWriteCoeffs.Click += new System.EventHandler(this.bWriteCoeffs_Click);
            // 
            // bDefaultCoeffs
            // 
            this.bDefaultCoeffs.BackColor = System.Drawing.Color.Transparent;
            this.bDefaultCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
            this.bDefaultCoeffs.Location = new System.Drawing.Point(3, 3);
            this.bDefaultCoeffs.Name = "bDefaultCoeffs";
            this.bDefaultCoeffs.Size = new System.Drawing.Size(75, 23);
            this.bDefaultCoeffs.TabIndex = 0;
            this.bDefaultCoeffs.Text = "Шаблон";
            this.bDefaultCoeffs.UseVisualStyleBackColor = true;
            this.bDefaultCoeffs.Click += new System.EventHandler(this.bDefaultCoeffs_Click);
            // 
            // bReadCoeffs
            // 
            this.bReadCoeffs.BackColor = System.Drawing.Color.Transparent;
            this.bReadCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
            this.bReadCoeffs.Location = new System.Drawing.Point(84, 3);
            this.bReadCoeffs.Name = "bReadCoeffs";
            this.bReadCoeffs.Size = new System.Drawing.Size(75, 23);
            this.bReadCoeffs.TabIndex = 1;
            this.bReadCoeffs.Text = "Считать";
            this.bReadCoeffs.UseVisualStyleBackColor = true;
            this.bReadCoeffs.Click += new System.EventHandler(this.bReadCoeffs_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 490);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(label10, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelOverloadDate, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelOverloadValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonOverloadReset, 1, 2);
            this.tableLayoutPanel1.Controls.Add(label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelValue, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.numZero, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numScale, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonSetZero, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonSetScale, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(271, 471);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelOverloadDate
            // 
            this.labelOverloadDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelOverloadDate.AutoSize = true;
            this.labelOverloadDate.BackColor = System.Drawing.Color.Transparent;
            this.labelOverloadDate.Location = new System.Drawing.Point(134, 0);
            this.labelOverloadDate.Name = "labelOverloadDate";
            this.labelOverloadDate.Padding = new System.Windows.Forms.Padding(3);
            this.labelOverloadDate.Size = new System.Drawing.Size(6, 19);
            this.labelOverloadDate.TabIndex = 20;
            // 
            // labelOverloadValue
            // 
            this.labelOverloadValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelOverloadValue.AutoSize = true;
            this.labelOverloadValue.BackColor = System.Drawing.Color.Transparent;
            this.labelOverloadValue.Location = new System.Drawing.Point(134, 19);
            this.labelOverloadValue.Name = "labelOverloadValue";
            this.labelOverloadValue.Padding = new System.Windows.Forms.Padding(3);
            this.labelOverloadValue.Size = new System.Drawing.Size(6, 19);
            this.labelOverloadValue.TabIndex = 20;
            // 
            // buttonOverloadReset
            // 
            this.buttonOverloadReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOverloadReset.Location = new System.Drawing.Point(134, 41);
            this.buttonOverloadReset.Name = "buttonOverloadReset";
            this.buttonOverloadReset.Size = new System.Drawing.Size(134, 23);
            this.buttonOverloadReset.TabIndex = 26;
            this.buttonOverloadReset.Text = "Сбросить";
            this.buttonOverloadReset.UseVisualStyleBackColor = true;
            // 
            // labelValue
            // 
            this.labelValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelValue.AutoSize = true;
            this.labelValue.BackColor = System.Drawing.Color.Transparent;
            this.labelValue.Location = new System.Drawing.Point(134, 67);
            this.labelValue.Name = "labelValue";
            this.labelValue.Padding = new System.Windows.Forms.Padding(3);
            this.labelValue.Size = new System.Drawing.Size(6, 19);
            this.labelValue.TabIndex = 20;
            // 
            // numZero
            // 
            this.numZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numZero.Location = new System.Drawing.Point(3, 90);
            this.numZero.Name = "numZero";
            this.numZero.Size = new System.Drawing.Size(125, 20);
            this.numZero.TabIndex = 27;
            this.numZero.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numScale
            // 
            this.numScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numScale.Location = new System.Drawing.Point(3, 119);
            this.numScale.Name = "numScale";
            this.numScale.Size = new System.Drawing.Size(125, 20);
            this.numScale.TabIndex = 27;
            this.numScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numScale.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // buttonSetZero
            // 
            this.buttonSetZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetZero.Location = new System.Drawing.Point(134, 89);
            this.buttonSetZero.Name = "buttonSetZero";
            this.buttonSetZero.Size = new System.Drawing.Size(134, 23);
            this.buttonSetZero.TabIndex = 26;
            this.buttonSetZero.Text = "Установить смещение";
            this.buttonSetZero.UseVisualStyleBackColor = true;
            this.buttonSetZero.Click += new System.EventHandler(this.buttonSetZero_Click);
            // 
            // buttonSetScale
            // 
            this.buttonSetScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetScale.Location = new System.Drawing.Point(134, 118);
            this.buttonSetScale.Name = "buttonSetScale";
            this.buttonSetScale.Size = new System.Drawing.Size(134, 23);
            this.buttonSetScale.TabIndex = 26;
            this.buttonSetScale.Text = "Установить масштаб";
            this.buttonSetScale.UseVisualStyleBackColor = true;
            this.buttonSetScale.Click += new System.EventHandler(this.buttonSetScale_Click);
            // 
            // ControlImeasData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ControlImeasData";
            this.Size = new System.Drawing.Size(868, 532);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffs)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numZero)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numScale)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgvCoeffs;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bWriteCoeffs;
        private System.Windows.Forms.Button bDefaultCoeffs;
        private System.Windows.Forms.Button bReadCoeffs;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelOverloadDate;
        private System.Windows.Forms.Label labelOverloadValue;
        private System.Windows.Forms.Button buttonOverloadReset;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.NumericUpDown numZero;
        private System.Windows.Forms.NumericUpDown numScale;
        private System.Windows.Forms.Button buttonSetZero;
        private System.Windows.Forms.Button buttonSetScale;
        #endregion

        #region Веселуха

        /// <summary>
        /// Order matters: mDataset and the grid columns must exist, and mWorker must be created,
        /// before the default click at the end queues CoeffsToGui.
        /// </summary>
        public ControlImeasData(Selroren520 libObject)
        {
            InitializeComponent();
            mLibObject = libObject;
            Text = GetDescriptor().Name;

            CreateDataSet();
            InitInfoControls();
            CreateDataStructures();

            mWorker = new ThreadWorker();
            // IdleReader becomes the worker's idle method and keeps labelValue updated with device
            // readings.
            mWorker.IdleMethod = IdleReader;

            // Loads a fresh default set into the grid so the table has its 35 rows before any
            // write.
            bDefaultCoeffs_Click(this, EventArgs.Empty);
        }
        void BeforeDisposing()
        {
            mWorker.Dispose();
        }
        //==============================================================================
        // Настройка интерфейса
        //==============================================================================
        void CreateDataSet()
        {
            mDataset = new System.Data.DataSet("data");

            System.Data.DataTable dt = mDataset.Tables.Add("coeffs");
            dt.Columns.Add("value", typeof(float));
            dt.Columns.Add("codeI", typeof(UInt32));
            dt.Columns.Add("codeT", typeof(UInt32));
            dt.Columns.Add("temperature", typeof(int));

            // Automatic column generation is off and the existing columns are cleared, so only the
            // four columns below appear, each bound through DataPropertyName.
            dgvCoeffs.AutoGenerateColumns = false;
            dgvCoeffs.Columns.Clear();
            dgvCoeffs.DataSource = mDataset;
            dgvCoeffs.DataMember = "coeffs";

            var col = new DataGridViewTextBoxColumn() {
                HeaderText = "Точка",
                DataPropertyName = "value",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Name = "value",
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            dgvCoeffs.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() {
                HeaderText = "Код тока",
                DataPropertyName = "codeI",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Name = "codeI",
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            dgvCoeffs.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() {
                HeaderText = "Код температуры",
                DataPropertyName = "codeT",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Name = "codeT",
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            dgvCoeffs.Columns.Add(col);

            // Temperature is read-only because GuiToCoeffs picks each row's range from this cell;
            // editing it would move a point to another range.
            col = new DataGridViewTextBoxColumn() {
                HeaderText = "Температура",
                DataPropertyName = "temperature",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                Name = "temperature",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            dgvCoeffs.Columns.Add(col);
            }
        void InitInfoControls()
        {

        }
        //==============================================================================
        // Вспомогательные методы
        //==============================================================================
        void CreateDataStructures()
        {
            mCalibrationData = new IUmeasCalibrationData();
        }
        void DefaultCoeffs()
        {
            mCalibrationData = new IUmeasCalibrationData();
        }
        /// <summary>
        /// Rebuilds the table as 11 points each for the Low, Middle and High ranges, tagged with
        /// temperatures 0, 20 and 50, then one shift row and one scale row. That makes 35 rows,
        /// with shift at index 33 and scale at 34. The last two rows leave codeI, codeT and
        /// temperature as DBNull. An exception is logged, and the table may then be left partly
        /// filled.
        /// </summary>
        void CoeffsToGui()
        {
            try
            {
                mDataset.Tables["coeffs"].Rows.Clear();

                for (int i = 0; i < 11; i++)
                {
                    var row = mDataset.Tables["coeffs"].NewRow();
                    row["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.Low, i);
                    row["codeI"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.Low, i);
                    row["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.Low, i);
                    row["temperature"] = 0;

                    mDataset.Tables["coeffs"].Rows.Add(row);
                }
                for (int i = 0; i < 11; i++)
                {
                    var row = mDataset.Tables["coeffs"].NewRow();
                    row["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.Middle, i);
                    row["codeI"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.Middle, i);
                    row["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.Middle, i);
                    row["temperature"] = 20;

                    mDataset.Tables["coeffs"].Rows.Add(row);
                }
                for (int i = 0; i < 11; i++)
                {
                    var row = mDataset.Tables["coeffs"].NewRow();
                    row["value"] = mCalibrationData.GetValue(IUmeasCalibrationData.TemperatureRange.High, i);
                    row["codeI"] = mCalibrationData.GetCodePrimary(IUmeasCalibrationData.TemperatureRange.High, i);
                    row["codeT"] = mCalibrationData.GetCodeSecondary(IUmeasCalibrationData.TemperatureRange.High, i);
                    row["temperature"] = 50;

                    mDataset.Tables["coeffs"].Rows.Add(row);
                }

                var shiftRow = mDataset.Tables["coeffs"].NewRow();
                shiftRow["value"] = mCalibrationData.Shift;
                mDataset.Tables["coeffs"].Rows.Add(shiftRow);

                var scaleRow = mDataset.Tables["coeffs"].NewRow();
                scaleRow["value"] = mCalibrationData.Scale;
                mDataset.Tables["coeffs"].Rows.Add(scaleRow);
            }
            catch (Exception ex)
            {
                ServiceApplication.Core.Logger.EventLogger.Instance.Log(ex);
            }
        }
        /// <summary>
        /// Reads the first 33 rows back by position. The temperature cell picks the range (20 gives
        /// Middle, 50 gives High, anything else gives Low), and i % 11 gives the point index, so
        /// row 14 with temperature 20 becomes Middle point 3. Rows 33 and 34 supply Shift and
        /// Scale. It needs the 35-row layout from CoeffsToGui, which the grid keeps because adding
        /// and deleting rows are disabled. A missing row or a cell that does not convert throws,
        /// and points set before that row stay in mCalibrationData.
        /// </summary>
        void GuiToCoeffs()
        {
            for (int i = 0; i < 23 + 10; i++)
            {
                var row = mDataset.Tables["coeffs"].Rows[i];
                float value = Convert.ToSingle(row["value"]);
                // Convert.ToUInt32 throws on a negative or too large code and on an empty cell;
                // the write click catches it.
                UInt32 codeI = Convert.ToUInt32(row["codeI"]);
                UInt32 codeT = Convert.ToUInt32(row["codeT"]);
                int temperature = Convert.ToInt32(row["temperature"]);

                IUmeasCalibrationData.TemperatureRange range = IUmeasCalibrationData.TemperatureRange.Low;
                if (temperature == 20) range = IUmeasCalibrationData.TemperatureRange.Middle;
                else if (temperature == 50) range = IUmeasCalibrationData.TemperatureRange.High;

                mCalibrationData.SetValue(range, i % 11, value);
                mCalibrationData.SetCodePrimary(range, i % 11, codeI);
                mCalibrationData.SetCodeSecondary(range, i % 11, codeT);
            }

            var shiftRow = mDataset.Tables["coeffs"].Rows[23+10];
            float shift = Convert.ToSingle(shiftRow["value"]);
            mCalibrationData.Shift = shift;

            var scaleRow = mDataset.Tables["coeffs"].Rows[23 + 10 + 1];
            float scale = Convert.ToSingle(scaleRow["value"]);
            mCalibrationData.Scale = scale;
        }
        //==============================================================================
        // Обработчики событий интерфейса
        //==============================================================================
        void bDefaultCoeffs_Click(object sender, EventArgs e)
        {
            // DefaultCoeffs and CoeffsToGui share one queued delegate, so the grid is rebuilt
            // right after the set is replaced.
            mWorker.EnqueueSyncMethod(() => {
                DefaultCoeffs();
                CoeffsToGui();
                                          });
        }
        void bReadCoeffs_Click(object sender, EventArgs e)
        {
            mWorker.EnqueueAsyncMethod(()=> {
                Statuses.Instance.Show(1, 2, "Чтение данных...", mLibObject.StatusId);
                var answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestGetCoeffs()) as Driver520IMeasAnswerGetCoeffs;
                // Only an answer that tests true replaces mCalibrationData and refreshes the grid;
                // otherwise no completion status is shown and the table keeps its contents.
                if (answer)
                {
                    Statuses.Instance.Show(2, 2, "Чтение данных завершено", mLibObject.StatusId);
                    mCalibrationData = answer.CalibrationData;
                    mWorker.EnqueueSyncMethod(() => CoeffsToGui());
                }
                                          });
        }
        void bWriteCoeffs_Click(object sender, EventArgs e)
        {
            // This runs on the UI thread before queuing, so the device gets the table exactly as
            // it stood at the click. A cell that does not convert is logged and nothing is written.
            try
            {
                GuiToCoeffs();
            }
            catch (Exception ex)
            {
                ServiceApplication.Core.Logger.EventLogger.Instance.Log(ex);
                return;
            }
            mWorker.EnqueueAsyncMethod(() =>
            {
                Statuses.Instance.Show(1, 2, "Запись данных...", mLibObject.StatusId);
                // The result of the write exchange is not inspected; the completion status and the
                // read-back below follow either way.
                mLibObject.Driver.Exchange(new Driver520IMeasRequestSetCoeffs(mCalibrationData));
                mWorker.EnqueueSyncMethod(() => {
                    Statuses.Instance.Show(2, 2, "Запись данных завершена", mLibObject.StatusId);
                    // Reading back replaces mCalibrationData with the device's answer, so the grid
                    // ends up showing what the device reports after the write.
                    bReadCoeffs_Click(this, EventArgs.Empty);
                    });
            }
                                      );
        }
        /// <summary>
        /// Asks the device for one measurement. When the answer tests true, it shows the value with
        /// four decimals, so 12.3456789 appears as 12.3457. The value is copied into a local before
        /// the queued label update, so the delegate uses this reading.
        /// </summary>
        void IdleReader()
        {
            var answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestMeas()) as Driver520IMeasAnswerMeas;
            if (answer)
            {
                double value = answer.Value;
                mWorker.EnqueueSyncMethod(() => { labelValue.Text = String.Format("{0:F4}", value); });
            }
        }
        void buttonSetZero_Click(object sender, EventArgs e)
        {
            // The NumericUpDown value is read here before queuing and is sent straight to the
            // device; mCalibrationData and the grid are not changed. The designer sets no range or
            // decimal places, so the control's defaults apply: whole numbers from 0 to 100.
            float shift = Convert.ToSingle(numZero.Value);
            mWorker.EnqueueAsyncMethod(() =>
            {
                mLibObject.Driver.Exchange(new Driver520IMeasRequestSetCoeffShift(shift));
            });
        }
        void buttonSetScale_Click(object sender, EventArgs e)
        {
            // Same pattern as the zero button: the scale in numScale, which starts at 20, is
            // captured now and sent on its own without touching the grid.
            float scale = Convert.ToSingle(numScale.Value);
            mWorker.EnqueueAsyncMethod(() =>
            {
                mLibObject.Driver.Exchange(new Driver520IMeasRequestSetCoeffScale(scale));
            });
        }
        #endregion

#region Static

        /// <summary>
        /// Builds a new descriptor on each call; the constructor takes its Name for the control's
        /// Text.
        /// </summary>
        public static ModeDescriptor GetDescriptor()
        {
            var dsc = new ModeDescriptor("Imeas 20 mA", "", Properties.Resources.icon_default, typeof(ControlImeasData));
            return dsc;
        }
#endregion
    }
}
