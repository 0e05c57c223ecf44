namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    partial class ControlSetupSound
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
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
            this.cbSound = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbSound
            // 
            this.cbSound.AutoSize = true;
            this.cbSound.Location = new System.Drawing.Point(3, 3);
            this.cbSound.Name = "cbSound";
            this.cbSound.Size = new System.Drawing.Size(131, 17);
            this.cbSound.TabIndex = 3;
            this.cbSound.Text = "Звуковая индикация";
            this.cbSound.UseVisualStyleBackColor = true;
            this.cbSound.CheckedChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // ControlSetupSound
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbSound);
            this.Name = "ControlSetupSound";
            this.Size = new System.Drawing.Size(495, 333);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbSound;

    }
}
