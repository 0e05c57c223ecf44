namespace ServiceApplication.DB.Broker
{
    partial class ConnectionSetup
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
            this.flpDBSelect = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flpDBSelect
            // 
            this.flpDBSelect.AutoSize = true;
            this.flpDBSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpDBSelect.Location = new System.Drawing.Point(0, 0);
            this.flpDBSelect.Name = "flpDBSelect";
            this.flpDBSelect.Size = new System.Drawing.Size(721, 0);
            this.flpDBSelect.TabIndex = 4;
            // 
            // ConnectionSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpDBSelect);
            this.Name = "ConnectionSetup";
            this.Size = new System.Drawing.Size(721, 421);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel flpDBSelect;
    }
}
