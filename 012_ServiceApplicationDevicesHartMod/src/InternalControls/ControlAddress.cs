/*
 * Lets the user view and change a device's short polling address through a HartExchanger supplied
 * by the caller. The constructor loads the current address from the exchanger's DeviceInfo into a
 * numeric box and places a ControlStatus directly under the address group. Pressing the button
 * sends the entered value. It then shows the returned status, or a no-answer message when the
 * exchanger returns null. GetDescriptor wraps this control's type in a ModeDescriptor.
 */
using ServiceApplication.Core;
using ServiceApplication.Devices.HartModem.InternalControls.Menu;
using ServiceApplication.Hart;
using ServiceApplication.Types;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Devices.HartModem.InternalControls
{   
    /// <summary>
    /// Класс для управления и настройки адреса опроса
    /// </summary>
    public class ControlAddress:UserControl
    {
        #region fields
        HartExchanger mExchanger;
        ControlStatus mStatusControl;
        #endregion
        #region constructors
        public ControlAddress(HartExchanger exchanger): base()
        {
            // This must run first, because numShortId and gbAddress, used below, are created here.
            // The address read from DeviceInfo must lie within the box's 0..15 range, or the
            // NumericUpDown throws.
            InitializeComponent();

            mExchanger = exchanger;

            // установка краткого адреса
            numShortId.Value = mExchanger.DeviceInfo.shortId;

            // создание элемента статуса
            mStatusControl = new ControlStatus();
            // This puts the status box just below the group. For example, gbAddress at (46, 65)
            // with size 321x78 gives Top 143, Left 46 and Width 321.
            mStatusControl.SetTopAndWidth(gbAddress);
            this.Controls.Add(mStatusControl);
        }
        #endregion
        #region events
        /// <summary>
        /// Обработчик события нажатия на кнопки управления
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bSetShortId)
            {
                // The cast to byte cannot lose data, because numShortId is limited to 0..15.
                HartAnswerStatus status = mExchanger.SetShortId((byte)numShortId.Value);
                // A null status is treated as no reply from the device, so the box and status area
                // are left unchanged.
                if (status != null)
                {
                    // This shows the address now held in DeviceInfo rather than the number the
                    // user typed.
                    numShortId.Value = mExchanger.DeviceInfo.shortId;
                    mStatusControl.SetStatusMessages(status);
                }
                else 
                {
                    Statuses.Instance.Show(0, "Нет ответа от датчика");                
                }
            }
        }
        #endregion
        #region public
        // получить описатель режима
        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor descriptor = new ModeDescriptor("Настройка адреса опроса",
                "Просмотр и изменение адреса опроса датчика",
                null, typeof(ControlAddress));
            return descriptor;
        }
        #endregion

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
            this.numShortId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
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
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbAddress;
        private System.Windows.Forms.Button bSetShortId;
        private System.Windows.Forms.NumericUpDown numShortId;
        private System.Windows.Forms.Label lSetShortId;
    }
}
