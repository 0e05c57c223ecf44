namespace ServiceApplication.Devices.m520.InternalControls.Info
{
    partial class ElectronicBlockInfoControl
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.PictureBox pictureBoxBlock = new System.Windows.Forms.PictureBox();
            this.cmsCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.labelBlockDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxBlock)).BeginInit();
            this.cmsCopy.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxBlock
            // 
            pictureBoxBlock.ContextMenuStrip = this.cmsCopy;
            pictureBoxBlock.Dock = System.Windows.Forms.DockStyle.Left;
            pictureBoxBlock.Image = global::ServiceApplication.Devices.m520.Properties.Resources.pkd;
            pictureBoxBlock.Location = new System.Drawing.Point(0, 0);
            pictureBoxBlock.Name = "pictureBoxBlock";
            pictureBoxBlock.Size = new System.Drawing.Size(64, 13);
            pictureBoxBlock.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBoxBlock.TabIndex = 4;
            pictureBoxBlock.TabStop = false;
            // 
            // cmsCopy
            // 
            this.cmsCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCopy});
            this.cmsCopy.Name = "cmsCopy";
            this.cmsCopy.Size = new System.Drawing.Size(147, 26);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(146, 22);
            this.tsmiCopy.Text = "Копировать";
            // 
            // labelBlockDescription
            // 
            this.labelBlockDescription.AutoSize = true;
            this.labelBlockDescription.ContextMenuStrip = this.cmsCopy;
            this.labelBlockDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelBlockDescription.Location = new System.Drawing.Point(64, 0);
            this.labelBlockDescription.Name = "labelBlockDescription";
            this.labelBlockDescription.Size = new System.Drawing.Size(66, 13);
            this.labelBlockDescription.TabIndex = 5;
            this.labelBlockDescription.Text = "Метран-520";
            // 
            // ElectronicBlockInfoControl
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ContextMenuStrip = this.cmsCopy;
            this.Controls.Add(this.labelBlockDescription);
            this.Controls.Add(pictureBoxBlock);
            this.Name = "ElectronicBlockInfoControl";
            this.Size = new System.Drawing.Size(130, 13);
            ((System.ComponentModel.ISupportInitialize)(pictureBoxBlock)).EndInit();
            this.cmsCopy.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelBlockDescription;
        private System.Windows.Forms.ContextMenuStrip cmsCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
    }
}
