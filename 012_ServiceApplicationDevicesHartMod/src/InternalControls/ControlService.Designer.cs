using System;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Hart;


namespace ServiceApplication.Devices.HartModem.InternalControls
{
    public class ControlService: UserControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bReset = new System.Windows.Forms.Button();
            this.bResetFlag = new System.Windows.Forms.Button();
            this.gbService = new System.Windows.Forms.GroupBox();
            this.gbService.SuspendLayout();
            this.SuspendLayout();
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(46, 61);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(251, 23);
            this.bReset.TabIndex = 28;
            this.bReset.Text = "Перезапуск устройства";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(OnClick);
            // 
            // bResetFlag
            // 
            this.bResetFlag.Location = new System.Drawing.Point(46, 32);
            this.bResetFlag.Name = "bResetFlag";
            this.bResetFlag.Size = new System.Drawing.Size(251, 23);
            this.bResetFlag.TabIndex = 27;
            this.bResetFlag.Text = "Сброс флага \"Конфигурация изменена\"";
            this.bResetFlag.UseVisualStyleBackColor = true;
            this.bResetFlag.Click += new System.EventHandler(OnClick);
            // 
            // gbService
            // 
            this.gbService.Controls.Add(this.bResetFlag);
            this.gbService.Controls.Add(this.bReset);
            this.gbService.Location = new System.Drawing.Point(65, 65);
            this.gbService.Name = "gbService";
            this.gbService.Size = new System.Drawing.Size(341, 116);
            this.gbService.TabIndex = 29;
            this.gbService.TabStop = false;
            this.gbService.Text = "Сервисные функции";
            // 
            // ControlService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbService);
            this.Name = "ControlService";
            this.Size = new System.Drawing.Size(477, 310);
            this.gbService.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.Button bResetFlag;
        private System.Windows.Forms.GroupBox gbService;
        HartExchanger mExchanger;

        /// <summary>
        /// Панелька состояния датчика, внедренная в UserControl.
        /// </summary>
        ControlStatus mStatusControl;

        #region Конструктор

        public ControlService(HartExchanger exchanger)
        {
            InitializeComponent();

            mExchanger = exchanger;

            mStatusControl = new ControlStatus();
            mStatusControl.SetTopAndWidth(gbService);
            Controls.Add(mStatusControl);
        }

        #endregion Конструктор

        #region Обработчикм событий

        private void OnClick(Object sender, EventArgs e)
        {
            if (sender == bReset)
            {
                HartAnswerStatus answer = mExchanger.ResetDevice();

                if ((answer == null) == false)
                {
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
            }

            if (sender == bResetFlag)
            {
                HartAnswerStatus answer = mExchanger.ResetConfigChangedFlag();

                if ((answer == null) == false)
                {
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
            }
        }

        #endregion Обработчикм событий

        #region Статические методы

        public static Menu.ModeDescriptor GetDescriptor()
        {
            Menu.ModeDescriptor md = new Menu.ModeDescriptor(
                "Сервисные функции",
                "",
                null,
                typeof(InternalControls.ControlService));

            return md;
        }

        #endregion Статические методы

    }
}
