namespace ServiceApplication.Devices.switch1583
{
	partial class ControlEditLinesInt
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxLine1 = new System.Windows.Forms.CheckBox();
			this.labelSlot1 = new System.Windows.Forms.Label();
			this.labelSlot2 = new System.Windows.Forms.Label();
			this.labelSlot3 = new System.Windows.Forms.Label();
			this.labelSlot4 = new System.Windows.Forms.Label();
			this.labelSlot5 = new System.Windows.Forms.Label();
			this.checkBoxLine2 = new System.Windows.Forms.CheckBox();
			this.checkBoxLine3 = new System.Windows.Forms.CheckBox();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			this.bPoll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.diagram2;
			this.label1.Location = new System.Drawing.Point(3, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(263, 83);
			this.label1.TabIndex = 0;
			// 
			// checkBoxLine1
			// 
			this.checkBoxLine1.AutoCheck = false;
			this.checkBoxLine1.AutoSize = true;
			this.checkBoxLine1.Location = new System.Drawing.Point(256, 44);
			this.checkBoxLine1.Name = "checkBoxLine1";
			this.checkBoxLine1.Size = new System.Drawing.Size(67, 17);
			this.checkBoxLine1.TabIndex = 1;
			this.checkBoxLine1.Text = "Линия 1";
			this.checkBoxLine1.UseVisualStyleBackColor = true;
			// 
			// labelSlot1
			// 
			this.labelSlot1.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.spdmcon_select_yes;
			this.labelSlot1.Location = new System.Drawing.Point(3, 0);
			this.labelSlot1.Name = "labelSlot1";
			this.labelSlot1.Size = new System.Drawing.Size(28, 30);
			this.labelSlot1.TabIndex = 0;
			this.labelSlot1.Click += new System.EventHandler(this.OnClick);
			// 
			// labelSlot2
			// 
			this.labelSlot2.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.spdmcon_select_error;
			this.labelSlot2.Location = new System.Drawing.Point(52, 0);
			this.labelSlot2.Name = "labelSlot2";
			this.labelSlot2.Size = new System.Drawing.Size(30, 30);
			this.labelSlot2.TabIndex = 0;
			this.labelSlot2.Click += new System.EventHandler(this.OnClick);
			// 
			// labelSlot3
			// 
			this.labelSlot3.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.spdmcon_select_yes;
			this.labelSlot3.Location = new System.Drawing.Point(102, 0);
			this.labelSlot3.Name = "labelSlot3";
			this.labelSlot3.Size = new System.Drawing.Size(30, 30);
			this.labelSlot3.TabIndex = 0;
			this.labelSlot3.Click += new System.EventHandler(this.OnClick);
			// 
			// labelSlot4
			// 
			this.labelSlot4.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.spdmcon_select_warn;
			this.labelSlot4.Location = new System.Drawing.Point(153, 0);
			this.labelSlot4.Name = "labelSlot4";
			this.labelSlot4.Size = new System.Drawing.Size(30, 30);
			this.labelSlot4.TabIndex = 0;
			this.labelSlot4.Click += new System.EventHandler(this.OnClick);
			// 
			// labelSlot5
			// 
			this.labelSlot5.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.spdmcon_select_no;
			this.labelSlot5.Location = new System.Drawing.Point(203, 0);
			this.labelSlot5.Name = "labelSlot5";
			this.labelSlot5.Size = new System.Drawing.Size(30, 30);
			this.labelSlot5.TabIndex = 0;
			this.labelSlot5.Click += new System.EventHandler(this.OnClick);
			// 
			// checkBoxLine2
			// 
			this.checkBoxLine2.AutoCheck = false;
			this.checkBoxLine2.AutoSize = true;
			this.checkBoxLine2.Location = new System.Drawing.Point(256, 64);
			this.checkBoxLine2.Name = "checkBoxLine2";
			this.checkBoxLine2.Size = new System.Drawing.Size(67, 17);
			this.checkBoxLine2.TabIndex = 1;
			this.checkBoxLine2.Text = "Линия 2";
			this.checkBoxLine2.UseVisualStyleBackColor = true;
			// 
			// checkBoxLine3
			// 
			this.checkBoxLine3.AutoCheck = false;
			this.checkBoxLine3.AutoSize = true;
			this.checkBoxLine3.Location = new System.Drawing.Point(256, 84);
			this.checkBoxLine3.Name = "checkBoxLine3";
			this.checkBoxLine3.Size = new System.Drawing.Size(67, 17);
			this.checkBoxLine3.TabIndex = 1;
			this.checkBoxLine3.Text = "Линия 3";
			this.checkBoxLine3.UseVisualStyleBackColor = true;
			// 
			// timerUpdate
			// 
			this.timerUpdate.Tick += new System.EventHandler(this.OnUpdate);
			// 
			// bPoll
			// 
			this.bPoll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bPoll.Location = new System.Drawing.Point(3, 101);
			this.bPoll.Name = "bPoll";
			this.bPoll.Size = new System.Drawing.Size(75, 23);
			this.bPoll.TabIndex = 2;
			this.bPoll.Text = "Опросить";
			this.bPoll.UseVisualStyleBackColor = true;
			this.bPoll.Click += new System.EventHandler(this.OnClick);
			// 
			// ControlEditLinesInt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.bPoll);
			this.Controls.Add(this.checkBoxLine3);
			this.Controls.Add(this.checkBoxLine2);
			this.Controls.Add(this.checkBoxLine1);
			this.Controls.Add(this.labelSlot5);
			this.Controls.Add(this.labelSlot4);
			this.Controls.Add(this.labelSlot3);
			this.Controls.Add(this.labelSlot2);
			this.Controls.Add(this.labelSlot1);
			this.Controls.Add(this.label1);
			this.Name = "ControlEditLinesInt";
			this.Size = new System.Drawing.Size(332, 127);
			this.Load += new System.EventHandler(this.ControlEditLinesInt_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxLine1;
		private System.Windows.Forms.Label labelSlot1;
		private System.Windows.Forms.Label labelSlot2;
		private System.Windows.Forms.Label labelSlot3;
		private System.Windows.Forms.Label labelSlot4;
		private System.Windows.Forms.Label labelSlot5;
		private System.Windows.Forms.CheckBox checkBoxLine2;
		private System.Windows.Forms.CheckBox checkBoxLine3;
		private System.Windows.Forms.Timer timerUpdate;
		private System.Windows.Forms.Button bPoll;
	}
}
