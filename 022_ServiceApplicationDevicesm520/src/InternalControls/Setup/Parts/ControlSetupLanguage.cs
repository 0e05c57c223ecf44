/*
 * A setup page that shows the device's interface language as two radio buttons and writes a new
 * choice back to the device through the driver. The constructor reads the current language, stores
 * it in mLanguage, and then checks the matching button. Any change to either button sends the
 * checked language once.
 */
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    [ToolboxItem(false)]
	public partial class ControlSetupLanguage : UserControl
    {
        private Selroren520 mLibObject;
        private SettingsProperty<Languages> mLanguage;

        public ControlSetupLanguage(Selroren520 libObject)
		{
			InitializeComponent();

            mLibObject = libObject;
            Text = GetDescriptor().Name;

            Languages l = GetLanguage();
            // mLanguage has to exist before a button is checked, because checking raises
            // OnValueChanged, which uses it.
            mLanguage = new SettingsProperty<Languages>(l);
            // A value other than Russian or English leaves both buttons unchecked.
            switch (l)
            {
                case Languages.Russian: 
                    {
                        rbRussian.Checked = true;
                        break;
                    }
                case Languages.English:
                    {
                        rbEnglish.Checked = true;
                        break;
                    }
            }
        }

        private Languages GetLanguage()
        {
            // Russian is the fallback when the reply is not a get-language answer or fails its own
            // boolean check.
            Languages r = Languages.Russian;

            Driver520ServiceAnswerGetLanguage answer = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetLanguage()) as Driver520ServiceAnswerGetLanguage;
            if (answer)
            {
                r = answer.Value;
            }

            return r;
        }

        private void SetLanguage(Languages value)
        {
            // The device's reply is not examined, so a failed write is not reported here.
            mLibObject.Driver.Exchange(new Driver520ServiceRequestSetLanguage(value));
        }

        /// <summary>
        /// Both buttons share this handler, so switching languages runs it twice. Each run sets the
        /// value from whichever button is checked, and the flag is cleared after sending so it
        /// marks only values not yet sent.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e) 
        {
            if (rbRussian.Checked)
            {
                mLanguage.Value = Languages.Russian;
            }

            if (rbEnglish.Checked)
            {
                mLanguage.Value = Languages.English;
            }

            if (mLanguage.Changed)
            {
                SetLanguage(mLanguage.Value);
                mLanguage.Changed = false;
            }

        }

        public static ModeDescriptor GetDescriptor()
        {
            // The descriptor's name also serves as the page's Text in the constructor.
            ModeDescriptor mdSetup = new ModeDescriptor("Язык", "", Resources.icon_default, typeof(ControlSetupLanguage));
            return mdSetup;
        }
	}
}
