/*
 * Shows the device's sound indication as one checkbox. The constructor reads the current flag
 * through the driver, seeds a change-tracking property with it and then shows it in the checkbox.
 * Each toggle after that is written back to the device only when the tracked property reports a
 * change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    [ToolboxItem(false)]
    public partial class ControlSetupSound : UserControl
    {
        private Selroren520 mLibObject;
        private SettingsProperty<bool> mSound;

        public ControlSetupSound(Selroren520 libObject)
        {
            // Инициализация компонентов
            InitializeComponent();

            // Запомнить класс библиотеки
            mLibObject = libObject;

            // Прописать идентификатор окна
            Text = GetDescriptor().Name;

            // Получить значение атрибутов
            bool sound = GetSound();

            // Начальная установка
            mSound = new SettingsProperty<bool>(sound);
            // Set only after mSound exists, since changing Checked can raise OnValueChanged, which
            // reads mSound.
            cbSound.Checked = sound;     
        }

        private bool GetSound()
        {
            // Stays false when the driver answer does not convert to true.
            bool value = false;

            Driver520ServiceAnswerGetSound answer = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetSound()) as Driver520ServiceAnswerGetSound;
            if ((bool)answer) value = answer.Value;

            return value;
        }

        private void SetSound(bool value)
        {
            mLibObject.Driver.Exchange(new Driver520ServiceRequestSetSound(value));
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            mSound.Value = cbSound.Checked;
            if (mSound.Changed)
            {
                // Reset before sending, so each later toggle is judged on its own.
                mSound.Changed = false;
                SetSound(mSound.Value);
            }         
        }

        public static ModeDescriptor GetDescriptor()
        {
            // The constructor also uses this descriptor's name as the control's Text.
            ModeDescriptor result = new ModeDescriptor(@"Звук", @"", Resources.icon_default, typeof(ControlSetupSound));
            return result;
        }
    }
}
