using his_lib = ServiceApplication.Types;
using sys_lib = System;

namespace ServiceApplication.Devices.Roulette.Forms {
   partial class FormVirtualMeter {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.Windows.Forms.Label label1;
         System.Windows.Forms.Label label2;
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.rtbDistanceValue = new ServiceApplication.Types.RTrackBar();
         this.rtbInstability = new ServiceApplication.Types.RTrackBar();
         this.cbTop = new System.Windows.Forms.CheckBox();
         this.numDistanceValue = new System.Windows.Forms.NumericUpDown();
         this.numInstabilityValue = new System.Windows.Forms.NumericUpDown();
         this.timerInstability = new System.Windows.Forms.Timer(this.components);
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         label1 = new System.Windows.Forms.Label();
         label2 = new System.Windows.Forms.Label();
         this.tableLayoutPanel1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numDistanceValue)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numInstabilityValue)).BeginInit();
         this.SuspendLayout();
         // 
         // label1
         // 
         label1.Anchor = System.Windows.Forms.AnchorStyles.None;
         label1.AutoSize = true;
         label1.Location = new System.Drawing.Point(3, 37);
         label1.Name = "label1";
         label1.Size = new System.Drawing.Size(94, 13);
         label1.TabIndex = 0;
         label1.Text = "Нестабильность:";
         label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.toolTip.SetToolTip(label1, "Задание колебания данных относительно указанных значений");
         // 
         // label2
         // 
         label2.Anchor = System.Windows.Forms.AnchorStyles.None;
         label2.AutoSize = true;
         label2.Location = new System.Drawing.Point(17, 8);
         label2.Name = "label2";
         label2.Size = new System.Drawing.Size(66, 13);
         label2.TabIndex = 0;
         label2.Text = "Дистанция:";
         label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.toolTip.SetToolTip(label2, "Задание расстояния, измеренного виртуальной рулеткой");
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
         this.tableLayoutPanel1.ColumnCount = 4;
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
         this.tableLayoutPanel1.Controls.Add(this.rtbDistanceValue, 1, 0);
         this.tableLayoutPanel1.Controls.Add(label1, 0, 1);
         this.tableLayoutPanel1.Controls.Add(this.rtbInstability, 1, 1);
         this.tableLayoutPanel1.Controls.Add(this.cbTop, 0, 2);
         this.tableLayoutPanel1.Controls.Add(this.numDistanceValue, 3, 0);
         this.tableLayoutPanel1.Controls.Add(this.numInstabilityValue, 3, 1);
         this.tableLayoutPanel1.Controls.Add(label2, 0, 0);
         this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 3;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(487, 102);
         this.tableLayoutPanel1.TabIndex = 0;
         // 
         // rtbDistanceValue
         // 
         this.rtbDistanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.rtbDistanceValue.BackColor = System.Drawing.Color.Transparent;
         this.rtbDistanceValue.ColorEnd = System.Drawing.Color.Blue;
         this.rtbDistanceValue.ColorStart = System.Drawing.Color.Transparent;
         this.tableLayoutPanel1.SetColumnSpan(this.rtbDistanceValue, 2);
         this.rtbDistanceValue.DecimalDigits = 4;
         this.rtbDistanceValue.Format = null;
         this.rtbDistanceValue.Location = new System.Drawing.Point(103, 3);
         this.rtbDistanceValue.Maximum = 100D;
         this.rtbDistanceValue.Minimum = 0D;
         this.rtbDistanceValue.Name = "rtbDistanceValue";
         this.rtbDistanceValue.Size = new System.Drawing.Size(252, 23);
         this.rtbDistanceValue.TabIndex = 3;
         this.toolTip.SetToolTip(this.rtbDistanceValue, "Задание расстояния, измеренного виртуальной рулеткой");
         this.rtbDistanceValue.Value = 50D;
         this.rtbDistanceValue.ValueChanged += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // rtbInstability
         // 
         this.rtbInstability.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.rtbInstability.BackColor = System.Drawing.Color.Transparent;
         this.rtbInstability.ColorEnd = System.Drawing.Color.Blue;
         this.rtbInstability.ColorStart = System.Drawing.Color.Transparent;
         this.tableLayoutPanel1.SetColumnSpan(this.rtbInstability, 2);
         this.rtbInstability.DecimalDigits = 2;
         this.rtbInstability.Format = "{0} % диапазона";
         this.rtbInstability.Location = new System.Drawing.Point(103, 32);
         this.rtbInstability.Maximum = 1D;
         this.rtbInstability.Minimum = 0D;
         this.rtbInstability.Name = "rtbInstability";
         this.rtbInstability.Size = new System.Drawing.Size(252, 23);
         this.rtbInstability.TabIndex = 5;
         this.toolTip.SetToolTip(this.rtbInstability, "Задание колебания данных относительно указанных значений");
         this.rtbInstability.Value = 0.1D;
         this.rtbInstability.ValueChanged += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // cbTop
         // 
         this.cbTop.AutoSize = true;
         this.tableLayoutPanel1.SetColumnSpan(this.cbTop, 4);
         this.cbTop.Location = new System.Drawing.Point(3, 61);
         this.cbTop.Name = "cbTop";
         this.cbTop.Size = new System.Drawing.Size(116, 17);
         this.cbTop.TabIndex = 6;
         this.cbTop.Text = "Поверх всех окон";
         this.cbTop.UseVisualStyleBackColor = true;
         this.cbTop.CheckedChanged += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // numDistanceValue
         // 
         this.numDistanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.numDistanceValue.DecimalPlaces = 4;
         this.numDistanceValue.Location = new System.Drawing.Point(361, 4);
         this.numDistanceValue.Name = "numDistanceValue";
         this.numDistanceValue.Size = new System.Drawing.Size(123, 20);
         this.numDistanceValue.TabIndex = 7;
         this.toolTip.SetToolTip(this.numDistanceValue, "Задание расстояния, измеренного виртуальной рулеткой");
         this.numDistanceValue.ValueChanged += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // numInstabilityValue
         // 
         this.numInstabilityValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.numInstabilityValue.DecimalPlaces = 2;
         this.numInstabilityValue.Location = new System.Drawing.Point(361, 33);
         this.numInstabilityValue.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.numInstabilityValue.Name = "numInstabilityValue";
         this.numInstabilityValue.Size = new System.Drawing.Size(123, 20);
         this.numInstabilityValue.TabIndex = 7;
         this.toolTip.SetToolTip(this.numInstabilityValue, "Задание колебания данных относительно указанных значений");
         this.numInstabilityValue.ValueChanged += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // timerInstability
         // 
         this.timerInstability.Interval = 250;
         this.timerInstability.Tick += new sys_lib::EventHandler(this.OnValueChanged);
         // 
         // FormVirtualMeter
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.ClientSize = new System.Drawing.Size(511, 126);
         this.ControlBox = false;
         this.Controls.Add(this.tableLayoutPanel1);
         this.Name = "FormVirtualMeter";
         this.Text = "Эмулятор средств измерений";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormVirtualControl_FormClosing);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numDistanceValue)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numInstabilityValue)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private ServiceApplication.Types.RTrackBar rtbDistanceValue;
      private ServiceApplication.Types.RTrackBar rtbInstability;
      private System.Windows.Forms.CheckBox cbTop;
      private System.Windows.Forms.Timer timerInstability;
      private System.Windows.Forms.NumericUpDown numDistanceValue;
      private System.Windows.Forms.NumericUpDown numInstabilityValue;
      private System.Windows.Forms.ToolTip toolTip;

   }
}
