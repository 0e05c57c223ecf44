namespace ServiceApplication.Devices.m520.InternalControls.Passwords
{
    partial class ControlPasswords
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
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.bCheckCode = new System.Windows.Forms.Button();
            this.tbPassword = new System.Windows.Forms.MaskedTextBox();
            this.bShowCodes = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(416, 26);
            label1.TabIndex = 3;
            label1.Text = "Не найден подходящий код доступа для работы с прибором.\r\nВы можете ввести код дос" +
                "тупа здесь или перейти в режим управления кодами.";
            // 
            // bCheckCode
            // 
            this.bCheckCode.Location = new System.Drawing.Point(280, 30);
            this.bCheckCode.Name = "bCheckCode";
            this.bCheckCode.Size = new System.Drawing.Size(75, 23);
            this.bCheckCode.TabIndex = 0;
            this.bCheckCode.Text = "Проверить";
            this.bCheckCode.UseVisualStyleBackColor = true;
            this.bCheckCode.Click += new System.EventHandler(this.bCheckCode_Click);
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(6, 32);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(268, 20);
            this.tbPassword.TabIndex = 1;
            this.tbPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // bShowCodes
            // 
            this.bShowCodes.AutoSize = true;
            this.bShowCodes.Location = new System.Drawing.Point(361, 30);
            this.bShowCodes.Name = "bShowCodes";
            this.bShowCodes.Size = new System.Drawing.Size(96, 23);
            this.bShowCodes.TabIndex = 2;
            this.bShowCodes.Text = "Коды доступа...";
            this.bShowCodes.UseVisualStyleBackColor = true;
            this.bShowCodes.Click += new System.EventHandler(this.bShowCodes_Click);
            // 
            // ControlPasswords
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(label1);
            this.Controls.Add(this.bShowCodes);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.bCheckCode);
            this.Name = "ControlPasswords";
            this.Size = new System.Drawing.Size(466, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button bCheckCode;
        private System.Windows.Forms.MaskedTextBox tbPassword;
        private System.Windows.Forms.Button bShowCodes;

    }
}
