/*
 * Lets the user set the contrast and brightness of the device screen with two sliders. The
 * constructor reads both values from the device through Driver.Exchange and seeds a
 * SettingsProperty and a trackbar with each. From then on every slider move goes through
 * OnValueChanged, which sends a set request only when the property reports a change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    [ToolboxItem(false)]
    public class ControlSetupDisplay : System.Windows.Forms.UserControl
    {
        #region Fields.
        Selroren520 mLibObject;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TrackBar tbContrast;
        /// <summary>
        /// Holds the contrast value; OnValueChanged writes slider values into it and checks its
        /// Changed flag, and mBright does the same for brightness.
        /// </summary>
        private SettingsProperty<int> mContrast;

        private System.Windows.Forms.TrackBar tbBright;
        private SettingsProperty<int> mBright;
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
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbContrast = new System.Windows.Forms.TrackBar();
            this.tbBright = new System.Windows.Forms.TrackBar();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBright)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 19);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(54, 13);
            label1.TabIndex = 1;
            label1.Text = "Контраст";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(13, 70);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(50, 13);
            label2.TabIndex = 1;
            label2.Text = "Яркость";
            // 
            // tbContrast
            // 
            this.tbContrast.Location = new System.Drawing.Point(135, 3);
            this.tbContrast.Maximum = 100;
            this.tbContrast.Name = "tbContrast";
            this.tbContrast.Size = new System.Drawing.Size(304, 45);
            this.tbContrast.TabIndex = 2;
            this.tbContrast.TickFrequency = 5;
            this.tbContrast.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tbBright
            // 
            this.tbBright.Location = new System.Drawing.Point(135, 54);
            this.tbBright.Maximum = 100;
            this.tbBright.Name = "tbBright";
            this.tbBright.Size = new System.Drawing.Size(304, 45);
            this.tbBright.TabIndex = 2;
            this.tbBright.TickFrequency = 5;
            this.tbBright.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // ControlSetupDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbBright);
            this.Controls.Add(this.tbContrast);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Name = "ControlSetupDisplay";
            this.Size = new System.Drawing.Size(495, 333);
            ((System.ComponentModel.ISupportInitialize)(this.tbContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBright)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public ControlSetupDisplay(Selroren520 libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            this.Text = GetDescriptor().Name;
           
            // Each property is created before its trackbar's Value is set, because setting Value
            // raises ValueChanged and the handler reads mContrast and mBright. The trackbars
            // accept 0 to 100, so the values read must lie in that range.
            int contrast = (int)GetContrast();
            mContrast = new SettingsProperty<int>(contrast);
            tbContrast.Value = contrast;

            int bright = (int)GetBright();
            mBright = new SettingsProperty<int>(bright);
            tbBright.Value = bright;
        }

        /// <summary>
        /// Returns 0 when the answer converts to false, so a failed read puts the slider at 0.
        /// </summary>
        private int GetContrast()
        {
            int value = 0;
            Driver520ServiceAnswerGetContrast answerGetContrast = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetContrast()) as Driver520ServiceAnswerGetContrast;
            if ((bool)(Driver520Answer)answerGetContrast)
                value = answerGetContrast.Value;

            return value;
        }
        /// <summary>
        /// Sends the value and ignores the answer.
        /// </summary>
        private void SetContrast(int value)
        {
            mLibObject.Driver.Exchange(new Driver520ServiceRequestSetContrast(value));
        }

        private int GetBright()
        {
            int value = 0;
            Driver520ServiceAnswerGetBright answerGetBright = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetBright()) as Driver520ServiceAnswerGetBright;
            if ((bool)(Driver520Answer)answerGetBright)
                value = answerGetBright.Value;

            return value;
        }
        private void SetBright(int value)
        {
            mLibObject.Driver.Exchange(new Driver520ServiceRequestSetBright(value));
        }

        /// <summary>
        /// Both trackbars share this handler, and sender selects which setting is updated.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (sender == tbContrast)
            {
                mContrast.Value = tbContrast.Value;
                // The device is written only when the property reports Changed, and the flag is
                // cleared after the write.
                if (mContrast.Changed)
                {
                    SetContrast(mContrast.Value);
                    mContrast.Changed = false;
                }
            }
            if (sender == tbBright)
            {
                mBright.Value = tbBright.Value;
                if (mBright.Changed)
                {
                    SetBright(mBright.Value);
                    mBright.Changed = false;
                }
            }
        }

        /// <summary>
        /// Static, so a descriptor can be made without creating the control; the short description
        /// is empty and the icon is the default one.
        /// </summary>
        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor md = new ModeDescriptor("Экран", "",
                                                   Resources.icon_default,
                                                   typeof(ControlSetupDisplay));
            return md;
        }
    }      
}
