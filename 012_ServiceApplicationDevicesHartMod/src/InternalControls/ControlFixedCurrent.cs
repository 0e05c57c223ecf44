/*
 * Lays out the fixed-current panel: a group box with a current input limited to 4–20 mA (three
 * decimals, starting at 4) and set and reset buttons, both wired to the shared OnClick handler.
 * The constructor must run InitializeComponent first, because it places the status panel from
 * gbCurrent.
 */
namespace ServiceApplication.Devices.HartModem.InternalControls
{
    partial class ControlFixedCurrent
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
            this.gbCurrent = new System.Windows.Forms.GroupBox();
            this.bResetCurrent = new System.Windows.Forms.Button();
            this.bSetCurrent = new System.Windows.Forms.Button();
            this.lCurrent = new System.Windows.Forms.Label();
            this.numCurrent = new System.Windows.Forms.NumericUpDown();
            this.gbCurrent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCurrent)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCurrent
            // 
            this.gbCurrent.Controls.Add(this.bResetCurrent);
            this.gbCurrent.Controls.Add(this.bSetCurrent);
            this.gbCurrent.Controls.Add(this.lCurrent);
            this.gbCurrent.Controls.Add(this.numCurrent);
            this.gbCurrent.Location = new System.Drawing.Point(65, 65);
            this.gbCurrent.Name = "gbCurrent";
            this.gbCurrent.Size = new System.Drawing.Size(361, 90);
            this.gbCurrent.TabIndex = 25;
            this.gbCurrent.TabStop = false;
            this.gbCurrent.Text = "Фиксирование тока";
            // 
            // bResetCurrent
            // 
            this.bResetCurrent.Location = new System.Drawing.Point(179, 48);
            this.bResetCurrent.Name = "bResetCurrent";
            this.bResetCurrent.Size = new System.Drawing.Size(160, 23);
            this.bResetCurrent.TabIndex = 20;
            this.bResetCurrent.Text = "Отменить фиксацию тока";
            this.bResetCurrent.UseVisualStyleBackColor = true;
            this.bResetCurrent.Click += new System.EventHandler(OnClick);
            // 
            // bSetCurrent
            // 
            this.bSetCurrent.Location = new System.Drawing.Point(179, 19);
            this.bSetCurrent.Name = "bSetCurrent";
            this.bSetCurrent.Size = new System.Drawing.Size(160, 23);
            this.bSetCurrent.TabIndex = 18;
            this.bSetCurrent.Text = "Установить ток";
            this.bSetCurrent.UseVisualStyleBackColor = true;
            this.bSetCurrent.Click += new System.EventHandler(OnClick);
            // 
            // lCurrent
            // 
            this.lCurrent.AutoSize = true;
            this.lCurrent.Location = new System.Drawing.Point(10, 24);
            this.lCurrent.Name = "lCurrent";
            this.lCurrent.Size = new System.Drawing.Size(47, 13);
            this.lCurrent.TabIndex = 16;
            this.lCurrent.Text = "Ток, мА";
            // 
            // numCurrent
            // 
            this.numCurrent.DecimalPlaces = 3;
            this.numCurrent.Location = new System.Drawing.Point(68, 22);
            this.numCurrent.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numCurrent.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numCurrent.Name = "numCurrent";
            this.numCurrent.Size = new System.Drawing.Size(105, 20);
            this.numCurrent.TabIndex = 19;
            this.numCurrent.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // ControlFixedCurrent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbCurrent);
            this.Name = "ControlFixedCurrent";
            this.Size = new System.Drawing.Size(471, 289);
            this.gbCurrent.ResumeLayout(false);
            this.gbCurrent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCurrent)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbCurrent;
        /// <summary>
        /// OnClick tells the two buttons apart by comparing sender with bSetCurrent and
        /// bResetCurrent.
        /// </summary>
        private System.Windows.Forms.Button bSetCurrent;
        private System.Windows.Forms.Label lCurrent;
        /// <summary>
        /// Its decimal Value is cast to float before it is passed to SetFixedCurrent.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numCurrent;
        private System.Windows.Forms.Button bResetCurrent;
    }
}
