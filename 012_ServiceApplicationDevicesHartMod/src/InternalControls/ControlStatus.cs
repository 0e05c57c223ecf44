/*
 * Shows the error and state fields of a HartAnswerStatus as timestamped lines in a read-only text
 * box, and can place itself directly under another control. Hosts create it, call SetTopAndWidth
 * once their own layout exists, and call SetStatusMessages after each exchange.
 */
using ServiceApplication.Hart;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Devices.HartModem.InternalControls
{
    /// <summary>
    /// класс для создания отображения состояния устройства
    /// </summary>
    public class ControlStatus:UserControl
    {
        #region constructors
        public ControlStatus():base()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Установка текста сообщения статуса
        /// </summary>
        /// <param name="status">статус</param>
        public void SetStatusMessages(HartAnswerStatus status) 
        {
            // Clearing first means a null status leaves the box empty rather than showing the
            // previous answer.
            tbStatus.Clear();
            if (status != null)
            {
                string timeStr = string.Format("{0:HH:mm:ss}",DateTime.Now);
                // This writes three lines that share one timestamp. At 14:05:09, each line starts
                // with "14:05:09: ", followed by CommandError, DataTransmitError and DeviceStatus
                // in that order.
                tbStatus.Text = string.Format("{0}: {1}\r\n{0}: {2}\r\n{0}: {3}", 
                                timeStr, status.CommandError, status.DataTransmitError, status.DeviceStatus); 
            }
        }

        /// <summary>
        /// Задание координат элементу управления и его ширины относительно элемента
        /// </summary>
        /// <param name="upperControl"></param>
        public void SetTopAndWidth(Control upperControl)
        {
            // Top and Left are read in upperControl's parent coordinates, so the result lines up
            // only when both controls share a parent. Height is not changed and stays at the
            // designer's 107.
            Top = upperControl.Top + upperControl.Height;
            Left = upperControl.Left;
            Width = upperControl.Width;
        }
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
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.gbStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbStatus
            // 
            this.gbStatus.Controls.Add(this.tbStatus);
            this.gbStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbStatus.Location = new System.Drawing.Point(0, 0);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.Size = new System.Drawing.Size(307, 107);
            this.gbStatus.TabIndex = 5;
            this.gbStatus.TabStop = false;
            this.gbStatus.Text = "Ошибки и состояние устройства";
            // 
            // tbStatus
            // 
            this.tbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbStatus.BackColor = System.Drawing.SystemColors.Window;
            this.tbStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbStatus.Location = new System.Drawing.Point(7, 17);
            this.tbStatus.Multiline = true;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbStatus.Size = new System.Drawing.Size(294, 85);
            this.tbStatus.TabIndex = 0;
            // 
            // ControlStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbStatus);
            this.Name = "ControlStatus";
            this.Size = new System.Drawing.Size(307, 107);
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbStatus;
        private System.Windows.Forms.TextBox tbStatus;
    }
}
