namespace ServiceApplication.PneumaticOutputCheck {
    partial class CheckDeviceSelector {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный при конструировании компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.flowLayoutPanelDeviceButton = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanelDeviceButton
            // 
            this.flowLayoutPanelDeviceButton.AutoScroll = true;
            this.flowLayoutPanelDeviceButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelDeviceButton.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelDeviceButton.Name = "flowLayoutPanelDeviceButton";
            this.flowLayoutPanelDeviceButton.Size = new System.Drawing.Size(378, 235);
            this.flowLayoutPanelDeviceButton.TabIndex = 0;
            // 
            // CheckDeviceSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelDeviceButton);
            this.Name = "CheckDeviceSelector";
            this.Size = new System.Drawing.Size(378, 235);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDeviceButton;

    }
}
