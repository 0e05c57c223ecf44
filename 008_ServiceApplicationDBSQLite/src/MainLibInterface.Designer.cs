namespace ServiceApplication.DB.SQLite
{
    partial class MainLibInterface
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox gbDatabase;
            System.Windows.Forms.GroupBox gbBackup;
            System.Windows.Forms.Label lDatabaseFile;
            System.Windows.Forms.Label lBackupDirectory;
            System.Windows.Forms.Label lBackupDaysLimit;
            System.Windows.Forms.Label lBackupDaysInterval;
            this.tbDatabaseFile = new System.Windows.Forms.TextBox();
            this.btnDatabaseFile = new System.Windows.Forms.Button();
            this.tbBackupDirectory = new System.Windows.Forms.TextBox();
            this.btnBackupDirectory = new System.Windows.Forms.Button();
            this.nudBackupDaysLimit = new System.Windows.Forms.NumericUpDown();
            this.nudBackupDaysInterval = new System.Windows.Forms.NumericUpDown();
            this.btnApply = new System.Windows.Forms.Button();
            this.lStatus = new System.Windows.Forms.Label();
            gbDatabase = new System.Windows.Forms.GroupBox();
            gbBackup = new System.Windows.Forms.GroupBox();
            lDatabaseFile = new System.Windows.Forms.Label();
            lBackupDirectory = new System.Windows.Forms.Label();
            lBackupDaysLimit = new System.Windows.Forms.Label();
            lBackupDaysInterval = new System.Windows.Forms.Label();
            gbDatabase.SuspendLayout();
            gbBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupDaysLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupDaysInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDatabase
            // 
            gbDatabase.Controls.Add(lDatabaseFile);
            gbDatabase.Controls.Add(this.tbDatabaseFile);
            gbDatabase.Controls.Add(this.btnDatabaseFile);
            gbDatabase.Dock = System.Windows.Forms.DockStyle.Top;
            gbDatabase.Location = new System.Drawing.Point(0, 0);
            gbDatabase.Name = "gbDatabase";
            gbDatabase.Size = new System.Drawing.Size(600, 72);
            gbDatabase.TabIndex = 0;
            gbDatabase.TabStop = false;
            gbDatabase.Text = "База данных";
            // 
            // lDatabaseFile
            // 
            lDatabaseFile.AutoSize = true;
            lDatabaseFile.Location = new System.Drawing.Point(6, 20);
            lDatabaseFile.Name = "lDatabaseFile";
            lDatabaseFile.Text = "Файл базы данных:";
            // 
            // tbDatabaseFile
            // 
            this.tbDatabaseFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDatabaseFile.Location = new System.Drawing.Point(9, 40);
            this.tbDatabaseFile.Name = "tbDatabaseFile";
            this.tbDatabaseFile.Size = new System.Drawing.Size(546, 20);
            this.tbDatabaseFile.TabIndex = 1;
            // 
            // btnDatabaseFile
            // 
            this.btnDatabaseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabaseFile.Location = new System.Drawing.Point(561, 38);
            this.btnDatabaseFile.Name = "btnDatabaseFile";
            this.btnDatabaseFile.Size = new System.Drawing.Size(30, 23);
            this.btnDatabaseFile.TabIndex = 2;
            this.btnDatabaseFile.Text = "...";
            this.btnDatabaseFile.Click += new System.EventHandler(this.btnDatabaseFile_Click);
            // 
            // gbBackup
            // 
            gbBackup.Controls.Add(lBackupDirectory);
            gbBackup.Controls.Add(this.tbBackupDirectory);
            gbBackup.Controls.Add(this.btnBackupDirectory);
            gbBackup.Controls.Add(lBackupDaysLimit);
            gbBackup.Controls.Add(this.nudBackupDaysLimit);
            gbBackup.Controls.Add(lBackupDaysInterval);
            gbBackup.Controls.Add(this.nudBackupDaysInterval);
            gbBackup.Dock = System.Windows.Forms.DockStyle.Top;
            gbBackup.Location = new System.Drawing.Point(0, 72);
            gbBackup.Name = "gbBackup";
            gbBackup.Size = new System.Drawing.Size(600, 126);
            gbBackup.TabIndex = 1;
            gbBackup.TabStop = false;
            gbBackup.Text = "Резервное копирование";
            // 
            // lBackupDirectory
            // 
            lBackupDirectory.AutoSize = true;
            lBackupDirectory.Location = new System.Drawing.Point(6, 20);
            lBackupDirectory.Name = "lBackupDirectory";
            lBackupDirectory.Text = "Каталог резервных копий:";
            // 
            // tbBackupDirectory
            // 
            this.tbBackupDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbBackupDirectory.Location = new System.Drawing.Point(9, 40);
            this.tbBackupDirectory.Name = "tbBackupDirectory";
            this.tbBackupDirectory.Size = new System.Drawing.Size(546, 20);
            this.tbBackupDirectory.TabIndex = 1;
            // 
            // btnBackupDirectory
            // 
            this.btnBackupDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBackupDirectory.Location = new System.Drawing.Point(561, 38);
            this.btnBackupDirectory.Name = "btnBackupDirectory";
            this.btnBackupDirectory.Size = new System.Drawing.Size(30, 23);
            this.btnBackupDirectory.TabIndex = 2;
            this.btnBackupDirectory.Text = "...";
            this.btnBackupDirectory.Click += new System.EventHandler(this.btnBackupDirectory_Click);
            // 
            // lBackupDaysLimit
            // 
            lBackupDaysLimit.AutoSize = true;
            lBackupDaysLimit.Location = new System.Drawing.Point(6, 70);
            lBackupDaysLimit.Name = "lBackupDaysLimit";
            lBackupDaysLimit.Text = "Хранить копии, дней:";
            // 
            // nudBackupDaysLimit
            // 
            this.nudBackupDaysLimit.Location = new System.Drawing.Point(200, 68);
            this.nudBackupDaysLimit.Maximum = new decimal(new int[] { 3650, 0, 0, 0 });
            this.nudBackupDaysLimit.Name = "nudBackupDaysLimit";
            this.nudBackupDaysLimit.Size = new System.Drawing.Size(70, 20);
            this.nudBackupDaysLimit.TabIndex = 3;
            // 
            // lBackupDaysInterval
            // 
            lBackupDaysInterval.AutoSize = true;
            lBackupDaysInterval.Location = new System.Drawing.Point(6, 96);
            lBackupDaysInterval.Name = "lBackupDaysInterval";
            lBackupDaysInterval.Text = "Копировать раз в, дней:";
            // 
            // nudBackupDaysInterval
            // 
            this.nudBackupDaysInterval.Location = new System.Drawing.Point(200, 94);
            this.nudBackupDaysInterval.Maximum = new decimal(new int[] { 3650, 0, 0, 0 });
            this.nudBackupDaysInterval.Name = "nudBackupDaysInterval";
            this.nudBackupDaysInterval.Size = new System.Drawing.Size(70, 20);
            this.nudBackupDaysInterval.TabIndex = 4;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(9, 210);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(120, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Применить";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lStatus
            // 
            this.lStatus.AutoSize = true;
            this.lStatus.Location = new System.Drawing.Point(140, 215);
            this.lStatus.Name = "lStatus";
            this.lStatus.TabIndex = 3;
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lStatus);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(gbBackup);
            this.Controls.Add(gbDatabase);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(600, 260);
            gbDatabase.ResumeLayout(false);
            gbDatabase.PerformLayout();
            gbBackup.ResumeLayout(false);
            gbBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupDaysLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupDaysInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbDatabaseFile;
        private System.Windows.Forms.Button btnDatabaseFile;
        private System.Windows.Forms.TextBox tbBackupDirectory;
        private System.Windows.Forms.Button btnBackupDirectory;
        private System.Windows.Forms.NumericUpDown nudBackupDaysLimit;
        private System.Windows.Forms.NumericUpDown nudBackupDaysInterval;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lStatus;
    }
}
