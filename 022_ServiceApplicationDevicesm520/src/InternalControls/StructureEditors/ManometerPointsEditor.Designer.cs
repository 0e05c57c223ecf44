using System.Collections.Generic;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    partial class ManometerPointsEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.columnPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDeviceValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnStandardPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTime = new DataGridViewCalendarColumn();
            this.columnError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPoints
            // 
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnPoint,
            this.columnDeviceValue,
            this.columnStandardPressure,
            this.columnTime,
            this.columnError,
            this.columnVariation});
            this.dgvPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPoints.Location = new System.Drawing.Point(0, 0);
            this.dgvPoints.Name = "dgvPoints";
            this.dgvPoints.Size = new System.Drawing.Size(438, 286);
            this.dgvPoints.TabIndex = 0;
            // 
            // columnPoint
            // 
            this.columnPoint.DataPropertyName = "point";
            dataGridViewCellStyle5.Format = "F3";
            this.columnPoint.DefaultCellStyle = dataGridViewCellStyle5;
            this.columnPoint.HeaderText = "Уставка";
            this.columnPoint.Name = "columnPoint";
            // 
            // columnDeviceValue
            // 
            this.columnDeviceValue.DataPropertyName = "deviceValue";
            dataGridViewCellStyle6.Format = "F3";
            this.columnDeviceValue.DefaultCellStyle = dataGridViewCellStyle6;
            this.columnDeviceValue.HeaderText = "Показания поверяемого прибора";
            this.columnDeviceValue.Name = "columnDeviceValue";
            // 
            // columnStandardPressure
            // 
            this.columnStandardPressure.DataPropertyName = "standardPressure";
            dataGridViewCellStyle7.Format = "F3";
            this.columnStandardPressure.DefaultCellStyle = dataGridViewCellStyle7;
            this.columnStandardPressure.HeaderText = "Показания калибратора по давлению";
            this.columnStandardPressure.Name = "columnStandardPressure";
            // 
            // columnTime
            // 
            this.columnTime.DataPropertyName = "time";
            this.columnTime.HeaderText = "Время";
            this.columnTime.Name = "columnTime";
            // 
            // columnError
            // 
            this.columnError.DataPropertyName = "error";
            dataGridViewCellStyle8.Format = "F3";
            this.columnError.DefaultCellStyle = dataGridViewCellStyle8;
            this.columnError.HeaderText = "Погрешность";
            this.columnError.Name = "columnError";
            // 
            // columnVariation
            // 
            this.columnVariation.DataPropertyName = "variation";
            dataGridViewCellStyle9.Format = "F3";
            this.columnVariation.DefaultCellStyle = dataGridViewCellStyle9;
            this.columnVariation.HeaderText = "Вариация";
            this.columnVariation.Name = "columnVariation";
            // 
            // ManometerPointsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dgvPoints);
            this.Name = "ManometerPointsEditor";
            this.Size = new System.Drawing.Size(438, 286);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private DataGridView dgvPoints;
        private DataGridViewTextBoxColumn columnPoint;
        private DataGridViewTextBoxColumn columnDeviceValue;
        private DataGridViewTextBoxColumn columnStandardPressure;
        private DataGridViewCalendarColumn columnTime;
        private DataGridViewTextBoxColumn columnError;
        private DataGridViewTextBoxColumn columnVariation;
    }
}
