namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    partial class CheckConditionsEditor 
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
        	this.tbPlace = new System.Windows.Forms.TextBox();
        	this.dtpDate = new System.Windows.Forms.DateTimePicker();
        	this.cbBackLoad = new System.Windows.Forms.CheckBox();
        	this.cbCheckMethod = new System.Windows.Forms.ComboBox();
        	this.cbAtmPressureUnits = new System.Windows.Forms.ComboBox();
        	this.numTemperature = new System.Windows.Forms.NumericUpDown();
        	this.numAtmPressure = new System.Windows.Forms.NumericUpDown();
        	this.numHumidity = new System.Windows.Forms.NumericUpDown();
        	System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
        	System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
        	System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
        	System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
        	System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
        	System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
        	System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
        	System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
        	groupBox1.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.numTemperature)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.numAtmPressure)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.numHumidity)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// label1
        	// 
        	label1.AutoSize = true;
        	label1.Location = new System.Drawing.Point(10, 48);
        	label1.Name = "label1";
        	label1.Size = new System.Drawing.Size(81, 13);
        	label1.TabIndex = 1;
        	label1.Text = "Дата поверки:";
        	// 
        	// label2
        	// 
        	label2.AutoSize = true;
        	label2.Location = new System.Drawing.Point(10, 74);
        	label2.Name = "label2";
        	label2.Size = new System.Drawing.Size(94, 13);
        	label2.TabIndex = 1;
        	label2.Text = "Температура, °C:";
        	// 
        	// label3
        	// 
        	label3.AutoSize = true;
        	label3.Location = new System.Drawing.Point(10, 100);
        	label3.Name = "label3";
        	label3.Size = new System.Drawing.Size(80, 13);
        	label3.TabIndex = 1;
        	label3.Tag = "";
        	label3.Text = "Влажность, %:";
        	// 
        	// label4
        	// 
        	label4.AutoSize = true;
        	label4.Location = new System.Drawing.Point(10, 126);
        	label4.Name = "label4";
        	label4.Size = new System.Drawing.Size(63, 13);
        	label4.TabIndex = 1;
        	label4.Tag = "";
        	label4.Text = "Атм. давл.:";
        	// 
        	// label5
        	// 
        	label5.AutoSize = true;
        	label5.Location = new System.Drawing.Point(10, 154);
        	label5.Name = "label5";
        	label5.Size = new System.Drawing.Size(81, 13);
        	label5.TabIndex = 1;
        	label5.Tag = "";
        	label5.Text = "Ед. атм. давл.:";
        	// 
        	// label6
        	// 
        	label6.AutoSize = true;
        	label6.Location = new System.Drawing.Point(10, 22);
        	label6.Name = "label6";
        	label6.Size = new System.Drawing.Size(87, 13);
        	label6.TabIndex = 1;
        	label6.Text = "Место поверки:";
        	// 
        	// groupBox1
        	// 
        	groupBox1.Controls.Add(this.tbPlace);
        	groupBox1.Controls.Add(this.dtpDate);
        	groupBox1.Controls.Add(label1);
        	groupBox1.Controls.Add(this.cbBackLoad);
        	groupBox1.Controls.Add(label6);
        	groupBox1.Controls.Add(label2);
        	groupBox1.Controls.Add(this.cbCheckMethod);
        	groupBox1.Controls.Add(this.cbAtmPressureUnits);
        	groupBox1.Controls.Add(this.numTemperature);
        	groupBox1.Controls.Add(this.numAtmPressure);
        	groupBox1.Controls.Add(label7);
        	groupBox1.Controls.Add(label3);
        	groupBox1.Controls.Add(label5);
        	groupBox1.Controls.Add(this.numHumidity);
        	groupBox1.Controls.Add(label4);
        	groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        	groupBox1.Location = new System.Drawing.Point(0, 0);
        	groupBox1.Name = "groupBox1";
        	groupBox1.Size = new System.Drawing.Size(238, 227);
        	groupBox1.TabIndex = 7;
        	groupBox1.TabStop = false;
        	groupBox1.Text = "Условия поверки";
        	// 
        	// tbPlace
        	// 
        	this.tbPlace.Location = new System.Drawing.Point(110, 19);
        	this.tbPlace.MaxLength = 32;
        	this.tbPlace.Name = "tbPlace";
        	this.tbPlace.Size = new System.Drawing.Size(121, 20);
        	this.tbPlace.TabIndex = 6;
        	// 
        	// dtpDate
        	// 
        	this.dtpDate.CustomFormat = "yyyy.MM.dd - HH:mm";
        	this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        	this.dtpDate.Location = new System.Drawing.Point(110, 45);
        	this.dtpDate.Name = "dtpDate";
        	this.dtpDate.Size = new System.Drawing.Size(121, 20);
        	this.dtpDate.TabIndex = 0;
        	// 
        	// cbBackLoad
        	// 
        	this.cbBackLoad.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        	this.cbBackLoad.Location = new System.Drawing.Point(10, 205);
        	this.cbBackLoad.Name = "cbBackLoad";
        	this.cbBackLoad.Size = new System.Drawing.Size(221, 17);
        	this.cbBackLoad.TabIndex = 5;
        	this.cbBackLoad.Text = "Обратный ход";
        	this.cbBackLoad.UseVisualStyleBackColor = true;
        	// 
        	// cbCheckMethod
        	// 
        	this.cbCheckMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.cbCheckMethod.FormattingEnabled = true;
        	this.cbCheckMethod.Location = new System.Drawing.Point(110, 178);
        	this.cbCheckMethod.Name = "cbCheckMethod";
        	this.cbCheckMethod.Size = new System.Drawing.Size(121, 21);
        	this.cbCheckMethod.TabIndex = 3;
        	// 
        	// cbAtmPressureUnits
        	// 
        	this.cbAtmPressureUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.cbAtmPressureUnits.FormattingEnabled = true;
        	this.cbAtmPressureUnits.Location = new System.Drawing.Point(110, 151);
        	this.cbAtmPressureUnits.Name = "cbAtmPressureUnits";
        	this.cbAtmPressureUnits.Size = new System.Drawing.Size(121, 21);
        	this.cbAtmPressureUnits.TabIndex = 3;
        	// 
        	// numTemperature
        	// 
        	this.numTemperature.Location = new System.Drawing.Point(110, 72);
        	this.numTemperature.Name = "numTemperature";
        	this.numTemperature.Size = new System.Drawing.Size(121, 20);
        	this.numTemperature.TabIndex = 2;
        	// 
        	// numAtmPressure
        	// 
        	this.numAtmPressure.Location = new System.Drawing.Point(110, 124);
        	this.numAtmPressure.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
        	this.numAtmPressure.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			-2147483648});
        	this.numAtmPressure.Name = "numAtmPressure";
        	this.numAtmPressure.Size = new System.Drawing.Size(121, 20);
        	this.numAtmPressure.TabIndex = 2;
        	// 
        	// label7
        	// 
        	label7.AutoSize = true;
        	label7.Location = new System.Drawing.Point(10, 181);
        	label7.Name = "label7";
        	label7.Size = new System.Drawing.Size(42, 13);
        	label7.TabIndex = 1;
        	label7.Tag = "";
        	label7.Text = "Метод:";
        	// 
        	// numHumidity
        	// 
        	this.numHumidity.Location = new System.Drawing.Point(110, 98);
        	this.numHumidity.Name = "numHumidity";
        	this.numHumidity.Size = new System.Drawing.Size(121, 20);
        	this.numHumidity.TabIndex = 2;
        	// 
        	// CheckConditionsEditor
        	// 
        	this.BackColor = System.Drawing.Color.Transparent;
        	this.Controls.Add(groupBox1);
        	this.Name = "CheckConditionsEditor";
        	this.Size = new System.Drawing.Size(238, 227);
        	groupBox1.ResumeLayout(false);
        	groupBox1.PerformLayout();
        	((System.ComponentModel.ISupportInitialize)(this.numTemperature)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.numAtmPressure)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.numHumidity)).EndInit();
        	this.ResumeLayout(false);
        }

        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.NumericUpDown numTemperature;
        private System.Windows.Forms.NumericUpDown numHumidity;
        private System.Windows.Forms.NumericUpDown numAtmPressure;
        private System.Windows.Forms.ComboBox cbAtmPressureUnits;
        private System.Windows.Forms.CheckBox cbBackLoad;
        private System.Windows.Forms.TextBox tbPlace;
        private System.Windows.Forms.ComboBox cbCheckMethod;
        #endregion
    }
}
