using System;
using System.Drawing;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Hart;


namespace ServiceApplication.Devices.HartModem.InternalControls
{
    public class ControlTags: UserControl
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
            this.gbTags = new System.Windows.Forms.GroupBox();
            this.bSetMessage = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.lMessage = new System.Windows.Forms.Label();
            this.bSetTags = new System.Windows.Forms.Button();
            this.lDescriptor = new System.Windows.Forms.Label();
            this.dtDate = new System.Windows.Forms.DateTimePicker();
            this.lTag = new System.Windows.Forms.Label();
            this.tbDescriptor = new System.Windows.Forms.TextBox();
            this.lDate = new System.Windows.Forms.Label();
            this.tbTag = new System.Windows.Forms.TextBox();
            this.gbTags.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTags
            // 
            this.gbTags.Controls.Add(this.bSetMessage);
            this.gbTags.Controls.Add(this.tbMessage);
            this.gbTags.Controls.Add(this.lMessage);
            this.gbTags.Controls.Add(this.bSetTags);
            this.gbTags.Controls.Add(this.lDescriptor);
            this.gbTags.Controls.Add(this.dtDate);
            this.gbTags.Controls.Add(this.lTag);
            this.gbTags.Controls.Add(this.tbDescriptor);
            this.gbTags.Controls.Add(this.lDate);
            this.gbTags.Controls.Add(this.tbTag);
            this.gbTags.Location = new System.Drawing.Point(65, 65);
            this.gbTags.Name = "gbTags";
            this.gbTags.Size = new System.Drawing.Size(236, 214);
            this.gbTags.TabIndex = 4;
            this.gbTags.TabStop = false;
            this.gbTags.Text = "Метки";
            // 
            // bSetMessage
            // 
            this.bSetMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetMessage.Location = new System.Drawing.Point(99, 182);
            this.bSetMessage.Name = "bSetMessage";
            this.bSetMessage.Size = new System.Drawing.Size(127, 23);
            this.bSetMessage.TabIndex = 24;
            this.bSetMessage.Text = "Изменить сообщение";
            this.bSetMessage.UseVisualStyleBackColor = true;
            this.bSetMessage.Click += new System.EventHandler(OnClick);
            // 
            // tbMessage
            // 
            this.tbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMessage.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbMessage.Location = new System.Drawing.Point(9, 156);
            this.tbMessage.MaxLength = 32;
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.Size = new System.Drawing.Size(217, 20);
            this.tbMessage.TabIndex = 23;
            // 
            // lMessage
            // 
            this.lMessage.AutoSize = true;
            this.lMessage.Location = new System.Drawing.Point(6, 140);
            this.lMessage.Name = "lMessage";
            this.lMessage.Size = new System.Drawing.Size(68, 13);
            this.lMessage.TabIndex = 22;
            this.lMessage.Text = "Сообщение:";
            // 
            // bSetTags
            // 
            this.bSetTags.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetTags.Location = new System.Drawing.Point(99, 98);
            this.bSetTags.Name = "bSetTags";
            this.bSetTags.Size = new System.Drawing.Size(127, 23);
            this.bSetTags.TabIndex = 21;
            this.bSetTags.Text = "Изменить метки";
            this.bSetTags.UseVisualStyleBackColor = true;
            this.bSetTags.Click += new System.EventHandler(OnClick);
            // 
            // lDescriptor
            // 
            this.lDescriptor.AutoSize = true;
            this.lDescriptor.Location = new System.Drawing.Point(6, 48);
            this.lDescriptor.Name = "lDescriptor";
            this.lDescriptor.Size = new System.Drawing.Size(57, 13);
            this.lDescriptor.TabIndex = 3;
            this.lDescriptor.Text = "Описание";
            // 
            // dtDate
            // 
            this.dtDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtDate.Location = new System.Drawing.Point(63, 72);
            this.dtDate.Name = "dtDate";
            this.dtDate.Size = new System.Drawing.Size(163, 20);
            this.dtDate.TabIndex = 20;
            // 
            // lTag
            // 
            this.lTag.AutoSize = true;
            this.lTag.Location = new System.Drawing.Point(6, 22);
            this.lTag.Name = "lTag";
            this.lTag.Size = new System.Drawing.Size(25, 13);
            this.lTag.TabIndex = 3;
            this.lTag.Text = "Тег";
            // 
            // tbDescriptor
            // 
            this.tbDescriptor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescriptor.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbDescriptor.Location = new System.Drawing.Point(63, 45);
            this.tbDescriptor.MaxLength = 16;
            this.tbDescriptor.Name = "tbDescriptor";
            this.tbDescriptor.Size = new System.Drawing.Size(163, 20);
            this.tbDescriptor.TabIndex = 19;
            // 
            // lDate
            // 
            this.lDate.AutoSize = true;
            this.lDate.Location = new System.Drawing.Point(6, 76);
            this.lDate.Name = "lDate";
            this.lDate.Size = new System.Drawing.Size(33, 13);
            this.lDate.TabIndex = 3;
            this.lDate.Text = "Дата";
            // 
            // tbTag
            // 
            this.tbTag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTag.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbTag.Location = new System.Drawing.Point(63, 19);
            this.tbTag.MaxLength = 8;
            this.tbTag.Name = "tbTag";
            this.tbTag.Size = new System.Drawing.Size(163, 20);
            this.tbTag.TabIndex = 19;
            // 
            // ControlTags
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbTags);
            this.Name = "ControlTags";
            this.Size = new System.Drawing.Size(375, 418);
            this.gbTags.ResumeLayout(false);
            this.gbTags.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbTags;
        private System.Windows.Forms.Button bSetMessage;
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.Button bSetTags;
        private System.Windows.Forms.Label lDescriptor;
        private System.Windows.Forms.DateTimePicker dtDate;
        private System.Windows.Forms.Label lTag;
        private System.Windows.Forms.TextBox tbDescriptor;
        private System.Windows.Forms.Label lDate;
        private System.Windows.Forms.TextBox tbTag;
        HartExchanger mExchanger;

        /// <summary>
        /// Панелька состояния датчика, внедренная в UserControl.
        /// </summary>
        ControlStatus mStatusControl;

        #region Конструктор

        public ControlTags(HartExchanger exchanger)
        {
            InitializeComponent();

            mExchanger = exchanger;

            mStatusControl = new ControlStatus();
            mStatusControl.SetTopAndWidth(gbTags);
            Controls.Add(mStatusControl);

            if (mExchanger.DeviceInfo.TagInfoGet == false)
                mExchanger.RefreshTags();

            if (mExchanger.DeviceInfo.MessageInfoGet == false)
                mExchanger.RefreshMessage();

            RefreshFields();
        }

        #endregion Конструктор

        #region Вспомогательные методы

        private void RefreshFields()
        {
            tbTag.Text = mExchanger.DeviceInfo.Tag;
            tbDescriptor.Text = mExchanger.DeviceInfo.Descriptor;

            if (mExchanger.DeviceInfo.Date > new DateTime(1900, 1, 1) && mExchanger.DeviceInfo.Date < new DateTime(2099, 12, 31))
                dtDate.Value = mExchanger.DeviceInfo.Date;
            else
                dtDate.Value = DateTime.Now;

            tbMessage.Text = mExchanger.DeviceInfo.Message;
        }

        #endregion Вспомогательные методы

        #region Обработчикм событий

        private void OnClick(Object sender, EventArgs e)
        {
            if (sender == bSetTags)
            {
                HartAnswerStatus answer = mExchanger.SetTags(tbTag.Text, tbDescriptor.Text, dtDate.Value);

                if ((answer == null) == false)
                {
                    RefreshFields();
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
                return;
            }

            if (sender == bSetMessage)
            {
                HartAnswerStatus answer = mExchanger.SetMessage(tbMessage.Text);

                if ((answer == null) == false)
                {
                    RefreshFields();
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
                return;
            }
        }

        #endregion Обработчикм событий

        #region Статические методы

        public static Menu.ModeDescriptor GetDescriptor()
        {
            Menu.ModeDescriptor md = new Menu.ModeDescriptor(
                "Настройка меток",
                "Просмотр и настройка метки, описания, даты, сообщения",
                null,
                typeof(InternalControls.ControlTags));

            return md;
        }

        #endregion Статические методы
    }
}
