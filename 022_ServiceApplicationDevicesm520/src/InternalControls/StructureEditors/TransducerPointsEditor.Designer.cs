namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    partial class TransducerPointsEditor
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.columnPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDeviceValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnStandardPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnStandardCurrent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTime = new ServiceApplication.Types.DataGridViewCalendarColumn();
            this.columnError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPoints
            // 
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnPoint,
            this.columnDeviceValue,
            this.columnStandardPressure,
            this.columnStandardCurrent,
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
            dataGridViewCellStyle2.Format = "F3";
            this.columnPoint.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnPoint.HeaderText = "Уставка";
            this.columnPoint.Name = "columnPoint";
            // 
            // columnDeviceValue
            // 
            this.columnDeviceValue.DataPropertyName = "deviceValue";
            dataGridViewCellStyle3.Format = "F3";
            this.columnDeviceValue.DefaultCellStyle = dataGridViewCellStyle3;
            this.columnDeviceValue.HeaderText = "Показания поверяемого прибора";
            this.columnDeviceValue.Name = "columnDeviceValue";
            // 
            // columnStandardPressure
            // 
            this.columnStandardPressure.DataPropertyName = "standardPressure";
            dataGridViewCellStyle4.Format = "F3";
            this.columnStandardPressure.DefaultCellStyle = dataGridViewCellStyle4;
            this.columnStandardPressure.HeaderText = "Образцовое давление";
            this.columnStandardPressure.Name = "columnStandardPressure";
            // 
            // columnStandardCurrent
            // 
            this.columnStandardCurrent.DataPropertyName = "deviceOutput";
            dataGridViewCellStyle5.Format = "F3";
            this.columnStandardCurrent.DefaultCellStyle = dataGridViewCellStyle5;
            this.columnStandardCurrent.HeaderText = "Выход поверяемого прибора";
            this.columnStandardCurrent.Name = "columnStandardCurrent";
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
            dataGridViewCellStyle6.Format = "F3";
            this.columnError.DefaultCellStyle = dataGridViewCellStyle6;
            this.columnError.HeaderText = "Погрешность";
            this.columnError.Name = "columnError";
            // 
            // columnVariation
            // 
            this.columnVariation.DataPropertyName = "variation";
            dataGridViewCellStyle7.Format = "F3";
            this.columnVariation.DefaultCellStyle = dataGridViewCellStyle7;
            this.columnVariation.HeaderText = "Вариация";
            this.columnVariation.Name = "columnVariation";
            // 
            // TransducerPointsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dgvPoints);
            this.Name = "TransducerPointsEditor";
            this.Size = new System.Drawing.Size(438, 286);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Data.DataTable mTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnPoint;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDeviceValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnStandardPressure;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnStandardCurrent;
        private ServiceApplication.Types.DataGridViewCalendarColumn columnTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnError;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnVariation;
    }
}
