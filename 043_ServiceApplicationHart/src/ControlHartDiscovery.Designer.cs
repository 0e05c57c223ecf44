using System;
using System.Collections.Generic;

namespace ServiceApplication.Hart {
    partial class ControlHartDiscovery {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            BeforeDisposing();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.gbInfo = new System.Windows.Forms.GroupBox();
            this.lbAddressList = new System.Windows.Forms.ListBox();
            this.llSearch = new System.Windows.Forms.LinkLabel();
            this.llRefresh = new System.Windows.Forms.LinkLabel();
            this.gbInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbInfo
            // 
            this.tbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbInfo.BackColor = System.Drawing.SystemColors.Window;
            this.tbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbInfo.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbInfo.Location = new System.Drawing.Point(6, 18);
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbInfo.Size = new System.Drawing.Size(276, 221);
            this.tbInfo.TabIndex = 0;
            // 
            // gbInfo
            // 
            this.gbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInfo.Controls.Add(this.tbInfo);
            this.gbInfo.Location = new System.Drawing.Point(227, 30);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Size = new System.Drawing.Size(288, 245);
            this.gbInfo.TabIndex = 12;
            this.gbInfo.TabStop = false;
            this.gbInfo.Text = "Информация";
            // 
            // lbAddressList
            // 
            this.lbAddressList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAddressList.ColumnWidth = 100;
            this.lbAddressList.Items.AddRange(new object[] {
            "Список пуст. Произведите поиск ",
            "подключенных устройств."});
            this.lbAddressList.Location = new System.Drawing.Point(8, 30);
            this.lbAddressList.Name = "lbAddressList";
            this.lbAddressList.Size = new System.Drawing.Size(211, 251);
            this.lbAddressList.TabIndex = 11;
            this.lbAddressList.SelectedIndexChanged += new System.EventHandler(this.OnClick);
            // 
            // llSearch
            // 
            this.llSearch.AutoSize = true;
            this.llSearch.Location = new System.Drawing.Point(5, 8);
            this.llSearch.Name = "llSearch";
            this.llSearch.Size = new System.Drawing.Size(82, 13);
            this.llSearch.TabIndex = 10;
            this.llSearch.TabStop = true;
            this.llSearch.Text = "Опросить сеть";
            this.llSearch.Click += new System.EventHandler(this.OnClick);
            // 
            // llRefresh
            // 
            this.llRefresh.AutoSize = true;
            this.llRefresh.Location = new System.Drawing.Point(224, 8);
            this.llRefresh.Name = "llRefresh";
            this.llRefresh.Size = new System.Drawing.Size(125, 13);
            this.llRefresh.TabIndex = 14;
            this.llRefresh.TabStop = true;
            this.llRefresh.Text = "Обновить информацию";
            this.llRefresh.Click += new System.EventHandler(this.OnClick);
            // 
            // ControlHartDiscovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.llRefresh);
            this.Controls.Add(this.gbInfo);
            this.Controls.Add(this.lbAddressList);
            this.Controls.Add(this.llSearch);
            this.Name = "ControlHartDiscovery";
            this.Size = new System.Drawing.Size(523, 299);
            this.gbInfo.ResumeLayout(false);
            this.gbInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbInfo;
        private System.Windows.Forms.GroupBox gbInfo;
        private System.Windows.Forms.ListBox lbAddressList;
        private System.Windows.Forms.LinkLabel llSearch;
        private System.Windows.Forms.LinkLabel llRefresh;
    }
}
