/*
 * Shows and edits one relay check record as a fixed form with a setpoint, two groups of value,
 * error and timestamp, and a variation. SetValue reads an ArchiveCheckData through an
 * ArchiveCheckDataRelay wrapper into the controls. GetValue builds a new record through the same
 * wrapper. Between the two calls, only the controls hold the values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Core.Classes;
using ServiceApplication.Hart;
using ServiceApplication.Devices.m520.InternalControls;
using ServiceApplication.Devices.m520.Classes;

using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    [ToolboxItem(false)]
    public class RelayPointsEditor : UserControl
    {
        #region Защита ресурсов
        #region Очистка ресурсов
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Инициализация полей формы
        /// <summary>
        /// InitializeComponent adds nothing to this container, so it stays null and Dispose skips
        /// it.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.NumericUpDown numPoint;
        private System.Windows.Forms.NumericUpDown numPressure1;
        private System.Windows.Forms.NumericUpDown numError1;
        private System.Windows.Forms.NumericUpDown numPressure2;
        private System.Windows.Forms.NumericUpDown numError2;
        private System.Windows.Forms.NumericUpDown numVariation;
        private System.Windows.Forms.DateTimePicker dtpTime2;
        private System.Windows.Forms.DateTimePicker dtpTime1;
        /// <summary>
        /// Every numeric field allows −9,999,999 to 9,999,999 with three decimals, and the sign bit
        /// in the last int of each Minimum array makes it negative.
        /// </summary>
        private void InitializeComponent()
        {
            this.numPoint = new System.Windows.Forms.NumericUpDown();
            this.numPressure1 = new System.Windows.Forms.NumericUpDown();
            this.numError1 = new System.Windows.Forms.NumericUpDown();
            this.numPressure2 = new System.Windows.Forms.NumericUpDown();
            this.numError2 = new System.Windows.Forms.NumericUpDown();
            this.numVariation = new System.Windows.Forms.NumericUpDown();
            this.dtpTime2 = new System.Windows.Forms.DateTimePicker();
            this.dtpTime1 = new System.Windows.Forms.DateTimePicker();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPressure1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numError1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPressure2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numError2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVariation)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(4, 4);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(53, 13);
            label1.TabIndex = 0;
            label1.Text = "Уставка:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(4, 30);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(70, 13);
            label2.TabIndex = 0;
            label2.Text = "Прямой ход:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(4, 56);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(78, 13);
            label3.TabIndex = 0;
            label3.Text = "Погрешность:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(4, 82);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(43, 13);
            label4.TabIndex = 0;
            label4.Text = "Время:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(4, 108);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(81, 13);
            label5.TabIndex = 0;
            label5.Text = "Обратный ход:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(4, 160);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(43, 13);
            label7.TabIndex = 0;
            label7.Text = "Время:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(4, 134);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(78, 13);
            label6.TabIndex = 0;
            label6.Text = "Погрешность:";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(4, 186);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(59, 13);
            label8.TabIndex = 0;
            label8.Text = "Вариация:";
            // 
            // numPoint
            // 
            this.numPoint.DecimalPlaces = 3;
            this.numPoint.Location = new System.Drawing.Point(91, 4);
            this.numPoint.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numPoint.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numPoint.Name = "numPoint";
            this.numPoint.Size = new System.Drawing.Size(120, 20);
            this.numPoint.TabIndex = 1;
            this.numPoint.ThousandsSeparator = true;
            // 
            // numPressure1
            // 
            this.numPressure1.DecimalPlaces = 3;
            this.numPressure1.Location = new System.Drawing.Point(91, 30);
            this.numPressure1.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numPressure1.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numPressure1.Name = "numPressure1";
            this.numPressure1.Size = new System.Drawing.Size(120, 20);
            this.numPressure1.TabIndex = 1;
            this.numPressure1.ThousandsSeparator = true;
            // 
            // numError1
            // 
            this.numError1.DecimalPlaces = 3;
            this.numError1.Location = new System.Drawing.Point(91, 56);
            this.numError1.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numError1.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numError1.Name = "numError1";
            this.numError1.Size = new System.Drawing.Size(120, 20);
            this.numError1.TabIndex = 1;
            this.numError1.ThousandsSeparator = true;
            // 
            // numPressure2
            // 
            this.numPressure2.DecimalPlaces = 3;
            this.numPressure2.Location = new System.Drawing.Point(91, 108);
            this.numPressure2.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numPressure2.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numPressure2.Name = "numPressure2";
            this.numPressure2.Size = new System.Drawing.Size(120, 20);
            this.numPressure2.TabIndex = 1;
            this.numPressure2.ThousandsSeparator = true;
            // 
            // numError2
            // 
            this.numError2.DecimalPlaces = 3;
            this.numError2.Location = new System.Drawing.Point(91, 134);
            this.numError2.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numError2.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numError2.Name = "numError2";
            this.numError2.Size = new System.Drawing.Size(120, 20);
            this.numError2.TabIndex = 1;
            this.numError2.ThousandsSeparator = true;
            // 
            // numVariation
            // 
            this.numVariation.DecimalPlaces = 3;
            this.numVariation.Location = new System.Drawing.Point(91, 186);
            this.numVariation.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numVariation.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numVariation.Name = "numVariation";
            this.numVariation.Size = new System.Drawing.Size(120, 20);
            this.numVariation.TabIndex = 1;
            this.numVariation.ThousandsSeparator = true;
            // 
            // dtpTime2
            // 
            this.dtpTime2.CustomFormat = "yyyy.MM.dd - HH:mm";
            this.dtpTime2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime2.Location = new System.Drawing.Point(91, 160);
            this.dtpTime2.Name = "dtpTime2";
            this.dtpTime2.Size = new System.Drawing.Size(120, 20);
            this.dtpTime2.TabIndex = 2;
            // 
            // dtpTime1
            // 
            this.dtpTime1.CustomFormat = "yyyy.MM.dd - HH:mm";
            this.dtpTime1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime1.Location = new System.Drawing.Point(91, 82);
            this.dtpTime1.Name = "dtpTime1";
            this.dtpTime1.Size = new System.Drawing.Size(120, 20);
            this.dtpTime1.TabIndex = 2;
            // 
            // RelayPointsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dtpTime1);
            this.Controls.Add(this.dtpTime2);
            this.Controls.Add(this.numVariation);
            this.Controls.Add(label8);
            this.Controls.Add(label7);
            this.Controls.Add(label4);
            this.Controls.Add(this.numError2);
            this.Controls.Add(this.numError1);
            this.Controls.Add(label6);
            this.Controls.Add(label3);
            this.Controls.Add(this.numPressure2);
            this.Controls.Add(label5);
            this.Controls.Add(this.numPressure1);
            this.Controls.Add(label2);
            this.Controls.Add(this.numPoint);
            this.Controls.Add(label1);
            this.Name = "RelayPointsEditor";
            this.Size = new System.Drawing.Size(217, 212);
            ((System.ComponentModel.ISupportInitialize)(this.numPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPressure1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numError1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPressure2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numError2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVariation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        #region Конструктор
        public RelayPointsEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region Функции
        #region Публичные
        public void SetValue(ArchiveCheckData value)
        {
            ArchiveCheckDataRelay adrv = new ArchiveCheckDataRelay(value);

            this.numPoint.AssignValue(adrv.Point);

            this.numPressure1.AssignValue(adrv.Pressure1);
            this.numError1.AssignValue(adrv.Error1);
            // A DateTimePicker throws if Value lies outside its MinDate to MaxDate range, so Time1
            // must fall inside it.
            this.dtpTime1.Value = adrv.Time1;

            this.numPressure2.AssignValue(adrv.Pressure2);
            this.numError2.AssignValue(adrv.Error2);
            this.dtpTime2.Value = adrv.Time2;

            this.numVariation.AssignValue(adrv.Variation);
        }

        public ArchiveCheckData GetValue()
        {
            ArchiveCheckData adr = new ArchiveCheckData();
            ArchiveCheckDataRelay adrv = new ArchiveCheckDataRelay(adr);

            // Decimal to float keeps about seven significant digits, so large inputs lose their
            // decimals, e.g. 1234567.891 becomes about 1234568.
            adrv.Point = Convert.ToSingle(numPoint.Value);

            adrv.Pressure1 = Convert.ToSingle(this.numPressure1.Value);
            adrv.Error1 = Convert.ToSingle(this.numError1.Value);
            adrv.Time1 = this.dtpTime1.Value;

            adrv.Pressure2 = Convert.ToSingle(this.numPressure2.Value);
            adrv.Error2 = Convert.ToSingle(this.numError2.Value);
            adrv.Time2 = this.dtpTime2.Value;

            adrv.Variation = Convert.ToSingle(this.numVariation.Value);

            // The wrapped record is returned, not the wrapper, so the caller sees only what the
            // wrapper's setters wrote into adr.
            return adr;
        }
        #endregion
        #endregion
    }
}
