namespace ServiceApplication.Types {
  partial class VocabularyBoxOld {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.cbValue = new System.Windows.Forms.ComboBox();
      this.bDelete = new System.Windows.Forms.Button();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.SuspendLayout();
      // 
      // cbValue
      // 
      this.cbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbValue.FormattingEnabled = true;
      this.cbValue.Location = new System.Drawing.Point(0, 0);
      this.cbValue.Name = "cbValue";
      this.cbValue.Size = new System.Drawing.Size(292, 21);
      this.cbValue.TabIndex = 0;
      this.cbValue.SelectionChangeCommitted += new System.EventHandler(this.Box_ValueChanged);
      this.cbValue.SelectedIndexChanged += new System.EventHandler(this.Box_ValueChanged);
      this.cbValue.TextChanged += new System.EventHandler(this.Box_ValueChanged);
      // 
      // bDelete
      // 
      this.bDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.bDelete.Image = global::ServiceApplication.Types.Properties.Resources.icon_delete;
      this.bDelete.Location = new System.Drawing.Point(298, 0);
      this.bDelete.Name = "bDelete";
      this.bDelete.Size = new System.Drawing.Size(23, 23);
      this.bDelete.TabIndex = 1;
      this.bDelete.UseVisualStyleBackColor = true;
      this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // VocabularyBoxOld
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.bDelete);
      this.Controls.Add(this.cbValue);
      this.Name = "VocabularyBox";
      this.Size = new System.Drawing.Size(321, 23);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ComboBox cbValue;
    private System.Windows.Forms.Button bDelete;
    private System.Windows.Forms.ErrorProvider errorProvider1;
  }
}
