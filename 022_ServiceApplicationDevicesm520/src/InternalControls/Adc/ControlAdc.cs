/*
 * A panel that polls raw ADC codes from the device for two selectable channels and plots each one
 * on its own chart over time. The constructor builds the two chart series, fills both combo boxes
 * with the channels, hooks the polling step to the worker's idle method and loads the saved
 * options. When Start is clicked, each idle pass sends only the driver exchanges the two selected
 * channels need. If every exchange succeeds, it hands a snapshot of the codes to the worker's
 * EnqueueSyncMethod, which appends points and updates the labels. Options are saved again when the
 * control is disposed.
 */
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MChart2;

namespace ServiceApplication.Devices.m520.InternalControls.Adc
{
	[ToolboxItem( false )]
	public partial class ControlAdc : UserControl, ILibraryInterfacePart
	{
		/// <summary>
		/// Channels are saved to options as their integer values, so renumbering them changes which
		/// channel a saved setting selects.
		/// </summary>
		private enum Channel
		{
			Voltage5,
			Voltage50,
			PressureP,
			PressureT,
			Current20,
			/// <summary>
			/// Temperature is fixed at 6, so no member has the value 5.
			/// </summary>
			Temperature = 6
		}

		private Selroren520 mLibObject;
		private ThreadWorker mWorker;
		private bool mMonitoringStarted;
		/// <summary>
		/// Both fields start at Voltage5 (0) until OnSettingsChange reads the combo boxes.
		/// </summary>
		private Channel mSelectedChannel1;
		private Channel mSelectedChannel2;
		private ChartSerie mSerie1;
		private ChartSerie mSerie2;

		public ControlAdc( Selroren520 libObject )
		{
			InitializeComponent();
			Text = @"АЦП";
			mLibObject = libObject;
			// The 10-second window lasts only until OnSettingsChange replaces LimitTime with the
			// picker's interval.
			mSerie1 = new ChartSerie( Color.Navy, 2F, TimeSpan.FromSeconds( 10 ) );
			chart1.AxisTypeX = AxisValueType.DateTime;
			chart1.AxisTypeY = AxisValueType.Double;
			chart1.AddSerie( mSerie1 );
			chart1.AxisY.Format = @"{0:F0}";
			mSerie2 = new ChartSerie( Color.Navy, 2F, TimeSpan.FromSeconds( 10 ) );
			chart2.AxisTypeX = AxisValueType.DateTime;
			chart2.AxisTypeY = AxisValueType.Double;
			chart2.AddSerie( mSerie2 );
			chart2.AxisY.Format = @"{0:F0}";
			// combo boxes load
			foreach ( Channel value in Enum.GetValues( typeof ( Channel ) ) ) {
				cbChannel1.Items.Add( value );
				cbChannel2.Items.Add( value );
            }
            mMonitoringStarted = false;
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = mWorkerIdle;
            // This must run after the items are added, so that setting SelectedItem can match a
            // list entry.
            LoadSettings();
        }
        /// <summary>
        /// Called from Dispose in the designer part, before the components are disposed.
        /// </summary>
        private void BeforeDisposing() {
		    mWorker.Dispose();
            SaveSettings();
        }
        private bool IsChannelUsed( Channel value )
        {
            return ( mSelectedChannel1 == value || mSelectedChannel2 == value );
        }
		private void mWorkerIdle()
		{
			// Nothing is polled until ClickStart sets this flag.
			if ( mMonitoringStarted ) {
				Dictionary<Channel, int> codes = new Dictionary<Channel, int>();
				bool dataReceived = false;
				bool badExchange = false;
				// request for pressure
				if ( IsChannelUsed( Channel.PressureP )  || IsChannelUsed( Channel.PressureT ) ) {
					Driver520ModulesAnswerGetAdc answer = mLibObject.Driver.Exchange( new Driver520ModulesRequestGetAdc( 0 ) ) as Driver520ModulesAnswerGetAdc;
					// The answer object is tested directly as a condition; if the test fails, the
					// whole cycle is marked bad.
					if ( answer ) {
						codes[Channel.PressureP] = answer.PressureCode;
						// One exchange returns both pressure codes, so selecting either of the two
						// pressure channels triggers it.
						codes[Channel.PressureT] = answer.TemperatureCode;
						dataReceived = true;
					}
					else {
						badExchange = true;
					}
				}
				// request for current 20ma
				if ( IsChannelUsed( Channel.Current20 ) || IsChannelUsed( Channel.Temperature ) ) {
					Driver520IMeasAnswerGetAdc answer = mLibObject.Driver.Exchange( new Driver520IMeasRequestGetAdc() ) as Driver520IMeasAnswerGetAdc;
					if ( answer ) {
						codes[Channel.Current20] = Convert.ToInt32( answer.AdcI );
						// Later voltage exchanges overwrite Temperature. For example, with
						// Temperature and Voltage5 selected, the code shown comes from the 5 V
						// exchange.
						codes[Channel.Temperature] = Convert.ToInt32( answer.AdcT );
						dataReceived = true;
					}
					else {
						badExchange = true;
					}
				}
                if (IsChannelUsed(Channel.Voltage5)) {
                    Driver520UMeasAnswerGetAdc answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestGetAdc(UmeasRange.Umeas5V)) as Driver520UMeasAnswerGetAdc;
                    if (answer) {
                        codes[Channel.Voltage5] = Convert.ToInt32(answer.AdcU);
                        codes[Channel.Temperature] = Convert.ToInt32(answer.AdcT);
                        dataReceived = true;
                    }
                    else {
                        badExchange = true;
                    }
                }
				if ( IsChannelUsed( Channel.Voltage50 ) ) {
					Driver520UMeasAnswerGetAdc answer = mLibObject.Driver.Exchange( new Driver520UMeasRequestGetAdc( UmeasRange.Umeas50V ) ) as Driver520UMeasAnswerGetAdc;
					if ( answer ) {
                        codes[Channel.Voltage50] = Convert.ToInt32( answer.AdcU );
                        codes[Channel.Temperature] = Convert.ToInt32( answer.AdcT );
                        dataReceived = true;
					}
					else {
						badExchange = true;
					}
				}
				// provide 
				if ( dataReceived && !badExchange ) {
					// The closure uses this copy and the timestamp dt taken here.
					Dictionary<Channel, int> savedCodes = new Dictionary<Channel, int>( codes );
					DateTime dt = DateTime.Now;
					mWorker.EnqueueSyncMethod( () => {
                        // The channel combo boxes are disabled while monitoring, so the selected
                        // channels are those polled in this cycle.
                        mSerie1.Add( dt, savedCodes[mSelectedChannel1] );
                        mSerie2.Add( dt, savedCodes[mSelectedChannel2] );
                        // A code of 1234 appears as "0x0004D2 (1234)".
                        string text1 = string.Format( "0x{0:X6} ({0})", savedCodes[mSelectedChannel1] );
                        string text2 = string.Format( "0x{0:X6} ({0})", savedCodes[mSelectedChannel2] );
                        labelChartMonitoringValue1.Text = text1;
                        labelChartMonitoringValue2.Text = text2;
                        chart1.Invalidate();
                        chart2.Invalidate();
                        return;
					});
				}
			}
		}

		#region Interface implementation

		public void PrepareControlBackFromStack()
		{
		}

		public void RevokeControlFromInterface()
		{
		}

		public void InitializeData()
		{
		}
		#endregion

		#region UI events
		public void ClickStart( object sender, EventArgs args )
		{
			// Each click toggles monitoring. The interval picker stays enabled, so the window can
			// change while monitoring.
			if ( !mMonitoringStarted ) {
				mMonitoringStarted = true;
				SetControlsEnabled( false );
			}
			else {
				mMonitoringStarted = false;
				SetControlsEnabled( true );
			}
		}

		private void OnSettingsChange( object sender, EventArgs e )
		{
			// SelectedIndex is -1 when nothing is selected; in that case the previous channel is
			// kept.
			if ( cbChannel1.SelectedIndex >= 0 ) {
				mSelectedChannel1 = ( Channel )cbChannel1.SelectedItem;
			}
			if ( cbChannel2.SelectedIndex >= 0 ) {
				mSelectedChannel2 = ( Channel )cbChannel2.SelectedItem;
			}
			// The picker's time of day is read as a duration, so 00:05:00 gives a 300-second
			// window.
			mSerie1.LimitTime = TimeSpan.FromSeconds( dtpMonitoringInterval.GetSecondsTotal() );
            mSerie2.LimitTime = TimeSpan.FromSeconds( dtpMonitoringInterval.GetSecondsTotal() );
		}

		private void SetControlsEnabled( bool value )
		{
			cbChannel1.Enabled = value;
            cbChannel2.Enabled = value;
            bStart.Text = value ? @"Запустить" : @"Остановить";
		}
		#endregion

		#region Options
        private void LoadSettings() {
            // If the saved value is outside the picker's range, SetSecondsTotal returns false and
            // the picker keeps its designer value.
            dtpMonitoringInterval.SetSecondsTotal( ( uint )SavedContainer<Options>.Instance.Adc.WindowSeconds );
            cbChannel1.SelectedItem = ( Channel )SavedContainer<Options>.Instance.Adc.Channel1;
            cbChannel2.SelectedItem = ( Channel )SavedContainer<Options>.Instance.Adc.Channel2;
            // Setting a property to its current value raises no event, so this call makes sure the
            // fields and window limits are applied.
            OnSettingsChange( this, EventArgs.Empty );
        }

        private void SaveSettings() {
            // Channels are stored as the enum's integer values.
            SavedContainer<Options>.Instance.Adc.WindowSeconds = ( int )dtpMonitoringInterval.GetSecondsTotal();
            SavedContainer<Options>.Instance.Adc.Channel1 = ( int )mSelectedChannel1;
            SavedContainer<Options>.Instance.Adc.Channel2 = ( int )mSelectedChannel2;
            SavedContainer<Options>.Save();
        }
		#endregion

		#region Creation
		/// <summary>
		/// Builds the mode entry with the mode's title, description, icon and control type.
		/// </summary>
		public static ModeDescriptor GetDescriptor()
		{
			ModeDescriptor descriptor = new ModeDescriptor( "АЦП", "Просмотр кодов с аналогово-цифрового преобразователя", Resources.icon_monitoring, typeof ( ControlAdc ) );
			return descriptor;
		}
		#endregion
	}
}
