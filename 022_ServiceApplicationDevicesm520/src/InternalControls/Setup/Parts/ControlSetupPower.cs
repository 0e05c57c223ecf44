/*
 * Shows and edits the device's power settings through a Selroren520 object: four shutdown times
 * and a source switch, plus live readings of sources, USB mode, charge and remaining time. Init
 * reads the settings from the driver once, fills mData and sets the controls. After that,
 * OnValueChanged copies edits into mData, and the worker's idle method sends changed values to the
 * driver and polls status, both under a lock on mData.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    [System.ComponentModel.ToolboxItem(false)]
	public partial class ControlSetupPower : UserControl
	{
		Selroren520 mLibObject;
		ThreadWorker mWorker;
        /// <summary>
        /// Shared by the UI handler and the idle method and used as their lock object, so it is
        /// created before Init sets any control and raises its events.
        /// </summary>
        PowerData mData = null;
        
        public ControlSetupPower(Selroren520 libObject)
        {
            InitializeComponent();

            this.mLibObject = libObject;
            this.Text = GetDescriptor().Name;

			mData = new PowerData();

			Init();

            // The idle method is attached only after Init has filled mData and the controls, so
            // polling starts from the values just read from the device.
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = new ThreadedMethod(mWorkerIdle);
        }

        /// <summary>
        /// Called from Dispose in the designer part so the worker is disposed together with the
        /// control.
        /// </summary>
        private void BeforeDisposing()
        {
            mWorker.Dispose();
        }

        private void Init()
        {
            {
                // Each answer is tested through its own bool conversion, and when it is false
                // mData keeps what PowerData already held. Device values go in through
                // ValueAndReset, unlike the Value writes in OnValueChanged whose Changed flags the
                // idle method checks.
                Driver520PowerAnswerGetShutdownTime answer = mLibObject.Driver.Exchange(new Driver520PowerRequestGetShutdownTime()) as Driver520PowerAnswerGetShutdownTime;
                if (answer)
                {
                    mData.BacklightSupply.ValueAndReset = answer.BacklightSupply;
                    mData.BackLightBattery.ValueAndReset = answer.BackLightBattery;
                    mData.DeviceSupply.ValueAndReset = answer.DeviceSupply;
                    mData.DeviceBattery.ValueAndReset = answer.DeviceBattery;
                }
            }

            {
                Driver520PowerAnswerGetTransSource answer = mLibObject.Driver.Exchange(new Driver520PowerRequestGetTransSource()) as Driver520PowerAnswerGetTransSource;
                if (answer)
                {
                    mData.TransSourceActive.ValueAndReset = answer.SourceActive;
                }
            }


            // Setting the pickers and checkbox raises their change events when the value differs,
            // so OnValueChanged also runs here and writes the same values back into mData.
            dtpBackLightBattery.SetSecondsTotal(mData.BackLightBattery.Value);
            dtpBacklightSupply.SetSecondsTotal(mData.BacklightSupply.Value);
            dtpDeviceBattery.SetSecondsTotal(mData.DeviceBattery.Value);
            dtpDeviceSupply.SetSecondsTotal(mData.DeviceSupply.Value);

            cbTransSourceEnabled.Checked = mData.TransSourceActive.Value;
        }

		private void mWorkerIdle()
		{
            // Held across all driver exchanges below so edits from OnValueChanged cannot
            // interleave with reading and clearing the Changed flags.
            lock (mData)
            {
                {
                    Driver520PowerAnswerGetSources answer = mLibObject.Driver.Exchange(new Driver520PowerRequestGetSources()) as Driver520PowerAnswerGetSources;
                    if (answer)
                    {
                        mData.PowerSupplyConnected = answer.PowerSupplyConnected;
                        mData.AccumulatorConnected = answer.AccumulatorConnected;
                        mData.UsbMode = answer.Usb;
                    }
                }

                {
                    Driver520PowerAnswerGetChargeLevel answer = mLibObject.Driver.Exchange(new Driver520PowerRequestGetChargeLevel()) as Driver520PowerAnswerGetChargeLevel;
                    if (answer)
                    {
                        int level = answer.Percent;

                        // The reported percent is clamped to 0..100 before it is stored, so 120
                        // shows as 100% and -5 as 0%.
                        if (level < 0)
                        {
                            level = 0;
                        }
                                
                        if (level > 100)
                        {
                            level = 100;
                        }

                        mData.ChargingState = answer.State;
                        mData.ChargeLevel = level;
                        mData.ChargeRemainingTime = answer.RemainingTime;
                    }
                }

                // All four shutdown times are sent in one request when any of them changed. The
                // flags are cleared before the exchange and its answer is not checked, so each
                // edit is sent once.
                if (mData.BacklightSupply.Changed || mData.BackLightBattery.Changed || mData.DeviceSupply.Changed || mData.DeviceBattery.Changed)
                {
                    mData.BacklightSupply.Changed = false;
                    mData.BackLightBattery.Changed = false;
                    mData.DeviceSupply.Changed = false;
                    mData.DeviceBattery.Changed = false;

                    mLibObject.Driver.Exchange(new Driver520PowerRequestSetShutdownTime(
                        mData.BacklightSupply.Value, mData.BackLightBattery.Value, mData.DeviceSupply.Value, mData.DeviceBattery.Value
                    ));
                }

                if (mData.TransSourceActive.Changed)
                {
                    mData.TransSourceActive.Changed = false;

                    mLibObject.Driver.Exchange(new Driver520PowerRequestSetTransSource(mData.TransSourceActive.Value));
                }
            }

            mWorker.EnqueueSyncMethod(delegate()
            {
                lPowerSourceConnected.Text = mData.PowerSupplyConnected ? "Подключён" : "Отключён";
                lInternalSourceConnecter.Text = mData.AccumulatorConnected ? "Подключён" : "Отключён";

                // A UsbMode or ChargingState value not listed in these switches leaves the
                // previous label text in place.
                switch (mData.UsbMode)
                {
                    case UsbPowerMode.SelfPowered:
                        lUsbPowerMode.Text = "Автономное питание";
                        break;

                    case UsbPowerMode.Usb100mA:
                        lUsbPowerMode.Text = "100 мА";
                        break;

                    case UsbPowerMode.Usb250mA:
                        lUsbPowerMode.Text = "250 мА";
                        break;

                    case UsbPowerMode.Usb400mA:
                        lUsbPowerMode.Text = "400 мА";
                        break;
                }

                switch (mData.ChargingState)
                {
                    case ChargerState.Disabled:
                        lChargingActive.Text = "Отключена";
                        break;

                    case ChargerState.Enabled:
                        lChargingActive.Text = "Включена";
                        break;

                    case ChargerState.Failed:
                        lChargingActive.Text = "Ошибка";
                        break;
                }

                {
                    pbChargeLevel.CustomText = string.Format("{0}%", mData.ChargeLevel);
                    pbChargeLevel.Value = mData.ChargeLevel;
                }

                // Shows the raw RemainingTime number with a minutes suffix, so 45 becomes "45
                // мин".
                lRemainingTime.Text = string.Format("{0} мин", mData.ChargeRemainingTime);
            });
		}

        /// <summary>
        /// One handler serves all four pickers and the checkbox and picks the mData field by
        /// sender. Picker values are stored as whole seconds converted to UInt32.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            lock (mData)
            {
                if (sender == dtpBacklightSupply)
                {
                    mData.BacklightSupply.Value = Convert.ToUInt32(dtpBacklightSupply.GetSecondsTotal());
                }

                if (sender == dtpBackLightBattery)
                {
                    mData.BackLightBattery.Value = Convert.ToUInt32(dtpBackLightBattery.GetSecondsTotal());
                }

                if (sender == dtpDeviceSupply)
                {
                    mData.DeviceSupply.Value = Convert.ToUInt32(dtpDeviceSupply.GetSecondsTotal());
                }

                if (sender == dtpDeviceBattery)
                {
                    mData.DeviceBattery.Value = Convert.ToUInt32(dtpDeviceBattery.GetSecondsTotal());
                }

                if (sender == cbTransSourceEnabled)
                {
                    mData.TransSourceActive.Value = cbTransSourceEnabled.Checked;
                }
            }
        }



		/// <summary>
		/// Static so the constructor can take its Text from the Name of a new descriptor, which
		/// also carries a description, the default icon and this control's type.
		/// </summary>
		public static ModeDescriptor GetDescriptor()
		{
			ModeDescriptor m = new ModeDescriptor("Питание",
				"Настройки питания",
				Resources.icon_default,
				typeof(ControlSetupPower));
			return m;
		}
	}
}
