/*
 * Shows five slot indicators and three line checkboxes for a Switch1583 device, lets the user
 * toggle each slot's current in Manometer mode, and runs a background poll of measured currents. A
 * UI timer calls updateLabels, which reads every slot state from mLib, derives the slot and line
 * flags exposed by the properties, and redraws the icons. The poll button starts Polling on a
 * worker thread, which sets up the driver board for the output mode and reads each channel's
 * current back into mLib. On dispose the timer stops, a short-circuited slot marks TestInt as
 * failed, and a running poll is signalled through mNeedStop and joined.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.switch1583.Properties;

namespace ServiceApplication.Devices.switch1583
{
	[ToolboxItem(false)]
	public partial class ControlEditLinesInt : UserControl
	{
		#region Fields

		/// <summary>
		/// Line flags are derived from the slot flags in updateLabels on every timer tick, not set
		/// directly.
		/// </summary>
		private bool mLine1 = false;
		private bool mLine2 = false;
		private bool mLine3 = false;

		private bool mSlot1 = false;
		private bool mSlot2 = false;
		private bool mSlot3 = false;
		private bool mSlot4 = false;
		private bool mSlot5 = false;

		/// <summary>
		/// Array position equals the zero-based slot index passed to mLib.
		/// </summary>
		private Label[] mLabels;

		private Thread mThPoll = null;
		private Switch1583 mLib;
		private object mLockObj;
		/// <summary>
		/// Set only by BeforeDisposing; Polling checks it before each channel, so a stop waits for
		/// at most one channel's steps to finish.
		/// </summary>
		private bool mNeedStop = false;
		/// <summary>
		/// Captured once at construction and used by updateLabels and Polling, while OnClick reads
		/// mLib.UseOutputMode live.
		/// </summary>
		private Driver1583.DeviceOutputMode mMode;
		private ToolTip mTip;

		#endregion

		#region Constructor & Disposing

		public ControlEditLinesInt(Switch1583 libObject)
		{
			InitializeComponent();

			mLib = libObject;
			mLockObj = new Object();
			mNeedStop = false;
			mMode = mLib.UseOutputMode;
			mLabels = new Label[] { labelSlot1, labelSlot2, labelSlot3, labelSlot4, labelSlot5 };
			for (int i = 0; i < mLabels.Length; i++)
			{
				mLabels[i].Image = Resources.spdmcon_select_no;
				// OnClick converts this tag back into the slot index.
				mLabels[i].Tag = i;
			}
			mTip = new ToolTip();
			timerUpdate.Start();
		}

		public ControlEditLinesInt(Switch1583 libObject, bool line1, bool line2, bool line3)
			: this(libObject)
		{
			// система управления 
			if (line1)
			{
				mLib.SetCurrent(false, 0, 2f);
				mLib.SetCurrent(false, 2, 2f);
				mLib.SetCurrent(false, 4, 2f);
			}
			// сенсор (мкк)
			if (line2)
			{
				mLib.SetCurrent(false, 3, 2f);
			}
			// каретка
			if (line3)
			{
				mLib.SetCurrent(false, 1, 2f);
			}
		}

		/// <summary>
		/// Each slot flag presets 2 on its zero-based index, so slot4 sets index 3.
		/// </summary>
		public ControlEditLinesInt(Switch1583 libObject,
			bool slot1, bool slot2, bool slot3, bool slot4, bool slot5)
			: this(libObject)
		{
			if (slot1)	mLib.SetCurrent(false, 0, 2f);
			if (slot2)	mLib.SetCurrent(false, 1, 2f);
			if (slot3)	mLib.SetCurrent(false, 2, 2f);
			if (slot4)	mLib.SetCurrent(false, 3, 2f);
			if (slot5)	mLib.SetCurrent(false, 4, 2f);
		}


		/// <summary>
		/// Called from Dispose whatever the value of disposing; the timer is stopped first so no
		/// tick redraws during teardown.
		/// </summary>
		private void BeforeDisposing()
		{
			timerUpdate.Stop();

			// проверим, нет ли короткого замыкания
			{
				String s;
				for (int idx = 0; idx < 5; idx++)
				{
					// The first short-circuited slot marks the test failed and ends the scan; with
					// none, TestInt keeps its current value.
					if (mLib.GetSlotState(idx, out s) == SlotState.ShortCircuit)
					{
						mLib.TestInt = ShortCircuitTestState.Failed;
						break;
					}
				}
			}
			if (mThPoll != null)
			{
				mNeedStop = true;
				// Blocks the calling thread until the poll loop sees mNeedStop and returns.
				mThPoll.Join();
				mThPoll = null;
			}
		}


		#endregion

		#region Client interface

		/// <summary>
		/// Состояние линии 1
		/// </summary>
		public bool Line1
		{
			get { return mLine1; }
		}

		/// <summary>
		/// Состояние линии 2
		/// </summary>
		public bool Line2
		{
			get { return mLine2; }
		}

		/// <summary>
		/// Состояние линии 3
		/// </summary>
		public bool Line3
		{
			get { return mLine3; }
		}

		/// <summary>
		/// Состояние гнезда 1 (Линия 1)
		/// </summary>
		public bool Slot1
		{
			get { return mSlot1; }
		}

		/// <summary>
		/// Состояние гнезда 2 (Линия 3)
		/// </summary>
		public bool Slot2
		{
			get { return mSlot2; }
		}

		/// <summary>
		/// Состояние гнезда 3 (Линия 1)
		/// </summary>
		public bool Slot3
		{
			get { return mSlot3; }
		}

		/// <summary>
		/// Состояние гнезда 4 (Линия 2)
		/// </summary>
		public bool Slot4
		{
			get { return mSlot4; }
		}

		/// <summary>
		/// Состояние гнезда 5 (Линия 1)
		/// </summary>
		public bool Slot5
		{
			get { return mSlot5; }
		}

		#endregion

		#region Event handlers

		private void OnClick(object sender, EventArgs e)
		{
			if (sender is Label && mLib.UseOutputMode == Driver1583.DeviceOutputMode.Manometer)
			{
				Label l = sender as Label;
				int idx = Convert.ToInt32(l.Tag);
				// Toggles between 2 and 0 with a 0.01 tolerance: 1.995 counts as 2 and is cleared
				// to 0, while 1.5 is set to 2.
				if (NumbersComparer.Equals(mLib.GetCurrent(false, idx), 2, 0.01))
				{
					mLib.SetCurrent(false, idx, 0f);
				}
				else
				{
					mLib.SetCurrent(false, idx, 2f);
				}
			}
			if (sender == bPoll)
			{
				// A press starts a new thread only when no earlier poll is still running, so the
				// running one is the one joined on dispose.
				if (mThPoll == null || !mThPoll.IsAlive)
				{
					mThPoll = new Thread(Polling);
					mThPoll.Start();
				}
			}
		}

		private void updateLabels()
		{
			String s;
			// A slot counts as occupied when its state is neither Empty nor Unknown, so Normal and
			// ShortCircuit both count.
			bool ss1 = mLib.GetSlotState(0, out s) != SlotState.Empty && mLib.GetSlotState(0, out s) != SlotState.Unknown;
			bool ss2 = mLib.GetSlotState(1, out s) != SlotState.Empty && mLib.GetSlotState(1, out s) != SlotState.Unknown;
			bool ss3 = mLib.GetSlotState(2, out s) != SlotState.Empty && mLib.GetSlotState(2, out s) != SlotState.Unknown;
			bool ss4 = mLib.GetSlotState(3, out s) != SlotState.Empty && mLib.GetSlotState(3, out s) != SlotState.Unknown;
			bool ss5 = mLib.GetSlotState(4, out s) != SlotState.Empty && mLib.GetSlotState(4, out s) != SlotState.Unknown;

			mSlot1 = ss1;
			mSlot2 = ss2;
			mSlot3 = ss3;
			mSlot4 = ss4;
			mSlot5 = ss5;

			mLine1 = ss1 || ss3 || ss5;
			mLine2 = ss4;
			mLine3 = ss2;

			// Manometer mode shows only present or absent; other modes show all four states plus
			// the state text as a tooltip.
			if (mMode == Driver1583.DeviceOutputMode.Manometer)
			{
				// мягкая блокировка
				labelSlot1.Image = ss1 ? Resources.spdmcon_select_yes : Resources.spdmcon_select_no;
				labelSlot2.Image = ss2 ? Resources.spdmcon_select_yes : Resources.spdmcon_select_no;
				labelSlot3.Image = ss3 ? Resources.spdmcon_select_yes : Resources.spdmcon_select_no;
				labelSlot4.Image = ss4 ? Resources.spdmcon_select_yes : Resources.spdmcon_select_no;
				labelSlot5.Image = ss5 ? Resources.spdmcon_select_yes : Resources.spdmcon_select_no;
			}
			else
			{
				// жёсткая блокировка
				for (int idx = 0; idx < 5; idx++)
				{
					Label l = mLabels[idx];
					SlotState ss = mLib.GetSlotState(idx, out s);
					// The tooltip is reassigned only when its text changes, not on every tick.
					if (mTip.GetToolTip(l) != s)
					{
						mTip.SetToolTip(l, s);
					}
					switch (ss)
					{
						case SlotState.Unknown:
							l.Image = Resources.spdmcon_select_warn;
							break;

						case SlotState.Empty:
							l.Image = Resources.spdmcon_select_no;
							break;

						case SlotState.Normal:
							l.Image = Resources.spdmcon_select_yes;
							break;

						case SlotState.ShortCircuit:
							l.Image = Resources.spdmcon_select_error;
							break;
					}
				}
			}

			checkBoxLine1.Checked = mLine1;
			checkBoxLine2.Checked = mLine2;
			checkBoxLine3.Checked = mLine3;
		}

		private void OnUpdate(object sender, EventArgs e)
		{
			updateLabels();
		}


		/// <summary>
		/// Connects and later disconnects only when the device was not already connected, so an
		/// existing connection is left open.
		/// </summary>
		void Polling()
		{
			bool was_connected = mLib.IsConnected;
			mLib.TestInt = ShortCircuitTestState.InProgress;
			ExchangeResult res = ExchangeResult.With(ExchangeResult.Codes.Success);
			try
			{
				Driver1583.DriverBoard1583 io = mLib.Driver;
				// подключиться
				if (!was_connected)
				{
					res = mLib.Connect();
				}
				// Runs the measurement only when the connect succeeded or the device was already
				// connected.
				if (res)
				{
					// режимы всех измерителей в I
					// переключить блок так, чтоб токи мерялись всеми измерителями
					if (mMode == Driver1583.DeviceOutputMode.Current || mMode == Driver1583.DeviceOutputMode.Voltage)
					{
						io.IntWriteModeI(true);
						Thread.Sleep(200);
						io.IntWriteModeU(true);
						Thread.Sleep(200);
						io.IntWriteModeM(false);
					}
					Thread.Sleep(200);
					if (mMode == Driver1583.DeviceOutputMode.Current)
					{
						io.IntWriteMode524(false);
					}
					if (mMode == Driver1583.DeviceOutputMode.Voltage)
					{
						io.IntWriteMode524(true);
					}
					// опросить все каналы по очереди
					for (int idx = 0; idx < 5 & !mNeedStop; idx++)
					{
						// The slot holds -1 until a reading arrives; if the read throws, the empty
						// catch ends the poll and -1 stays.
						mLib.SetCurrent(false, idx, -1);
						Thread.Sleep(200);
						// The board's channel numbers start at 1, so slot index 0 is channel 1.
						io.IntWriteChannelNumber(idx + 1);
						Thread.Sleep(200);
						float i;
						int rng;
						io.IntReadMeasI(out i, out rng);
						mLib.SetCurrent(false, idx, i);
					}
					Thread.Sleep(200);
					// отключиться
					if (!was_connected)
					{
						mLib.Disconnect();
					}
				}
			}
			catch { }
		}


		private void ControlEditLinesInt_Load(object sender, EventArgs e)
		{
			// Gives the poll button the initial focus when the control loads.
			bPoll.Focus();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			BeforeDisposing();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
