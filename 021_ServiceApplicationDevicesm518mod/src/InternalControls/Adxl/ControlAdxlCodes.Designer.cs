using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.m518module.Classes.Options;
namespace ServiceApplication.Devices.m518module.InternalControls.Adxl
{
    partial class ControlAdxlCodes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Selroren518Module mLibObject;
        
        private MChart2.ChartSerie mSerieMonX;
        private MChart2.ChartSerie mSerieMonY;
        private MChart2.ChartSerie mSerieMonZ;
        private MChart2.ChartSerie mSerieMonCorrection;

        private System.Windows.Forms.GroupBox gbMonSettings;
        private System.Windows.Forms.NumericUpDown numMonitoringTimeDisplay;
        private System.Windows.Forms.Button bMonitoringStartStop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lMeasMonValues;
        private MChart2.MChartControl2 mChartMonXYZ;
        private System.Windows.Forms.Timer timerMonitor;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private MChart2.MChartControl2 mChartMonCorrection;

        private MonitorWorker mMonitor;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbMonSettings = new System.Windows.Forms.GroupBox();
            this.bMonitoringStartStop = new System.Windows.Forms.Button();
            this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.lMeasMonValues = new System.Windows.Forms.Label();
            this.mChartMonXYZ = new MChart2.MChartControl2();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mChartMonCorrection = new MChart2.MChartControl2();
            this.gbMonSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMonSettings
            // 
            this.gbMonSettings.Controls.Add(this.bMonitoringStartStop);
            this.gbMonSettings.Controls.Add(this.numMonitoringTimeDisplay);
            this.gbMonSettings.Controls.Add(this.label2);
            this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
            this.gbMonSettings.Name = "gbMonSettings";
            this.gbMonSettings.Size = new System.Drawing.Size(231, 78);
            this.gbMonSettings.TabIndex = 0;
            this.gbMonSettings.TabStop = false;
            this.gbMonSettings.Text = "Настройка";
            // 
            // bMonitoringStartStop
            // 
            this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
            this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonitoringStartStop.Location = new System.Drawing.Point(10, 45);
            this.bMonitoringStartStop.Name = "bMonitoringStartStop";
            this.bMonitoringStartStop.Size = new System.Drawing.Size(216, 23);
            this.bMonitoringStartStop.TabIndex = 2;
            this.bMonitoringStartStop.Text = "Запустить";
            this.bMonitoringStartStop.UseVisualStyleBackColor = true;
            this.bMonitoringStartStop.Click += new System.EventHandler(this.OnMonitorStartStopClick);
            // 
            // numMonitoringTimeDisplay
            // 
            this.numMonitoringTimeDisplay.Location = new System.Drawing.Point(109, 19);
            this.numMonitoringTimeDisplay.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
            this.numMonitoringTimeDisplay.Size = new System.Drawing.Size(116, 20);
            this.numMonitoringTimeDisplay.TabIndex = 1;
            this.numMonitoringTimeDisplay.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Интер. графика, с:";
            // 
            // lMeasMonValues
            // 
            this.lMeasMonValues.AutoSize = true;
            this.lMeasMonValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lMeasMonValues.Location = new System.Drawing.Point(240, 14);
            this.lMeasMonValues.Name = "lMeasMonValues";
            this.lMeasMonValues.Size = new System.Drawing.Size(38, 24);
            this.lMeasMonValues.TabIndex = 1;
            this.lMeasMonValues.Text = "0.0";
            // 
            // mChartMonXYZ
            // 
            this.mChartMonXYZ.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMonXYZ.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMonXYZ.BackColor = System.Drawing.Color.Transparent;
            this.mChartMonXYZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mChartMonXYZ.Location = new System.Drawing.Point(0, 0);
            this.mChartMonXYZ.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMonXYZ.Name = "mChartMonXYZ";
            this.mChartMonXYZ.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMonXYZ.ShowLegend = false;
            this.mChartMonXYZ.Size = new System.Drawing.Size(448, 218);
            this.mChartMonXYZ.TabIndex = 0;
            // 
            // timerMonitor
            // 
            this.timerMonitor.Interval = 200;
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(240, 41);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mChartMonXYZ);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.mChartMonCorrection);
            this.splitContainer1.Size = new System.Drawing.Size(448, 436);
            this.splitContainer1.SplitterDistance = 218;
            this.splitContainer1.TabIndex = 14;
            // 
            // mChartMonCorrection
            // 
            this.mChartMonCorrection.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMonCorrection.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMonCorrection.BackColor = System.Drawing.Color.Transparent;
            this.mChartMonCorrection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mChartMonCorrection.Location = new System.Drawing.Point(0, 0);
            this.mChartMonCorrection.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMonCorrection.Name = "mChartMonCorrection";
            this.mChartMonCorrection.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMonCorrection.ShowLegend = false;
            this.mChartMonCorrection.Size = new System.Drawing.Size(448, 214);
            this.mChartMonCorrection.TabIndex = 0;
            // 
            // ControlAdxlCodes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.gbMonSettings);
            this.Controls.Add(this.lMeasMonValues);
            this.Name = "ControlAdxlCodes";
            this.Size = new System.Drawing.Size(691, 480);
            this.gbMonSettings.ResumeLayout(false);
            this.gbMonSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
