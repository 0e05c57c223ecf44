/*
 * Controls an instrument over a serial line by writing newline-terminated SCPI text commands and
 * parsing its line-terminated replies, covering measurement, configuration, triggering, sampling
 * and identification queries. Every command goes through Send, which only writes, or through
 * Exchange, which writes and then blocks until the DataReceived handler has collected a full reply
 * line and signalled mAutoEvent. That handler runs on another thread, and the two threads share
 * mReceivedString. Both paths poll the DSR line before and after each write, so the device's DSR
 * state paces the traffic. Connect must succeed first; until it does, every command returns
 * NotConnected or leaves its default result.
 */
using System;
using System.IO.Ports;
using System.Threading;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Agilent34401A
{
	//------------------------------------------------------------------------
	#region Agilent34410_A_driver class
	public class AgilentDriver : ILockableObject
	{
		#region Private defenition
		/// <summary>
		/// Only Wait and Release use this; none of the command methods take it around Send or
		/// Exchange.
		/// </summary>
		private LockableObject mLocker = new LockableObject();
		/// <summary>
		/// Created unsignalled. Exchange resets it and waits on it, and the DataReceived handler
		/// sets it once a complete reply line has arrived.
		/// </summary>
		private AutoResetEvent mAutoEvent;
		/// <summary>
		/// Created once and reused across Connect and Disconnect cycles; it also serves as the lock
		/// object for opening and closing.
		/// </summary>
		private SerialPort mPort;
		/// <summary>
		/// Shared between the caller's thread and the DataReceived handler: cleared just before
		/// each write, appended to by the handler, and read by Exchange after the event fires.
		/// </summary>
		private string mReceivedString;
		/// <summary>
		/// Milliseconds: the polling step in WaitForDsr and the pause after each CONFigure command.
		/// </summary>
		private int mDelay = 100;
		//------------------------------------------------------------------------
		public AgilentDriver()
		{
			// Defaults are 9600 baud, 8 data bits, no parity and two stop bits. Connect overrides
			// these four settings but keeps the timeouts, the ASCII encoding and the DTR setting
			// made here.
			mPort = new SerialPort();
			mPort.BaudRate = 9600;
			mPort.DataBits = 8;
			mPort.Parity = Parity.None;
			mPort.StopBits = StopBits.Two;
			// WriteTimeout also bounds how long WaitForDsr polls, so changing it changes the DSR
			// wait as well as real writes.
			mPort.ReadTimeout = 2000;
			mPort.WriteTimeout = 2000;
			mPort.Encoding = System.Text.Encoding.ASCII;
			// DsrHolding, the line WaitForDsr polls before and after every write, is read only
			// once the port is open with these settings.
			mPort.DtrEnable = true;
			mAutoEvent = new AutoResetEvent(false);
			mReceivedString = string.Empty;
		}
		//------------------------------------------------------------------------
		public bool Connect(string portName, int baudrate, int databits, StopBits stop, Parity parity)
		{
			bool result = false;
			// Any exception from setting the port properties or from Open is swallowed and
			// reported only as a false return.
			try
			{
				// Закрываем ранее открытый порт.
				if (IsConnected)
				{
					// Closing first lets Connect switch ports, since assigning PortName on an open
					// SerialPort throws.
					Disconnect();
				}
				// The lock keeps opening from overlapping Disconnect; the IsConnected check above
				// runs outside it.
				lock (mPort)
				{
					mPort.PortName = portName;
					mPort.BaudRate = baudrate;
					mPort.DataBits = databits;
					mPort.StopBits = stop;
					mPort.Parity = parity;
					mPort.Open();
					// The handler is attached only after Open succeeds and is detached in
					// Disconnect, which Connect calls first, so repeated connects do not stack
					// handlers.
					mPort.DataReceived += mPort_DataReceived;
					// The open port is also handed to MonoSerialEvents.DataReceivedPump; result
					// turns true only if this call returns without throwing.
					MonoSerialEvents.DataReceivedPump.Start(mPort);
					result = true;
				}
			}
			catch
			{ }
			// True only when Open, the handler subscription and the pump start all completed.
			return result;
		}
		//------------------------------------------------------------------------
		public void Disconnect()
		{
			lock (mPort)
			{
				// Disconnect on a closed or never-opened port does nothing.
				if (mPort.IsOpen)
				{
					mPort.DataReceived -= mPort_DataReceived;
					mPort.Close();
				}
			}
		}
		//------------------------------------------------------------------------
		public bool IsConnected
		{
			get
			{
				return mPort.IsOpen;
			}
		}
		//------------------------------------------------------------------------
		private CommandStatus Send(string cmd)
		{
			// Writes without reading anything back. ResponseReceived here means only that both DSR
			// waits and the write finished. A DSR timeout or a write error becomes CommandFailed.
			CommandStatus cs = CommandStatus.CommonError;
			if (IsConnected)
			{
				try
				{
					// Every command, including the single control character, is terminated with a
					// line feed.
					cmd += "\n";
					// Wait for port buffer to empty
					WaitForDsr();
					// Send request
					mReceivedString = string.Empty;
					// mReceivedString was cleared just before this write, so input arriving
					// earlier is dropped; Send itself never reads the buffer.
					mPort.Write(cmd);
					// Holds the caller until DSR is asserted again after the command has been
					// written.
					WaitForDsr();
					// Set result status
					cs = CommandStatus.ResponseReceived;
				}
				catch
				{
					cs = CommandStatus.CommandFailed;
				}
			}
			else
			{
				cs = CommandStatus.NotConnected;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		private CommandStatus Exchange(string cmd, out string result)
		{
			// Returns ResponseReceived with the reply text, without its line ending. It returns
			// TimeOut if no full line arrives within 5000 ms, CommandFailed on a DSR timeout or
			// write error, and NotConnected if the port is closed. In every case but the first,
			// result stays empty.
			CommandStatus cs = CommandStatus.CommonError;
			result = string.Empty;
			if (IsConnected)
			{
				try
				{
					// Before the write, the event is reset and the buffer cleared, so a signal or
					// text left from an earlier reply cannot be taken as this command's answer.
					cmd += "\n";
					// Порт прослушивается все время, но событие приходит только при поступлении кадра
					mAutoEvent.Reset();
					// барахтаемся пока устройство не освободится
					WaitForDsr();
					// Отсылка запроса
					mReceivedString = string.Empty;
					mPort.Write(cmd);
					// WaitFor buffer to transmit and device to clear the port.
					WaitForDsr();
					// The 5000 ms wait starts after both DSR waits. Example: the handler first
					// gets "+1.2345", which holds no CR LF, so nothing is signalled. It then gets
					// "6E+00\r\n", which completes the line, sets the event, and leaves result as
					// "+1.23456E+00".
					if (mAutoEvent.WaitOne(5000, false))
					{
						result = mReceivedString;
						cs = CommandStatus.ResponseReceived;
					}
					else
					{
						cs = CommandStatus.TimeOut;
					}
				}
				catch
				{
					cs = CommandStatus.CommandFailed;
				}
			}
			else
			{
				cs = CommandStatus.NotConnected;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		private void mPort_DataReceived(Object sender, SerialDataReceivedEventArgs e)
		{
			// Runs on the serial event thread, not the caller's. Chunks accumulate across calls
			// until a CR LF pair appears.
			if (mPort != null)
			{
				mReceivedString += mPort.ReadExisting();
				if (mReceivedString.Contains("\r\n"))
				{
					// Everything from the first CR LF onward is cut off, including any bytes that
					// came after it in the same chunk, so one line is kept per reply.
					mReceivedString = mReceivedString.Remove(mReceivedString.IndexOf("\r\n"));
					// Signal the foreground thread
					mAutoEvent.Set();
				}
			}
		}
		//------------------------------------------------------------------------
		private string ReplaceSeparator(string value)
		{
			string sep = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			return value.Replace(",", sep).Replace(".", sep);
		}
		//------------------------------------------------------------------------
		private void WaitForDsr()
		{
			// Polls DsrHolding every mDelay ms and throws TimeoutException once the sleeps add up
			// to WriteTimeout. With 100 and 2000, that is after 20 sleeps, about two seconds. If
			// DSR is already held it returns at once; an infinite WriteTimeout makes it wait
			// indefinitely.
			int waited = 0;
			while (!mPort.DsrHolding)
			{
				if (mPort.WriteTimeout != SerialPort.InfiniteTimeout && waited >= mPort.WriteTimeout)
				{
					throw new TimeoutException();
				}
				Thread.Sleep(mDelay);
				waited += mDelay;
			}
		}
		#endregion Private defenition
		#region SYSTem command docomitation
		/// <summary>
		/// Send's status is discarded here and in SYSTem_REMote, RST and CLS, so their callers get
		/// no indication of failure.
		/// </summary>
		public void SYSTem_LOCal()
		{
			Send("SYST:LOC");
		}
		public void SYSTem_REMote()
		{
			Send("SYST:REM");
		}
		public CommandStatus SYSTem_RWLock()
		{
			return Send("SYST:RWL");
		}
		public CommandStatus Control_C()
		{
			// Sends the single control character with code 3 rather than a SCPI keyword.
			return Send("\u0003");
		}
		#endregion
		#region COMMON command docomitation
		public void RST()
		{
			Send("*RST");
		}
		public void CLS()
		{
			Send("*CLS");
		}
		public string SYSTem_ERRor()
		{
			string result;
			// The status is dropped, so a failed or timed-out exchange yields an empty string
			// rather than an error.
			Exchange("SYST:ERR?", out result);
			return result;
		}
		#endregion
		#region MEASure command docomitation
		/// <summary>
		/// range and resolution are inserted via their ToString under the current culture. Only
		/// this overload wraps the parsing in try, so an unparsable reply leaves result at 0 and
		/// returns ResponseReceived instead of Ok.
		/// </summary>
		public CommandStatus MEASure_VOLTage_DC(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:VOLT:DC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			try
			{
				if (cs == CommandStatus.ResponseReceived)
				{
					result = System.Convert.ToDouble(ReplaceSeparator(str));
					cs = CommandStatus.Ok;
				}
			}
			catch
			{ }
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_VOLTage_DC(double range, double resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			// InvariantCulture keeps "." as the decimal point whatever the machine culture: range
			// 10 and resolution 0.0001 give "MEAS:VOLT:DC? 10, 0.0001".
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MEAS:VOLT:DC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_VOLTage_DC_RATio(Range range, Resolution resolution, out double result)
		{
			// Every MEASure method below follows this shape: Ok plus the parsed value only on
			// ResponseReceived, otherwise Exchange's status with result left at 0.
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:VOLT:DC:RAT? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;		
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_VOLTage_DC_RATio(double range, double resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MEAS:VOLT:DC:RAT? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_VOLTage_AC(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:VOLT:AC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_VOLTage_AC(double range, double resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MEAS:VOLT:AC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_CURRent_DC(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:CURR:DC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_CURRent_DC(double range, double resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MEAS:CURR:DC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_CURRent_AC(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:CURR:AC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_CURRent_AC(double range, double resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MEAS:CURR:AC? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_RESistance(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			// Resistance, four-wire resistance, frequency and period have only the Range and
			// Resolution overload, so their arguments are formatted under the current culture.
			string cmd = string.Format("MEAS:RES? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_FRESistance(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:FRES? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_FREQuency(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:FREQ? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_PERiod(Range range, Resolution resolution, out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = string.Format("MEAS:PER? {0}, {1}", range, resolution);
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_CONTinuty(out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			// Continuity and diode queries carry no range or resolution; the command text is
			// fixed.
			string cmd = "MEAS:CONT?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus MEASure_DIODe(out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "MEAS:DIOD?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		#endregion
		#region CONFigure command docomitation
		public CommandStatus CONFigure_VOLTage_DC(Range range, Resolution resolution)
		{
			// The status is fixed at Ok and Send's own status is not consulted, so NotConnected or
			// a DSR timeout still yields Ok; each configure command is followed by an mDelay
			// pause.
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:VOLT:DC {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_VOLTage_DC_RATio(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:VOLT:DC:RAT {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_VOLTage_AC(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:VOLT:AC {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_CURRent_DC(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:CURR:DC {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_CURRent_AC(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:CURR:AC {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_RESistance(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:RES {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_FRESistance(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:FRES {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_FREQuency(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:FREQ {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_PERiod(Range range, Resolution resolution)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = string.Format("CONF:PER {0}, {1}", range, resolution);
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_CONTinuty()
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = "CONF:CONT";
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_DIODe()
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = "CONF:DIOD";
			Send(cmd);
			System.Threading.Thread.Sleep(mDelay);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CONFigure_Get()
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = "CONF?";
			string str;
			// The configuration reply is read and discarded, and Ok is returned whatever Exchange
			// reports.
			Exchange(cmd, out str);
			return cs;
		}
		//------------------------------------------------------------------------
		#endregion
		#region IEEE-488 Common Commands
		public CommandStatus IDN_Get(out string result)
		{
			result = string.Empty;
			CommandStatus cs = CommandStatus.CommandFailed;
			string str;
			// The reply is returned as raw text; result stays empty unless a full line arrived in
			// time.
			cs = Exchange("*IDN?", out str);
			if(cs == CommandStatus.ResponseReceived)
			{
				result = str;
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		#endregion
		#region CALibration
		public CommandStatus CALibration_STRing_Get(out string result)
		{
			result = string.Empty;
			CommandStatus cs = CommandStatus.CommandFailed;
			string str;
			// Calibration string and count are both returned as raw reply text; the count is not
			// converted to a number.
			cs = Exchange("CAL:STR?", out str);
			if(cs == CommandStatus.ResponseReceived)
			{
				result = str;
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus CALibration_COUNt_Get(out string result)
		{
			result = string.Empty;
			CommandStatus cs = CommandStatus.CommandFailed;
			string str;
			cs = Exchange("CAL:COUN?", out str);
			if(cs == CommandStatus.ResponseReceived)
			{
				result = str;
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		#endregion
		#region Triggering Commands
		public CommandStatus INITiate()
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd = "INIT";
			// INIT is written with Send, so nothing is read back here; any later reading is
			// fetched with READ.
			Send(cmd);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus READ(out double result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "READ?";
			string str;
			cs = Exchange(cmd, out str);
			if(cs == CommandStatus.ResponseReceived)
			{
				result = System.Convert.ToDouble(ReplaceSeparator(str));
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_SOURce(TriggerSource source)
		{
			CommandStatus cs = CommandStatus.Ok;
			// source is inserted via its ToString, so that text is exactly what the device
			// receives.
			string cmd = string.Format("TRIG:SOUR {0}", source);
			Send(cmd);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_DELay(int seconds)
		{
			CommandStatus cs = CommandStatus.Ok;
			// Values outside 0 to 3600 are rejected with InvalidArgument before anything is
			// written.
			if ((seconds >= 0) && (seconds <= 3600))
			{
				string cmd = string.Format("TRIG:DEL {0}", seconds);
				Send(cmd);
			}
			else
			{
				cs = CommandStatus.InvalidArgument;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_DELay_Get(out int result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "TRIG:DEL?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				// MIN and MAX map to 0 and 3600, the bounds TRIGger_DELay accepts. Any other reply
				// goes through Convert.ToInt32, so it must be integer text: "2" gives 2.
				if (str == "MIN")
				{
					result = 0;
				}
				else if(str == "MAX")
				{
					result = 3600;
				}
				else
				{
					result = System.Convert.ToInt32(ReplaceSeparator(str));
				}
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_DELay_AUTO(bool value)
		{
			CommandStatus cs = CommandStatus.Ok;
			string cmd;
			// Boolean maps directly to the ON or OFF keyword; Send's status is not returned.
			if (value)
				cmd = "TRIG:DEL:AUTO ON";
			else
				cmd = "TRIG:DEL:AUTO OFF";
			Send(cmd);
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_DELay_AUTO_Get(out bool result)
		{
			result = false;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "TRIG:DEL:AUTO?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				// A reply other than "1" or "0" leaves result false but still returns Ok.
				if (str == "1")
				{
					result = true;
				}
				if (str == "0")
				{
					result = false;
				}
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus SAMPle_COUNt(int count)
		{
			CommandStatus cs = CommandStatus.Ok;
			// Accepts 1 to 50000; anything else returns InvalidArgument without a write.
			if ((count >= 1) && (count <= 50000))
			{
				string cmd = string.Format("SAMP:COUN {0}", count);
				Send(cmd);
			}
			else
			{
				cs = CommandStatus.InvalidArgument;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus SAMPle_COUNt_Get(out int result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "SAMP:COUN?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				// MIN maps to 0 and MAX to 50000; other replies go through Convert.ToInt32.
				if (str == "MIN")
				{
					result = 0;
				}
				else if(str == "MAX")
				{
					result = 50000;
				}
				else
				{
					result = System.Convert.ToInt32(ReplaceSeparator(str));
				}
				cs = CommandStatus.Ok;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_COUNt(int count)
		{
			CommandStatus cs = CommandStatus.Ok;
			// Same 1 to 50000 check as SAMPle_COUNt, with no write on rejection.
			if ((count >= 1) && (count <= 50000))
			{
				string cmd = string.Format("TRIG:COUN {0}", count);
				Send(cmd);
			}
			else
			{
				cs = CommandStatus.InvalidArgument;
			}
			return cs;
		}
		//------------------------------------------------------------------------
		public CommandStatus TRIGger_COUNt_Get(out int result)
		{
			result = 0;
			CommandStatus cs = CommandStatus.CommandFailed;
			string cmd = "TRIG:COUN?";
			string str;
			cs = Exchange(cmd, out str);
			if (cs == CommandStatus.ResponseReceived)
			{
				// Parsed the same way as SAMPle_COUNt_Get.
				if (str == "MIN")
				{
					result = 0;
				}
				else if(str == "MAX")
				{
					result = 50000;
				}
				else
				{
					result = System.Convert.ToInt32(ReplaceSeparator(str));
				}
				cs = CommandStatus.Ok;
			}
			return cs;
		}		
		//------------------------------------------------------------------------
		#endregion
		#region ILockableObject Members
		//------------------------------------------------------------------------
		public bool Wait(int millisecondsTimeout, string instanceName)
		{
			// Forwards unchanged to mLocker; Release likewise returns whatever mLocker.Release
			// returns.
			return mLocker.Wait(millisecondsTimeout, instanceName);
		}
		//------------------------------------------------------------------------
		public int Release()
		{
			return mLocker.Release();
		}
		//------------------------------------------------------------------------
		#endregion
	}
	#endregion Agilent34410_A_driver class
}
