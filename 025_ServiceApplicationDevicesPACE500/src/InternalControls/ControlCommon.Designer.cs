namespace ServiceApplication.Devices.PACE5000.InternalControls
{
  partial class ControlCommon
  {
    /// <summary> 
    /// Требуется переменная конструктора.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором компонентов

    /// <summary> 
    /// Обязательный метод для поддержки конструктора - не изменяйте 
    /// содержимое данного метода при помощи редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
        this.gbAddress = new System.Windows.Forms.GroupBox();
        this.bSetShortId = new System.Windows.Forms.Button();
        this.numShortId = new System.Windows.Forms.NumericUpDown();
        this.lSetShortId = new System.Windows.Forms.Label();
        this.gbAddress.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numShortId)).BeginInit();
        this.SuspendLayout();
        // 
        // gbAddress
        // 
        this.gbAddress.Controls.Add(this.bSetShortId);
        this.gbAddress.Controls.Add(this.numShortId);
        this.gbAddress.Controls.Add(this.lSetShortId);
        this.gbAddress.Location = new System.Drawing.Point(46, 65);
        this.gbAddress.Name = "gbAddress";
        this.gbAddress.Size = new System.Drawing.Size(321, 78);
        this.gbAddress.TabIndex = 0;
        this.gbAddress.TabStop = false;
        this.gbAddress.Text = "Изменение адреса опроса";
        // 
        // bSetShortId
        // 
        this.bSetShortId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.bSetShortId.Location = new System.Drawing.Point(186, 25);
        this.bSetShortId.Name = "bSetShortId";
        this.bSetShortId.Size = new System.Drawing.Size(117, 23);
        this.bSetShortId.TabIndex = 21;
        this.bSetShortId.Text = "Изменить";
        this.bSetShortId.UseVisualStyleBackColor = true;
        this.bSetShortId.Click += new System.EventHandler(this.OnClick);
        // 
        // numShortId
        // 
        this.numShortId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.numShortId.Location = new System.Drawing.Point(114, 28);
        this.numShortId.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
        this.numShortId.Name = "numShortId";
        this.numShortId.Size = new System.Drawing.Size(53, 20);
        this.numShortId.TabIndex = 20;
        // 
        // lSetShortId
        // 
        this.lSetShortId.AutoSize = true;
        this.lSetShortId.Location = new System.Drawing.Point(16, 30);
        this.lSetShortId.Name = "lSetShortId";
        this.lSetShortId.Size = new System.Drawing.Size(77, 13);
        this.lSetShortId.TabIndex = 19;
        this.lSetShortId.Text = "Адрес опроса";
        // 
        // ControlAddress
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Transparent;
        this.Controls.Add(this.gbAddress);
        this.Name = "ControlAddress";
        this.Size = new System.Drawing.Size(423, 265);
        this.gbAddress.ResumeLayout(false);
        this.gbAddress.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numShortId)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox gbAddress;
    private System.Windows.Forms.Button bSetShortId;
    private System.Windows.Forms.NumericUpDown numShortId;
    private System.Windows.Forms.Label lSetShortId;

  }
}
