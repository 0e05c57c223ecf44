namespace ServiceApplication.Core.Logger
{
    partial class FExceptionViewer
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bOk = new System.Windows.Forms.Button();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rtbMessage = new System.Windows.Forms.RichTextBox();
            this.bSendEmailMessage = new System.Windows.Forms.Button();
            this.cmsMail = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiMail = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.cmsMail.SuspendLayout();
            this.SuspendLayout();
            // 
            // bOk
            // 
            this.bOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.Location = new System.Drawing.Point(469, 155);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(74, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "OK";
            this.bOk.UseVisualStyleBackColor = true;
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new System.Drawing.Point(10, 10);
            this.pbIcon.Margin = new System.Windows.Forms.Padding(10);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(48, 48);
            this.pbIcon.TabIndex = 0;
            this.pbIcon.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.pbIcon, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rtbMessage, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.bOk, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.bSendEmailMessage, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(546, 181);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // rtbMessage
            // 
            this.rtbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbMessage.BackColor = System.Drawing.SystemColors.Window;
            this.rtbMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.rtbMessage, 2);
            this.rtbMessage.Location = new System.Drawing.Point(71, 3);
            this.rtbMessage.Name = "rtbMessage";
            this.rtbMessage.ReadOnly = true;
            this.tableLayoutPanel1.SetRowSpan(this.rtbMessage, 2);
            this.rtbMessage.Size = new System.Drawing.Size(472, 146);
            this.rtbMessage.TabIndex = 3;
            this.rtbMessage.Text = ",";
            // 
            // bSendEmailMessage
            // 
            this.bSendEmailMessage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.bSendEmailMessage.AutoSize = true;
            this.bSendEmailMessage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSendEmailMessage.Location = new System.Drawing.Point(71, 155);
            this.bSendEmailMessage.Name = "bSendEmailMessage";
            this.bSendEmailMessage.Size = new System.Drawing.Size(157, 23);
            this.bSendEmailMessage.TabIndex = 4;
            this.bSendEmailMessage.Text = "Отправить отчёт об ошибке";
            this.bSendEmailMessage.UseVisualStyleBackColor = true;
            this.bSendEmailMessage.Click += new System.EventHandler(this.OnClick);
            // 
            // cmsMail
            // 
            this.cmsMail.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMail});
            this.cmsMail.Name = "cmsMail";
            this.cmsMail.Size = new System.Drawing.Size(172, 26);
            // 
            // tsmiMail
            // 
            this.tsmiMail.Name = "tsmiMail";
            this.tsmiMail.Size = new System.Drawing.Size(171, 22);
            this.tsmiMail.Text = "toolStripMenuItem1";
            // 
            // FExceptionViewer
            // 
            this.AcceptButton = this.bOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.bOk;
            this.ClientSize = new System.Drawing.Size(566, 201);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FExceptionViewer";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Внимание";
            this.Load += new System.EventHandler(this.FExceptionMessage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.cmsMail.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
               
        private System.Windows.Forms.ContextMenuStrip cmsMail;
        private System.Windows.Forms.ToolStripMenuItem tsmiMail;
        private System.Windows.Forms.Button bSendEmailMessage;
        private System.Windows.Forms.RichTextBox rtbMessage;
    }
}
