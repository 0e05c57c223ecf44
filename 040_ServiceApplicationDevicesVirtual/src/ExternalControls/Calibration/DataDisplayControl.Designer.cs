namespace ServiceApplication.Devices.VirtualGen.ExternalControls.Calibration
{
    partial class DataDisplayControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bSetAngle = new System.Windows.Forms.Button();
            this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
            this.ltv1 = new ServiceApplication.Types.LoadsTreeView();
            this.SuspendLayout();
            // 
            // bSetAngle
            // 
            this.bSetAngle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bSetAngle.Enabled = false;
            this.bSetAngle.Location = new System.Drawing.Point(0, 343);
            this.bSetAngle.Name = "bSetAngle";
            this.bSetAngle.Size = new System.Drawing.Size(603, 23);
            this.bSetAngle.TabIndex = 1;
            this.bSetAngle.Text = "Установите значение 0 Па";
            this.bSetAngle.UseVisualStyleBackColor = true;
            this.bSetAngle.Click += new System.EventHandler(this.bSetSignal_Click);
            // 
            // timerGraphicUpdate
            // 
            this.timerGraphicUpdate.Interval = 500;
            this.timerGraphicUpdate.Tick += new System.EventHandler(this.timerGraphicUpdate_Tick);
            // 
            // ltv1
            // 
            this.ltv1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltv1.Location = new System.Drawing.Point(0, 0);
            this.ltv1.Name = "ltv1";
            this.ltv1.Size = new System.Drawing.Size(603, 343);
            this.ltv1.TabIndex = 2;
            // 
            // DataDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ltv1);
            this.Controls.Add(this.bSetAngle);
            this.Name = "DataDisplayControl";
            this.Size = new System.Drawing.Size(603, 366);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button bSetAngle;
        private System.Windows.Forms.Timer timerGraphicUpdate;
        private ServiceApplication.Types.LoadsTreeView ltv1;
    }
}
