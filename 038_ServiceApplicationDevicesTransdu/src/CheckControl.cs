/*
 * Runs a pressure-transducer check inside a WinForms control. The constructor fills the library
 * object's point table from the XML load series, binds it to the grid through hand-built columns,
 * and starts a one-second timer. Each tick reads the stored reference pressure and transducer
 * signal, converts them and derives pressure, percent of range, error and a direction arrow for
 * the text boxes and the large display. Each tick also enables point fixing once the input
 * controller has been ready for ReadyDelay seconds, and in automatic mode it fixes the point
 * itself. Fixing fills the current row, computes variation against the row with the same point,
 * and saves once no row lacks an error; zeroing runs on one background thread guarded by
 * mSetZeroLocker.
 */
namespace ServiceApplication.Devices.Transducer
{
    using System.ComponentModel;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    using ServiceApplication.Core;
    using ServiceApplication.Core.Logger;
    using ServiceApplication.Core.Plugins;
    using ServiceApplication.Types;
    using ServiceApplication.Check.Common;
    using ServiceApplication.Check.CheckMath;
    using ServiceApplication.Hart;

    /// <summary>
    /// Стандартный элемент управления, который может включаться плагином.
    /// </summary>
    /// <remarks>
    /// Содержит в себе реализацию логики процесса поверки.
    /// </remarks>
    [ToolboxItem(false)]
    public class CheckControl : System.Windows.Forms.UserControl
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlp1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button bFixPoint;
        private System.Windows.Forms.Label lPressureMeasured;
        private System.Windows.Forms.TextBox tbPressureMeasured;
        private System.Windows.Forms.Button bSetZero;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbPressureTransducer;
        private System.Windows.Forms.TextBox tbTransducerSignal;
        private System.Windows.Forms.TextBox tbPercentUrv;
        private System.Windows.Forms.Label lPressureTransducer;
        private System.Windows.Forms.Label lTransducerSignal;
        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label lLastCheckSave;
        private System.Windows.Forms.Label lTitleValues;
        private System.Windows.Forms.Label lMeasuredValues;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Reference pressure from the last timer tick, already converted to Pmeas.UsedUnits;
        /// fixing a point writes this cached value, not a fresh reading.
        /// </summary>
        private double mPressureValue;
        /// <summary>
        /// Reference pressure of the previous tick, compared with the current one to choose the
        /// direction arrow.
        /// </summary>
        private double mPressureValuePrevious;
        /// <summary>
        /// Transducer-side pressure: the HART reading for HART devices, otherwise derived from the
        /// measured signal.
        /// </summary>
        private double mTransducerPressureValue;
        /// <summary>
        /// Raw value of the stored signal's "Value" sub-value as of the last tick.
        /// </summary>
        private double mTransducerSignalValue;
        /// <summary>
        /// Expected signal for the reference pressure; it is only computed on ticks for non-HART
        /// devices.
        /// </summary>
        private double mStandartSignalValue;
        private double mPercentUrv;
        private double mError;
        /// <summary>
        /// Moment from which the ready delay is counted; every tick on which the input controller
        /// is not ready resets it, and an automatic fix resets it too.
        /// </summary>
        private DateTime TimeStartReady;
        /// <summary>
        /// True while the fix branch of OnClick is running; an automatic fix is started only when
        /// it is false, and the catch block resets it so a failed fix cannot block later ones.
        /// </summary>
        private bool mFixing;
        /// <summary>
        /// Library object that supplies the point table, the check settings, the devices and the
        /// stored readings.
        /// </summary>
        private Transducer mLibObject;
        private SignalDirectionTracker mDirTracker;

        /// <summary>
        /// Non-null only while a zeroing thread exists; the thread clears it itself under
        /// mSetZeroLocker.
        /// </summary>
        private Thread mSetZeroThread;
        /// <summary>
        /// Guards mSetZeroThread for the button handler, the zeroing thread and BeforeDisposing.
        /// </summary>
        private object mSetZeroLocker;
        #endregion

        #region Component designer methods
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Called whatever the disposing flag is, so the timer is stopped and a zeroing thread
            // is waited for on every dispose path.
            BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify 
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tlp1 = new System.Windows.Forms.TableLayoutPanel();
            this.label16 = new System.Windows.Forms.Label();
            this.lPressureMeasured = new System.Windows.Forms.Label();
            this.tbPressureMeasured = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.tbPressureTransducer = new System.Windows.Forms.TextBox();
            this.tbTransducerSignal = new System.Windows.Forms.TextBox();
            this.tbPercentUrv = new System.Windows.Forms.TextBox();
            this.lPressureTransducer = new System.Windows.Forms.Label();
            this.lTransducerSignal = new System.Windows.Forms.Label();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.bFixPoint = new System.Windows.Forms.Button();
            this.bSetZero = new System.Windows.Forms.Button();
            this.lLastCheckSave = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lMeasuredValues = new System.Windows.Forms.Label();
            this.lTitleValues = new System.Windows.Forms.Label();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.tlp1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp1
            // 
            this.tlp1.ColumnCount = 5;
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.Controls.Add(this.label16, 0, 0);
            this.tlp1.Controls.Add(this.lPressureMeasured, 2, 0);
            this.tlp1.Controls.Add(this.tbPressureMeasured, 1, 0);
            this.tlp1.Controls.Add(this.label18, 0, 1);
            this.tlp1.Controls.Add(this.label20, 0, 3);
            this.tlp1.Controls.Add(this.tbPressureTransducer, 1, 1);
            this.tlp1.Controls.Add(this.tbTransducerSignal, 1, 2);
            this.tlp1.Controls.Add(this.tbPercentUrv, 1, 3);
            this.tlp1.Controls.Add(this.lPressureTransducer, 2, 1);
            this.tlp1.Controls.Add(this.lTransducerSignal, 2, 2);
            this.tlp1.Controls.Add(this.dgvPoints, 0, 6);
            this.tlp1.Controls.Add(this.bFixPoint, 3, 5);
            this.tlp1.Controls.Add(this.bSetZero, 4, 5);
            this.tlp1.Controls.Add(this.lLastCheckSave, 0, 5);
            this.tlp1.Controls.Add(this.tableLayoutPanel1, 3, 0);
            this.tlp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp1.Location = new System.Drawing.Point(0, 0);
            this.tlp1.Name = "tlp1";
            this.tlp1.RowCount = 7;
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.Size = new System.Drawing.Size(845, 481);
            this.tlp1.TabIndex = 4;
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 6);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(110, 13);
            this.label16.TabIndex = 1;
            this.label16.Text = "Показания эталона:";
            // 
            // lPressureMeasured
            // 
            this.lPressureMeasured.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lPressureMeasured.AutoSize = true;
            this.lPressureMeasured.Location = new System.Drawing.Point(351, 6);
            this.lPressureMeasured.Name = "lPressureMeasured";
            this.lPressureMeasured.Size = new System.Drawing.Size(27, 13);
            this.lPressureMeasured.TabIndex = 1;
            this.lPressureMeasured.Text = "кПа";
            // 
            // tbPressureMeasured
            // 
            this.tbPressureMeasured.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPressureMeasured.Location = new System.Drawing.Point(119, 3);
            this.tbPressureMeasured.Name = "tbPressureMeasured";
            this.tbPressureMeasured.Size = new System.Drawing.Size(226, 20);
            this.tbPressureMeasured.TabIndex = 0;
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 45);
            this.label18.Name = "label18";
            this.tlp1.SetRowSpan(this.label18, 2);
            this.label18.Size = new System.Drawing.Size(110, 13);
            this.label18.TabIndex = 1;
            this.label18.Text = "Показания датчика:";
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 84);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(110, 13);
            this.label20.TabIndex = 1;
            this.label20.Text = "%ВПИ:";
            // 
            // tbPressureTransducer
            // 
            this.tbPressureTransducer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPressureTransducer.Location = new System.Drawing.Point(119, 29);
            this.tbPressureTransducer.Name = "tbPressureTransducer";
            this.tbPressureTransducer.Size = new System.Drawing.Size(226, 20);
            this.tbPressureTransducer.TabIndex = 0;
            // 
            // tbTransducerSignal
            // 
            this.tbTransducerSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTransducerSignal.Location = new System.Drawing.Point(119, 55);
            this.tbTransducerSignal.Name = "tbTransducerSignal";
            this.tbTransducerSignal.Size = new System.Drawing.Size(226, 20);
            this.tbTransducerSignal.TabIndex = 0;
            // 
            // tbPercentUrv
            // 
            this.tbPercentUrv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPercentUrv.Location = new System.Drawing.Point(119, 81);
            this.tbPercentUrv.Name = "tbPercentUrv";
            this.tbPercentUrv.Size = new System.Drawing.Size(226, 20);
            this.tbPercentUrv.TabIndex = 0;
            // 
            // lPressureTransducer
            // 
            this.lPressureTransducer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lPressureTransducer.AutoSize = true;
            this.lPressureTransducer.Location = new System.Drawing.Point(351, 32);
            this.lPressureTransducer.Name = "lPressureTransducer";
            this.lPressureTransducer.Size = new System.Drawing.Size(27, 13);
            this.lPressureTransducer.TabIndex = 1;
            this.lPressureTransducer.Text = "кПа";
            // 
            // lTransducerSignal
            // 
            this.lTransducerSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lTransducerSignal.AutoSize = true;
            this.lTransducerSignal.Location = new System.Drawing.Point(351, 58);
            this.lTransducerSignal.Name = "lTransducerSignal";
            this.lTransducerSignal.Size = new System.Drawing.Size(27, 13);
            this.lTransducerSignal.TabIndex = 1;
            this.lTransducerSignal.Text = "мА";
            // 
            // dgvPoints
            // 
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tlp1.SetColumnSpan(this.dgvPoints, 5);
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPoints.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPoints.Location = new System.Drawing.Point(3, 154);
            this.dgvPoints.Name = "dgvPoints";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvPoints.Size = new System.Drawing.Size(839, 324);
            this.dgvPoints.TabIndex = 4;
            this.dgvPoints.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvPoints_KeyDown);
            // 
            // bFixPoint
            // 
            this.bFixPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bFixPoint.AutoSize = true;
            this.bFixPoint.BackColor = System.Drawing.Color.Transparent;
            this.bFixPoint.Cursor = System.Windows.Forms.Cursors.Default;
            this.bFixPoint.Location = new System.Drawing.Point(384, 125);
            this.bFixPoint.Name = "bFixPoint";
            this.bFixPoint.Size = new System.Drawing.Size(226, 23);
            this.bFixPoint.TabIndex = 3;
            this.bFixPoint.Text = "Зафиксировать точку";
            this.bFixPoint.UseVisualStyleBackColor = true;
            this.bFixPoint.Click += new System.EventHandler(this.OnClick);
            // 
            // bSetZero
            // 
            this.bSetZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetZero.AutoSize = true;
            this.bSetZero.BackColor = System.Drawing.Color.Transparent;
            this.bSetZero.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetZero.Location = new System.Drawing.Point(616, 125);
            this.bSetZero.Name = "bSetZero";
            this.bSetZero.Size = new System.Drawing.Size(226, 23);
            this.bSetZero.TabIndex = 3;
            this.bSetZero.Text = "Обнулить модуль";
            this.bSetZero.UseVisualStyleBackColor = true;
            this.bSetZero.Click += new System.EventHandler(this.OnClick);
            // 
            // lLastCheckSave
            // 
            this.lLastCheckSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lLastCheckSave.AutoSize = true;
            this.tlp1.SetColumnSpan(this.lLastCheckSave, 3);
            this.lLastCheckSave.Location = new System.Drawing.Point(3, 130);
            this.lLastCheckSave.Name = "lLastCheckSave";
            this.lLastCheckSave.Size = new System.Drawing.Size(375, 13);
            this.lLastCheckSave.TabIndex = 1;
            this.lLastCheckSave.Text = "Поверка сохранится автоматически после заполнения таблицы";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Black;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tlp1.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lMeasuredValues, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lTitleValues, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(384, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tlp1.SetRowSpan(this.tableLayoutPanel1, 5);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(458, 116);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // lMeasuredValues
            // 
            this.lMeasuredValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lMeasuredValues.AutoSize = true;
            this.lMeasuredValues.BackColor = System.Drawing.Color.Black;
            this.lMeasuredValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lMeasuredValues.ForeColor = System.Drawing.Color.Lime;
            this.lMeasuredValues.Image = global::ServiceApplication.Devices.Transducer.Properties.Resources.transducer;
            this.lMeasuredValues.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.lMeasuredValues.Location = new System.Drawing.Point(232, 0);
            this.lMeasuredValues.Name = "lMeasuredValues";
            this.lMeasuredValues.Size = new System.Drawing.Size(223, 116);
            this.lMeasuredValues.TabIndex = 1;
            this.lMeasuredValues.Text = "0.000 кПа\r\n4.000 мА v\r\n0.000 кПа ^\r\n0.00%";
            this.lMeasuredValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lTitleValues
            // 
            this.lTitleValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lTitleValues.AutoSize = true;
            this.lTitleValues.BackColor = System.Drawing.Color.Black;
            this.lTitleValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lTitleValues.ForeColor = System.Drawing.Color.Lime;
            this.lTitleValues.Location = new System.Drawing.Point(3, 0);
            this.lTitleValues.Name = "lTitleValues";
            this.lTitleValues.Size = new System.Drawing.Size(223, 116);
            this.lTitleValues.TabIndex = 1;
            this.lTitleValues.Text = "Pизм\r\nIдатч\r\nPдатч\r\nПогрешность";
            this.lTitleValues.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 1000;
            this.timerUpdate.Tick += new System.EventHandler(this.OnClick);
            // 
            // CheckControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tlp1);
            this.Name = "CheckControl";
            this.Size = new System.Drawing.Size(845, 481);
            this.tlp1.ResumeLayout(false);
            this.tlp1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса CheckControl.
        /// </summary>
        /// <param name="libObject">
        /// Поверяемый библиотечный объект.
        /// </param>
        public CheckControl(Transducer libObject)
        {
            // Must run first, because the rest of the constructor configures controls that it
            // creates.
            InitializeComponent();

            // The locker is created before the timer or the zero button can use it.
            this.mSetZeroLocker = new object();

            this.mLibObject = libObject;

              // Takes the first subrange element anywhere in the series document; its child nodes
              // hold the check points in load order, as invariant-culture numbers.
              System.Xml.XmlNode drLoadPointList = this.mLibObject.Pmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//subrange");
              // The back flag decides whether a descending pass is appended after the ascending
              // one.
              bool back = Convert.ToBoolean(mLibObject.Pmeas.XmlLoadSeries.SelectSingleNode("data/range").Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);
              // Running id shared by both passes, so ids stay consecutive across the whole table.
              int i = 0;
              // Existing rows are dropped so the table always reflects the current load series.
              this.mLibObject.TablePoints.Clear();
              for (int nCount = 0; nCount < drLoadPointList.ChildNodes.Count; nCount++)
              {
              // Each row gets its id and point value; the five measured fields start as DBNull
              // until a point is fixed.
              this.mLibObject.TablePoints.Rows.Add(i++,
              Convert.ToDouble(drLoadPointList.ChildNodes[nCount].InnerText, System.Globalization.CultureInfo.InvariantCulture),
              DBNull.Value,
              DBNull.Value,
              DBNull.Value,
              DBNull.Value,
              DBNull.Value);
              }
              if (back)
              {
              // Starting at Count-2 skips the top point, so it is measured once. Example: points
              // 0, 25, 50, 75, 100 give ids 0–4 ascending, then 75, 50, 25, 0 as ids 5–8. Every
              // other point appears twice, which the variation code relies on.
              for (int nCount = drLoadPointList.ChildNodes.Count - 2; nCount >= 0; nCount--)
              {
              this.mLibObject.TablePoints.Rows.Add(i++,
              Convert.ToDouble(drLoadPointList.ChildNodes[nCount].InnerText, System.Globalization.CultureInfo.InvariantCulture),
              DBNull.Value,
              DBNull.Value,
              DBNull.Value,
              DBNull.Value,
              DBNull.Value);
              }
              }

            HartUnits units = this.mLibObject.CheckData.CommonInfo.Units;
            // The signal unit is milliamperes when the Current flag is set and volts otherwise;
            // the grid headers and the labels use this rule.
            HartUnits signalUnits = (this.mLibObject.SignalType & TransducerSignalType.Current) == TransducerSignalType.Current ? HartUnits.milliamperes : HartUnits.volts;
              // With auto-generation off, only the columns added below appear, each mapped to a
              // table column by DataPropertyName.
              this.dgvPoints.AutoGenerateColumns = false;
              // The handler is attached before any column is added, so it runs for every column
              // below.
              this.dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
              // One template column is reconfigured and cloned for each grid column, and its
              // settings carry over to later clones unless overwritten. ReadOnly stays true for
              // id, point and standartValue. The standartValue format is inherited by
              // standartSignal and electricValue unless their table columns carry a "format"
              // extended property.
              DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
              column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

              column.DataPropertyName = "id";
              column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
              column.HeaderText = "Id";
              column.Name = column.DataPropertyName;
              column.ReadOnly = true;
              column.SortMode = DataGridViewColumnSortMode.NotSortable;
              // The clone is what gets added, so later changes to the template do not alter
              // columns that are already in the grid.
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "point";
              column.HeaderText = "Поверочная точка, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units);
              column.Name = column.DataPropertyName;
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "standartValue";
              column.HeaderText = "Показания эталона, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units);
              column.Name = column.DataPropertyName;
              // The number of decimals depends on the range span; a span of 100 gives "0.0000"
              // (see GetNumberFormat).
              column.DefaultCellStyle.Format = GetNumberFormat(this.mLibObject.Pmeas.URV - this.mLibObject.Pmeas.LRV, 6);
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "standartSignal";
              // An explicit format stored on the table column takes precedence over the inherited
              // one.
              if (this.mLibObject.TablePoints.Columns["standartSignal"].ExtendedProperties.Contains("format"))
              {
              column.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["standartSignal"].ExtendedProperties["format"]);
              }
              column.HeaderText = "Расч. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(signalUnits);
              column.Name = column.DataPropertyName;
              // From here on the template is editable, so electricValue, error and variation are
              // editable as well.
              column.ReadOnly = false;
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "electricValue";
              if (this.mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties.Contains("format"))
              {
              column.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties["format"]);
              }
              // For HART devices this column holds the digital pressure reading, in pressure
              // units, instead of a measured electrical signal.
              if (DeviceHART.IsHart(this.mLibObject))
              {
              column.HeaderText = "Показания HART, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Pmeas.UsedUnits);
              }
              else
              {
              column.HeaderText = "Изм. вых. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(signalUnits);
              }
              column.Name = column.DataPropertyName;
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "error";
              // The format is reset to empty so that error and variation do not inherit the signal
              // format.
              column.DefaultCellStyle.Format = string.Empty;
            column.HeaderText = "Погрешность, %";
            column.Name = column.DataPropertyName;
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

              column.DataPropertyName = "variation";
              column.HeaderText = "Вариация, %";
              column.Name = column.DataPropertyName;
              this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            
              // The grid is bound only after its columns exist, so the binding uses the manual
              // column mapping.
              this.dgvPoints.DataSource = this.mLibObject.TablePoints;
              // From now on, every tick calls OnClick with timerUpdate as the sender.
              timerUpdate.Start();


            this.lPressureMeasured.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Pmeas.UsedUnits);
            this.lPressureTransducer.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Pmeas.UsedUnits);
            lTransducerSignal.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString((this.mLibObject.SignalType & TransducerSignalType.Current) == TransducerSignalType.Current ? HartUnits.milliamperes : HartUnits.volts);

            // For HART devices the second line of the big display shows a HART status instead of a
            // signal, so its title is blanked.
            if (DeviceHART.IsHart(this.mLibObject))
            {
                this.lTitleValues.Text = "Pизм\r\n\r\nPдатч\r\nПогрешность";
            }

            // HART devices have no analog signal to display, so the signal box is disabled.
            tbTransducerSignal.Enabled = !((this.mLibObject.SignalType & TransducerSignalType.HART) == TransducerSignalType.HART);

            // Zeroing is offered only when the input measurer reports the Zero ability.
            this.bSetZero.Enabled = ((this.mLibObject.CheckStateData.InputSignalMeasurer.Abilities & DeviceAbilities.Zero) == DeviceAbilities.Zero);


            this.mFixing = false;
            this.TimeStartReady = DateTime.Now;
            this.bFixPoint.Enabled = false;
            // Starting from 0 means the first tick shows an Up arrow whenever the reference
            // pressure exceeds the dead band, e.g. above 0.1 for a 0–100 range.
            this.mPressureValuePrevious = 0;
            mDirTracker = new SignalDirectionTracker();
        }


        /// <summary>
        /// Stops the timer first so that no further tick runs. It then waits up to five seconds for
        /// a zeroing thread and aborts the thread if it is still alive.
        /// </summary>
        private void BeforeDisposing()
        {
            timerUpdate.Stop();
            lock (mSetZeroLocker)
            {
                if (mSetZeroThread != null)
                {
                    mSetZeroThread.Join(5000);
                    if (mSetZeroThread.IsAlive)
                    {
                        mSetZeroThread.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Обрабочик срабатывания таймера, обработки нажатия кнопок.
        /// </summary>
        /// <param name="sender">
        /// Объект отправитель.
        /// </param>
        /// <param name="e">
        /// Аргументы события.
        /// </param>
        /// <remarks>
        /// Таймер срабатывает для перериодической обработки результатов поверки.
        /// Нажатием кнопок производится фиксирование контрольных точек.
        /// </remarks>
        private void OnClick(object sender, EventArgs e)
        {
            // Any exception is logged and clears mFixing, so the next tick keeps running normally.
            try
            {
                if (sender == timerUpdate)
                {
                    // Readings are refreshed only when an input measurer exists; the ready-delay
                    // logic below runs on every tick regardless.
                    if (this.mLibObject.CheckStateData.InputSignalMeasurer != null)
                    {
                        Variable variable = this.mLibObject.StoredPressure;

                        // This initial value is always overwritten by one of the two branches
                        // below.
                        HartUnits signalUnits = HartUnits.Special;

                        if ((this.mLibObject.SignalType & TransducerSignalType.Current) == TransducerSignalType.Current)
                        {
                            signalUnits = HartUnits.milliamperes;
                        }
                        else
                        {
                            signalUnits = HartUnits.volts;
                        }
                        

                        mTransducerSignalValue = this.mLibObject.StoredSignal.SubValues["Value"].Value;

                        // The reference pressure is converted from the variable's own units into
                        // Pmeas.UsedUnits, the unit shown next to the text boxes.
                        double pressureValue = UnitsConvertor.Convert(variable.SubValues["Value"].Value, variable.UsedUnits, this.mLibObject.Pmeas.UsedUnits);

                        mPressureValue = pressureValue;

                        // The dead band is 0.1% of the check range. Example: LRV 0, URV 100 gives
                        // d = 0.1. A move from 50.00 to 50.05 shows no arrow, while a move to
                        // 50.20 shows Up.
                        double d = 0.001*(this.mLibObject.CheckData.CommonInfo.URV - this.mLibObject.CheckData.CommonInfo.LRV);
                        if (mPressureValue - mPressureValuePrevious < -d)
                        {
                            mDirTracker.Dir = SignalDirectionTracker.Direction.Down;
                        }
                        else
                        {
                            if (mPressureValue - mPressureValuePrevious > d)
                            {
                                mDirTracker.Dir = SignalDirectionTracker.Direction.Up;
                            }
                            else
                            {
                                mDirTracker.Dir = SignalDirectionTracker.Direction.None;
                            }
                        }
                        
                        // Updated on every tick, so the arrow reflects the change over the last
                        // timer interval only.
                        mPressureValuePrevious = mPressureValue;

                        if ((this.mLibObject.SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
                        {
                            // The HART value is converted only when it carries a pressure unit;
                            // Unknown, milliamperes or volts are taken as already being in display
                            // units.
                            if (this.mLibObject.StoredSignal.UsedUnits != HartUnits.Unknown &&
                                this.mLibObject.StoredSignal.UsedUnits != HartUnits.milliamperes &&
                                this.mLibObject.StoredSignal.UsedUnits != HartUnits.volts)
                            {
                                mTransducerPressureValue = UnitsConvertor.Convert(this.mLibObject.StoredSignal.SubValues["Value"].Value, this.mLibObject.StoredSignal.UsedUnits, this.mLibObject.Pmeas.UsedUnits);
                            }
                            else
                            {
                                mTransducerPressureValue = this.mLibObject.StoredSignal.SubValues["Value"].Value;
                            }
                            // For HART devices the error compares two pressures over the check
                            // range.
                            mError = MathTransducer.Error(mPressureValue, mTransducerPressureValue, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV);
                        }
                        else
                        {
                            // For analog devices the transducer pressure is derived from the
                            // measured signal, and the expected signal from the reference
                            // pressure. Both use the signal end values and the check range.
                            mTransducerPressureValue = MathTransducer.Signal2Pressure(mTransducerSignalValue, this.mLibObject.FirstSignalValue, this.mLibObject.LastSignalValue, this.mLibObject.CheckData.CommonInfo.LRV, this.mLibObject.CheckData.CommonInfo.URV);
                            mStandartSignalValue = MathTransducer.Pressure2Signal(mPressureValue, this.mLibObject.FirstSignalValue, this.mLibObject.LastSignalValue, this.mLibObject.CheckData.CommonInfo.LRV, this.mLibObject.CheckData.CommonInfo.URV);
                            mError = MathTransducer.Error(mPressureValue, mTransducerSignalValue, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV, this.mLibObject.LastSignalValue, this.mLibObject.FirstSignalValue);
                        }

                        this.tbPressureMeasured.Text = string.Format("{0:F3}", mPressureValue);
                        this.tbPressureTransducer.Text = string.Format("{0:F3}", mTransducerPressureValue);

                        if ((this.mLibObject.SignalType & TransducerSignalType.HART) != TransducerSignalType.HART)
                        {
                            this.tbTransducerSignal.Text = string.Format("{0:F3}", mTransducerSignalValue);
                        }

                        // Percent of range from the transducer pressure. Example: LRV 0, URV 250
                        // and a transducer pressure of 62.5 give 25.000.
                        mPercentUrv = 100 * (mTransducerPressureValue - this.mLibObject.CheckData.CommonInfo.LRV) / (this.mLibObject.CheckData.CommonInfo.URV - this.mLibObject.CheckData.CommonInfo.LRV);
                        this.tbPercentUrv.Text = string.Format("{0:F3}", mPercentUrv);

                        switch (mDirTracker.Dir)
                        {   
                            case SignalDirectionTracker.Direction.Up:
                                {
                                    lMeasuredValues.Image = global::ServiceApplication.Devices.Transducer.Properties.Resources.arrow_up;
                                    break;
                                }
                            case SignalDirectionTracker.Direction.Down:
                                {
                                    lMeasuredValues.Image = global::ServiceApplication.Devices.Transducer.Properties.Resources.arrow_down;
                                    break;
                                }
                            case SignalDirectionTracker.Direction.None:
                            default:
                                {
                                    lMeasuredValues.Image = null;
                                    break;
                                }
                        }

                        // For HART devices the second display line is "HART", or an error note
                        // when the stored signal is in an error state; analog devices replace it
                        // with the signal and its unit.
                        string  format = "HART";
                        if (this.mLibObject.StoredSignal.ErrorState)
                        {
                            format = " HART: ошибка!";
                        }

                        if ((this.mLibObject.SignalType & TransducerSignalType.HART) != TransducerSignalType.HART)
                        {
                            format = string.Format("{0:F3} {1}", mTransducerSignalValue, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(signalUnits));
                        }

                        // The display has four lines: reference pressure in Pmeas units, the
                        // signal or HART line, transducer pressure in check-data units, and the
                        // error with five decimals.
                        this.lMeasuredValues.Text = string.Format("{0:F3} {1}\n" + format + "\n{2:F3} {3}\n{4:F5} %", mPressureValue,
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Pmeas.UsedUnits),
                            mTransducerPressureValue,
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.CheckData.CommonInfo.Units),
                            mError);
                    }

                    // The ready timestamp is reset on every tick while the controller is not
                    // ready, so the delay counts from the most recent time it became ready.
                    if (!this.mLibObject.CheckStateData.InputSignalController.Ready)
                    {
                        TimeStartReady = DateTime.Now;
                    }

                    // Fixing is offered only while the check is reading data and the controller
                    // has an Enum set.
                    if (this.mLibObject.CheckStateData.InputSignalController.Enum != null && this.mLibObject.State == CurrentCheckState.ReadData)
                    {
                        TimeSpan TimeDelta = DateTime.Now - TimeStartReady;
                        // Example: ReadyDelay 10 with 4.3 s elapsed takes the else branch and
                        // shows "(6)", because 5.7 is rounded.
                        if (TimeDelta > TimeSpan.FromSeconds(this.mLibObject.CheckStateData.ReadyDelay))
                        {
                            bFixPoint.Text = "Зафиксировать точку";
                            bFixPoint.Enabled = true;

                            // In autocheck with a computer-controlled controller the button stays
                            // disabled. The timer restarts the delay and redirects this call into
                            // the fix branch, unless a fix is already in progress.
                            if (this.mLibObject.CheckStateData.Autocheck && (this.mLibObject.CheckStateData.InputSignalController.Abilities & DeviceAbilities.ComputerControlled) == DeviceAbilities.ComputerControlled)
                            {
                                bFixPoint.Enabled = false;
                                if (!mFixing)
                                {
                                    TimeStartReady = DateTime.Now;
                                    sender = bFixPoint;
                                }
                            }
                        }
                        else
                        {
                            bFixPoint.Enabled = false;
                            bFixPoint.Text = string.Format("Зафиксировать точку ({0})", Math.Round(this.mLibObject.CheckStateData.ReadyDelay - TimeDelta.TotalSeconds));
                        }
                    }


                    // DateTime.MinValue means nothing has been saved yet, so the default hint text
                    // stays.
                    if (this.mLibObject.LastCheckSave > DateTime.MinValue)
                    {
                        this.lLastCheckSave.Text = string.Format("Последнее сохранение поверки: {0}", this.mLibObject.LastCheckSave);
                    }
                }

                if (sender == bFixPoint)
                {
                    mFixing = true;

                    // The grid's current row is the one filled; SetControlValue moves it to the
                    // row matching the load point.
                    if (dgvPoints.CurrentRow != null)
                    {
                        DataRowView row = dgvPoints.CurrentRow.DataBoundItem as DataRowView;
                        // In manual mode, overwriting an already fixed row needs confirmation, and
                        // Cancel aborts the fix. Autocheck overwrites without asking.
                        if (row != null && 
                            row["standartValue"] != DBNull.Value && 
                            !this.mLibObject.CheckStateData.Autocheck &&
                            MessageBox.Show(this.mLibObject.HostWindow.Win, "Текущая точка уже зафиксирована. Перезаписать результаты измерений?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        {
                            row = null;
                        }
                        
                        if (row != null)
                        {
                            // This blocks the UI thread for 100 ms; the values written below still
                            // come from the fields set on the last tick.
                            if (this.mLibObject.CheckStateData.OutputSignalMeasurer != null)
                            {
                                Thread.Sleep(100);
                            }

                            DataRow r = row.Row;

                            r["standartValue"] = Math.Round(this.mPressureValue, 3);

                            // HART rows store the transducer pressure as electricValue and leave
                            // standartSignal untouched; analog rows store both signals.
                            if ((this.mLibObject.SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
                            {
                                r["electricValue"] = Math.Round(this.mTransducerPressureValue, 4);
                                r["error"] = Math.Round(MathTransducer.Error(mPressureValue , mTransducerPressureValue, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV), 3);
                            }
                            else
                            {
                                r["standartSignal"] = Math.Round(this.mStandartSignalValue, 4);
                                r["electricValue"] = Math.Round(this.mTransducerSignalValue, 4);
                                r["error"] = Math.Round(MathTransducer.Error(mPressureValue, mTransducerSignalValue, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV, this.mLibObject.LastSignalValue, this.mLibObject.FirstSignalValue), 3);
                            }

                            double d = Convert.ToDouble(r["point"]);
                            // Rows with the same point value are ordered by id, so on a back-swing
                            // table the ascending row comes first and the descending one second.
                            DataRow[] sameRows = this.mLibObject.TablePoints.Select(string.Format("point = '{0}'", d), "id asc");
                            // Variation is computed only when the row just fixed is the descending
                            // one of the pair.
                            if (sameRows.Length == 2 && sameRows[1] == r)
                            {
                                object electric0 = sameRows[0]["electricValue"];
                                object electric1 = sameRows[1]["electricValue"];

                                object standart0 = sameRows[0]["standartValue"];
                                object standart1 = sameRows[1]["standartValue"];

                                object error0 = sameRows[0]["error"];
                                object error1 = sameRows[1]["error"];

                                // Missing values count as 0, so variation is still computed when
                                // the ascending row has not been fixed.
                                double electric0d = Convert.ToDouble(electric0 == DBNull.Value ? 0 : electric0);
                                double electric1d = Convert.ToDouble(electric1 == DBNull.Value ? 0 : electric1);
                                double standart0d = Convert.ToDouble(standart0 == DBNull.Value ? 0 : standart0);
                                double standart1d = Convert.ToDouble(standart1 == DBNull.Value ? 0 : standart1);
                                double error0d = Convert.ToDouble(error0 == DBNull.Value ? 0 : error0);
                                double error1d = Convert.ToDouble(error1 == DBNull.Value ? 0 : error1);

                                double variation = 0;

                                // The method flags are checked in order ByErrorDifference, ByChecking,
                                // ByStandart, so the first one set wins. If none is set, variation
                                // stays 0. Example for ByErrorDifference: errors 0.12 and -0.05 give a
                                // stored variation of 0.17.
                                if ((this.mLibObject.CheckData.ConditionInfo.CheckMethod & CheckMethod.ByErrorDifference) == CheckMethod.ByErrorDifference)
                                {
                                    variation = error0d - error1d;
                                }
                                else if ((this.mLibObject.CheckData.ConditionInfo.CheckMethod & CheckMethod.ByChecking) == CheckMethod.ByChecking)
                                {
                                    // ByChecking compares the two electrical values using the
                                    // signal end values.
                                    variation = MathTransducer.Variation(electric0d, electric1d, this.mLibObject.LastSignalValue, this.mLibObject.FirstSignalValue);
                                }
                                else if ((this.mLibObject.CheckData.ConditionInfo.CheckMethod & CheckMethod.ByStandart) == CheckMethod.ByStandart)
                                {
                                    // ByStandart compares the two reference readings using the
                                    // check range.
                                    variation = MathTransducer.Variation(standart0d, standart1d, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV);
                                }

                                // Stored as an absolute value, so the order of the two rows does
                                // not change the sign.
                                r["variation"] = Math.Abs(Math.Round(variation, 3));
                            }
                            else if (sameRows.Length == 1)
                            {
                                // A point that appears once, such as the top point of a back-swing
                                // table, always gets a variation of 0.
                                sameRows[0]["variation"] = 0;
                            }

                            // Receives the grid row, not the data row.
                            this.mLibObject.ValidateRow(dgvPoints.CurrentRow);

                            // Rows that still lack an error are the unfixed ones; an empty result
                            // means every point is done.
                            sameRows = this.mLibObject.TablePoints.Select("error is null");

                            if (sameRows.Length == 0)
                            {
                                // When the table is complete, the input controller is aborted
                                // before the check is saved.
                                this.mLibObject.CheckStateData.InputSignalController.Abort();
                                this.mLibObject.SaveCheck();
                            }

                            // Called after every fix, with the completion flag, the fixed point
                            // value and the Pmeas units.
                            this.mLibObject.CallPointFixed(sameRows.Length == 0, d, this.mLibObject.Pmeas.UsedUnits);
                        }
                    }
                    // Cleared once the fix finishes; the outer catch clears it on failure.
                    mFixing = false;
                }

                if (sender == bSetZero)
                {
                    lock (this.mSetZeroLocker)
                    {
                        // Only one zeroing thread can exist; clicks while one is running are
                        // ignored.
                        if (this.mSetZeroThread == null)
                        {
                            this.mSetZeroThread = new Thread(() =>
                                {
                                    try
                                    {
                                        // Zeroing happens only when the pressure measurer is
                                        // obtained within the wait, and it is always released
                                        // afterwards.
                                        if (this.mLibObject.CheckStateData.WaitPressureMeasurer(3000, this.mLibObject.PluginInfo.Name))
                                        {
                                            try
                                            {
                                                // Обнуление измерителя входного сигнала - давления.
                                                this.mLibObject.CheckStateData.InputSignalMeasurer.SetZero(Variable.PressureId);
                                            }
                                            finally
                                            {
                                                this.mLibObject.CheckStateData.ReleasePressureMeasurer();
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions on the worker thread are logged here, because
                                        // the handler's outer catch does not cover this thread.
                                        EventLogger.Instance.Log(ex);
                                    }
                                    finally
                                    {
                                        // The field is cleared under the lock so that a later
                                        // click can start a new zeroing thread.
                                        lock (this.mSetZeroLocker)
                                        {
                                            this.mSetZeroThread = null;
                                        }
                                    }
                                });

                            this.mSetZeroThread.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                mFixing = false;
            }
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the grid's data error in a dialog owned by the host window.
            MessageBox.Show(this.mLibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Makes the grid row whose point is nearest to the given load point the current row. When
        /// the series swings back, the middle row is always a candidate, rows after it only when
        /// reverse is set, and rows before it only when it is not. Example: with 9 rows the middle
        /// is index 4, and point 50 with reverse set selects row 6.
        /// </summary>
        internal void SetControlValue(LoadPoint point, bool reverse)
        {
            System.Xml.XmlDocument doc = mLibObject.Pmeas.XmlLoadSeries;
            System.Xml.XmlNode nodeRange = doc.SelectSingleNode("//range");
            if (nodeRange != null)
            {
                // When the range has no back attribute, a back swing is assumed.
                bool backswing = true;
                if (nodeRange.Attributes["back"] != null)
                {
                    backswing = Convert.ToBoolean(nodeRange.Attributes["back"].Value);
                }

                // The load point is converted to the check-data units used by the point column.
                double loadPointValue = UnitsConvertor.Convert(point, this.mLibObject.CheckData.CommonInfo.Units).Value;

                // The comparison is strict, so on equal distances the earlier row wins.
                double min = double.MaxValue;
                int index = -1;

                foreach (DataGridViewRow row in this.dgvPoints.Rows)
                {
                    double value = Convert.ToDouble(row.Cells["point"].Value);
                    if (backswing)
                    {
                        if (row.Index == dgvPoints.Rows.Count / 2)
                        {
                            if (min > Math.Abs(loadPointValue - value))
                            {
                                min = Math.Abs(loadPointValue - value);
                                index = row.Index;
                            }

                        }
                        else if (row.Index > dgvPoints.Rows.Count / 2)
                        {
                            if (reverse && min > Math.Abs(loadPointValue - value))
                            {
                                min = Math.Abs(loadPointValue - value);
                                index = row.Index;
                            }
                        }
                        else
                        {
                            if (!reverse && min > Math.Abs(loadPointValue - value))
                            {
                                min = Math.Abs(loadPointValue - value);
                                index = row.Index;
                            }
                        }

                    }
                    else
                    {
                        if (min > Math.Abs(loadPointValue - value))
                        {
                            min = Math.Abs(loadPointValue - value);
                            index = row.Index;
                        }
                    }
                }

                // With no rows the index stays -1 and the selection is left unchanged.
                if (index >= 0)
                {
                    // Setting a cell in column 0 makes that row the CurrentRow that the fix branch
                    // reads.
                    this.dgvPoints.CurrentCell = dgvPoints[0, index];
                }
            }
        }

        /// <summary>
        /// On Delete, after confirmation, this clears the measured cells of the selected rows
        /// instead of removing the rows.
        /// </summary>
        private void dgvPoints_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Marking the key as handled keeps the grid from processing Delete itself.
                e.Handled = true;
                if (this.dgvPoints.SelectedRows != null)
                {
                    if (MessageBox.Show(this.mLibObject.HostWindow.Win, "Вы действительно хотите удалить?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Cancel)
                    {
                        foreach (DataGridViewRow row in this.dgvPoints.SelectedRows)
                        {
                            try
                            {
                                // Clearing these five cells puts the row back in the unfixed
                                // state, so the completion check treats it as open again.
                                dgvPoints["standartSignal", row.Index].Value = DBNull.Value;
                                dgvPoints["electricValue", row.Index].Value = DBNull.Value;
                                dgvPoints["standartValue", row.Index].Value = DBNull.Value;
                                dgvPoints["error", row.Index].Value = DBNull.Value;
                                dgvPoints["variation", row.Index].Value = DBNull.Value;

                                // Error texts on the cleared cells are removed as well, so no
                                // stale marks remain.
                                dgvPoints["standartSignal", row.Index].ErrorText = string.Empty;
                                dgvPoints["electricValue", row.Index].ErrorText = string.Empty;
                                dgvPoints["standartValue", row.Index].ErrorText = string.Empty;
                                dgvPoints["error", row.Index].ErrorText = string.Empty;
                                dgvPoints["variation", row.Index].ErrorText = string.Empty;


                                // A check that is not in progress loses its result state after a
                                // clear. During the final check the state is left as it is.
                                if (this.mLibObject.State != CurrentCheckState.ReadData)
                                {
                                    this.mLibObject.State = CurrentCheckState.NotCompleted;
                                }
                            }
                            catch
                            {
                                // в том случае если ячейка не может быть очищена.
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a custom numeric format whose decimal count is digits minus ceil(log10|value|),
        /// never below 0, or 5 when value is 0. Example: 100 gives 6 − 2 = 4, so "0.0000"; 0.25
        /// gives 6 − 0 = 6 decimals.
        /// </summary>
        private string GetNumberFormat(double value, int digits)
        {
            int cntDigits = 5;
            double absValue = Math.Abs(value);

            if (absValue > 0)
            {
                int integralValue = Convert.ToInt32(Math.Ceiling(Math.Log10(absValue)));
                cntDigits = Math.Max(0, digits - integralValue);
            }

            return "0." + new string('0', cntDigits);
        }
    }
}
