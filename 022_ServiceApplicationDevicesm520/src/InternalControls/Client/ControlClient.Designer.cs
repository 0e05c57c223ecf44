namespace ServiceApplication.Devices.m520.InternalControls.Client
{
  partial class ControlClient
  {
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.bConnect = new System.Windows.Forms.Button();
      this.tbAddress = new System.Windows.Forms.TextBox();
      this.panelMenuHost = new System.Windows.Forms.Panel();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(3, 8);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(41, 13);
      label1.TabIndex = 2;
      label1.Text = "Адрес:";
      // 
      // bConnect
      // 
      this.bConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.bConnect.Location = new System.Drawing.Point(390, 3);
      this.bConnect.Name = "bConnect";
      this.bConnect.Size = new System.Drawing.Size(102, 23);
      this.bConnect.TabIndex = 0;
      this.bConnect.Text = "Опросить";
      this.bConnect.UseVisualStyleBackColor = true;
      this.bConnect.Click += new System.EventHandler(this.bUpdateDevicesList_Click);
      // 
      // tbAddress
      // 
      this.tbAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbAddress.Location = new System.Drawing.Point(50, 5);
      this.tbAddress.Name = "tbAddress";
      this.tbAddress.Size = new System.Drawing.Size(334, 20);
      this.tbAddress.TabIndex = 3;
      this.tbAddress.Text = "tcp://localhost:8086";
      // 
      // panelMenuHost
      // 
      this.panelMenuHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelMenuHost.Location = new System.Drawing.Point(3, 31);
      this.panelMenuHost.Name = "panelMenuHost";
      this.panelMenuHost.Size = new System.Drawing.Size(489, 407);
      this.panelMenuHost.TabIndex = 4;
      // 
      // ControlClient
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelMenuHost);
      this.Controls.Add(this.tbAddress);
      this.Controls.Add(label1);
      this.Controls.Add(this.bConnect);
      this.Name = "ControlClient";
      this.Size = new System.Drawing.Size(495, 441);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button bConnect;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.Panel panelMenuHost;
  }
}
