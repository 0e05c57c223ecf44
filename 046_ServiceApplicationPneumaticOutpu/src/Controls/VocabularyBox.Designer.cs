namespace ServiceApplication.PneumaticOutputCheck.Controls
{
	partial class VocabularyBox
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.buttonShowDialog = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxValue
			// 
			this.textBoxValue.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxValue.Location = new System.Drawing.Point(0, 0);
			this.textBoxValue.MinimumSize = new System.Drawing.Size(4, 20);
			this.textBoxValue.Multiline = true;
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.ReadOnly = true;
			this.textBoxValue.Size = new System.Drawing.Size(296, 51);
			this.textBoxValue.TabIndex = 0;
			// 
			// buttonShowDialog
			// 
			this.buttonShowDialog.AutoSize = true;
			this.buttonShowDialog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonShowDialog.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonShowDialog.Location = new System.Drawing.Point(296, 0);
			this.buttonShowDialog.Name = "buttonShowDialog";
			this.buttonShowDialog.Size = new System.Drawing.Size(26, 51);
			this.buttonShowDialog.TabIndex = 1;
			this.buttonShowDialog.Text = "...";
			this.buttonShowDialog.UseVisualStyleBackColor = true;
			this.buttonShowDialog.Click += new System.EventHandler(this.butonDialog_Click);
			// 
			// VocabularyBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.buttonShowDialog);
			this.Name = "VocabularyBox";
			this.Size = new System.Drawing.Size(322, 51);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox textBoxValue;
		private System.Windows.Forms.Button buttonShowDialog;
	}
}
