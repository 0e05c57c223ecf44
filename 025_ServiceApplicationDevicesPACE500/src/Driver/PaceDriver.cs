/*
 * Drives a pressure controller over a serial port. Device operations build a command object and
 * turn it into bytes. Those bytes go out through Send, which writes without waiting, or through
 * Exchange, which writes and reads with up to three tries; ExchangeQuery then hands the reply back
 * to the command for parsing. A one-slot semaphore serializes port use, and a last-exchange
 * timestamp spaces out traffic. SetPressure, GetPressure, GetAtm and ResetReady update a ready
 * flag and a last-not-ready time, which Ready combines with ReadyWaitSeconds. Connect must succeed
 * first so that the port id refers to an open port.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;
using ServiceApplication.Devices.PACE5000;
using ServiceApplication.Devices.PACE5000.Classes;
using ServiceApplication.Devices.PACE5000.Driver;

using ErrorInfo = ServiceApplication.Core.ExchangeResult;

namespace ServiceApplication.Devices.PACE5000.Driver
{     
	/// <summary>
	/// Result codes of the exchange and device methods. Here Ok follows a successful send or parse,
	/// ResponseReceived a raw reply with bytes, and TimeOut a zeroing that did not finish; most
	/// other failures are CommandFailed.
	/// </summary>
	public enum CommandStatus
	{
		CommonError,
		Ok,
		StringTooLong,
		NotConnected,
		ResponseReceived,
		TimeOut,
		ResponseParsingError,
		CommandFailed,
		InvalidArgument
	}

	/// <summary>
	/// Pressure reference mode, read and written through the range command; SetPressureType
	/// converts between the two by shifting the range value by one unit.
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum PressureMode
	{
		[LocalDescription(typeof(Properties.Resources), "PressureModeAbsolute")]
		Absolute,
		[LocalDescription(typeof(Properties.Resources), "PressureModeGaugeAuto")]
		GageAuto
	}

	/// <summary>
	/// Also used by the zeroing commands: Start begins zeroing or venting, Abort stops it, and
	/// GetAutoZero reads a Start reply as zeroing still running.
	/// </summary>
	public enum VentCommand
	{ 
		Abort,
		Start
	}

	/// <summary>
	/// GetVentCompleted treats both OK and Completed as a finished vent; only InProgress counts as
	/// unfinished.
	/// </summary>
	public enum VentState
	{
		OK,
		InProgress,
		Completed
	}

    [TypeConverter(typeof(EnumTypeConverter))]
    public enum OvershootMode
    {
        [LocalDescription(typeof(Properties.Resources), "OvershootModeAllowed")]
        Allowed = 0,
        [LocalDescription(typeof(Properties.Resources), "OvershootModeNotAllowed")]
        NotAllowed
    }

    /// <summary>
    /// Linear is the mode ChangeSlowly switches to, so that pressure moves at the rate set by
    /// SetSlewRate; the previous mode is restored when the slow change stops.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum SlewMode
    {
        [LocalDescription(typeof(Properties.Resources), "SlewModeMaximum")]
        Maximum = 0,
        [LocalDescription(typeof(Properties.Resources), "SlewModeLinear")]
        Linear = 1
    }

	/// <summary>
	/// Its ILockableObject members forward to a private LockableObject, which is separate from the
	/// semaphore that guards the port.
	/// </summary>
	public class PaceDriver : ILockableObject
	{
		public PaceDriver()
		{
			mPortProperties		= new PortProperties();
			
			mVersion			= string.Empty;
			mSerialNumber		= string.Empty;
			mID					= string.Empty;
			mTimeStr			= string.Empty;
			mDateStr			= string.Empty;
		    // mLastNotReadyTime is set to now just below, so Ready stays false for the first 30 s
		    // after construction.
		    mReadyWaitSeconds   = 30;

		    mReady              = true;
            // Initial and maximum count of one, so only one Send, Exchange or Disconnect uses the
            // port at a time.
            mLockSem            = new Semaphore(1, 1);

            mLastNotReadyTime   = DateTime.Now;

		    mLocker = new LockableObject();

		}

        private Semaphore mLockSem;
        /// <summary>
        /// Minimum gap in milliseconds that Exchange keeps before each attempt; Send uses a shorter
        /// 20 ms gap.
        /// </summary>
        private const int mRepeatDelay = 250;
        /// <summary>
        /// Port handle from SerialPorts.Open in Connect. It is zero until then, and is set back to
        /// zero when Close throws an IOException.
        /// </summary>
        private int mPortId;
        private PortProperties mPortProperties;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first Send or Exchange never waits. Exchange stamps
        /// it only after an attempt that got no reply, which makes the next retry wait the full
        /// delay.
        /// </summary>
        private DateTime mLastExchange;
        private LockableObject mLocker;
        private DateTime mLastNotReadyTime;
        private DateTime mPressureSetupTime;
        private int mReadyWaitSeconds;
        /// <summary>
        /// Raised after every GetPressure call, whether or not it succeeded, right after
        /// PressureValue has been updated.
        /// </summary>
        public event EventHandler PressureMeasured;

        private void CallPressureMeasured()
        {
            if(PressureMeasured != null)PressureMeasured(this, EventArgs.Empty);
        }

        #region Properties

        private string mVersion;
        public string Version { get { return mVersion; } }

        private string mSerialNumber;
        public string SerialNumber { get { return mSerialNumber; } }

        private string mID;
        public string ID 
        { 
            get { return mID; } 
            set { mID = value; }
        }


        private string mTimeStr;
        public string TimeStr
        {
            get { return mTimeStr; }
            set { mTimeStr = value; }
        }


        private string mDateStr;
        public string DateStr
        {
            get { return mDateStr; }
            set { mDateStr = value; }
        }


        /// <summary>
        /// Set only by a successful GetAtm, already multiplied by the unit coefficient.
        /// </summary>
        private double mAtmPressureValue;
        public double AtmPressureValue { get { return mAtmPressureValue; } }

        private HartUnits mAtmPressureUnits;
        public HartUnits AtmPressureUnits { get { return mAtmPressureUnits; } }

        /// <summary>
        /// Last result of GetPressure; after a failure it holds a zero point with HartUnits.None.
        /// </summary>
        private LoadPoint mPressureValue;
        public LoadPoint PressureValue { get { return mPressureValue; } }

        private bool mReady;

	    /// <summary>
	    /// True only when no SetPressure is pending or failed (mReady) and ReadyWaitSeconds have
	    /// passed since the last not-ready stamp. Example with 30 s: a failed GetPressure at t = 0
	    /// keeps Ready false until t exceeds 30 s, even though mReady is still true. A successful
	    /// SetPressure also stamps the time, so Ready stays false for the settling period after
	    /// each new setpoint.
	    /// </summary>
	    public bool Ready
	    {
            get
            {
                return mReady && mLastNotReadyTime.AddSeconds(mReadyWaitSeconds) < DateTime.Now;
            }
	    }

        public DateTime LastNotReadyTime { get { return mLastNotReadyTime; } }

        #endregion Properties

        #region Interface
        
        #region LOW LEVEL Communication

		/// <summary>
		/// Writes the command's query form, and passes the reply to SetAnswer only when bytes
		/// arrived; SetAnswer's status then becomes the result. The device methods ignore this
		/// status and check the command's Parsed flag instead.
		/// </summary>
		public CommandStatus ExchangeQuery(PaceBaseCommand command)
		{
            CommandStatus result;

			byte[] requestBytes = command.GetQueryBytes();
			byte[] answerBytes;

            result = Exchange(requestBytes, out answerBytes);

			if(result == CommandStatus.ResponseReceived)
			{
				result = command.SetAnswer(answerBytes);
			}

			return result;
		}

		/// <summary>
		/// Writes the command form without reading a reply, so Ok means only that the bytes were
		/// handed to the port, not that the device accepted them.
		/// </summary>
		public CommandStatus ExchangeCommand(PaceBaseCommand command)
		{
            CommandStatus result;

			byte[] requestBytes = command.GetCommandBytes();

            result = Send(requestBytes);

            return result;
		}

		
		public CommandStatus Send(byte[] requestBytes)
		{
            CommandStatus result = CommandStatus.CommandFailed;

		    try
			{
				// Waits at most 2 s for the port; if the wait fails, nothing is sent and
				// CommandFailed is returned.
				if(mLockSem.WaitOne(2000))
				{
					// If the previous write was under 20 ms ago, sleeps a flat 20 ms rather than
					// the remaining time.
					if(mLastExchange.AddMilliseconds(20) > DateTime.Now)
					{
						Thread.Sleep(20);
					}


                    SerialPorts.Instance.Send(mPortId, requestBytes);

					mLastExchange = DateTime.Now;

					result = CommandStatus.Ok;

					mLockSem.Release();
				}
				
			}
			catch
			{
				result = CommandStatus.CommandFailed;
				mLockSem.Release();
			}

			return result;
		}

		
		public CommandStatus Exchange(byte[] requestBytes, out byte[] answerBytes)
		{
			// An empty array, so that callers get a non-null answer even when every attempt fails.
			answerBytes = new byte[0];
			CommandStatus result = CommandStatus.CommandFailed;

			try
			{
				if(mLockSem.WaitOne(2000))
				{
					// Up to three attempts; the first one that transfers any bytes ends the loop
					// with ResponseReceived.
					int repeatCount = 3;
					while(repeatCount-- > 0)
					{
						if(mLastExchange.AddMilliseconds(mRepeatDelay) > DateTime.Now)
						{
							Thread.Sleep(mRepeatDelay);
						}

						// A new 256-byte buffer for each attempt. On success the buffer, as left
						// by SerialPorts.Exchange, is returned without being trimmed to
						// transfered, so the command parser must find the end of the reply.
						byte[] receiveBytes = new byte[256];
						int transfered;

                        SerialPorts.Instance.Exchange(mPortId, requestBytes, mPortProperties.WriteTimeout,
                            mPortProperties.ReadTimeout, ref receiveBytes, out transfered);
					
						if(transfered > 0)
						{
							answerBytes = receiveBytes;
							result = CommandStatus.ResponseReceived;
							break;
						}

						mLastExchange = DateTime.Now;
					}

					mLockSem.Release();
				}
			}
			catch
			{
				mLockSem.Release();
			}

			return result;
		}
        
        /// <summary>
        /// Only stores the settings, which take effect at the next Connect; returns false if a
        /// property setter throws.
        /// </summary>
        public bool SetPortParameters(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            bool result = true;

            try
            {
                mPortProperties.PortName = portName;
                mPortProperties.BaudRate = baudRate;
                mPortProperties.DataBits = dataBits;
                mPortProperties.StopBits = stopBits;
                mPortProperties.Parity = parity;
            }
            catch
            {
                result = false;
            }

            return result;
        }

		#endregion

		#region Connection

        /// <summary>
        /// Opens the port with the stored settings and a 500 ms read timeout. If Open returns
        /// false, mPortId is left unchanged and Failed is returned without logging; only exceptions
        /// are logged.
        /// </summary>
        public ErrorInfo Connect()
		{
			ErrorInfo result = ErrorInfo.With(ErrorInfo.Codes.Failed);

            try
            {
			    int portId;

                if (SerialPorts.Instance.Open(out portId, mPortProperties.PortName, mPortProperties.BaudRate, mPortProperties.DataBits, mPortProperties.Parity, mPortProperties.StopBits))
			    {
                    SerialPorts.Instance.SetReadTimeOut(portId, 500);
                    
                    mPortId = portId;
				
                    result = ErrorInfo.With(ErrorInfo.Codes.Success);
			    }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                result = ErrorInfo.With(ErrorInfo.Codes.Failed);
            }

			return result;
        }

        public ErrorInfo Disconnect()
		{
			ErrorInfo result = ErrorInfo.With(ErrorInfo.Codes.Failed);

            try
            {
                // Waits with no timeout, so closing never overlaps a Send or Exchange that holds
                // the port.
                mLockSem.WaitOne();

                if (IsConnected)
                {
                    if (SerialPorts.Instance.Close(mPortId))
                    {
                        result = ErrorInfo.With(ErrorInfo.Codes.Success);
                    }
                }
                else
                {
                    // A port that is already closed counts as a successful disconnect.
                    result = ErrorInfo.With(ErrorInfo.Codes.Success);
                }
            }
            catch (System.IO.IOException)
            {
                // An IOException from Close resets the handle to zero but still returns Failed.
                mPortId = 0;
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }
            finally
            {
                mLockSem.Release();
            }

		    return result;
		}
		
		/// <summary>
		/// Queries SerialPorts for the current handle each time, so it reflects the port's actual
		/// state rather than a local flag.
		/// </summary>
		public bool IsConnected
		{
			get
			{
                return SerialPorts.Instance.IsOpen(mPortId);
			}
        }

        /// <summary>
        /// Settling time used by Ready; a new value applies to the next read of Ready, counted from
        /// the stored last-not-ready time.
        /// </summary>
        public int ReadyWaitSeconds
        {
            get
            {
                return mReadyWaitSeconds;
            }
            set
            {
                mReadyWaitSeconds = value;
            }
        }
		#endregion

		#region Device Functions

		/// <summary>
		/// Switches the output off, waits one second and reads the output state back. It fails if
		/// the state is still on or could not be read.
		/// </summary>
		public CommandStatus Abort()
		{
            CommandStatus result = CommandStatus.CommandFailed;
			try
			{
				SetPressureStart(false);
			    Thread.Sleep(1000);
				bool isOn;
				result = GetPressureStart(out isOn);
				if(isOn)
				{
                    result = CommandStatus.CommandFailed;
				}
			}
			catch
			{
                result = CommandStatus.CommandFailed;
			}

			return result;
		}

        /// <summary>
        /// Success depends only on whether IDN parsed its answer. If parsing failed, Info is a
        /// default-constructed DeviceInfo.
        /// </summary>
        public CommandStatus GetDeviceInfo(out Classes.DeviceInfo Info)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			IDN command = new IDN();
			ExchangeQuery(command);

			string model;
			string serial;
			string version;
			string id;
            string time;
			command.ParseAnswer(out model, out serial, out version, out id, out time);

			if(command.Parsed)
			{
				Info = new ServiceApplication.Devices.PACE5000.Classes.DeviceInfo(model, serial, version, id, time);
				result = CommandStatus.Ok;
			}
			else
			{
                Info = new Classes.DeviceInfo();
			}
		  
            return result;
		}

        /// <summary>
        /// Time and Date hold whatever ParseAnswer produced; check for Ok before using them.
        /// </summary>
        public CommandStatus GetTime(out string Time)
        {
            CommandStatus result = CommandStatus.CommandFailed;

            TIME command = new TIME();
            ExchangeQuery(command);

            command.ParseAnswer(out Time);

            if (command.Parsed)
            {
                result = CommandStatus.Ok;
            }

            return result;
        }

        public CommandStatus GetDate(out string Date)
        {
            CommandStatus result = CommandStatus.CommandFailed;

            DATE command = new DATE();
            ExchangeQuery(command);

            command.ParseAnswer(out Date);

            if (command.Parsed)
            {
                result = CommandStatus.Ok;
            }

            return result;
        }

		/// <summary>
		/// SetRemote and SetLocal send one command with no readback.
		/// </summary>
		public CommandStatus SetRemote()
		{
            CommandStatus result;

			REM command = new REM();
			result = ExchangeCommand(command);

			return result;
		}

		public CommandStatus SetLocal()
		{
            CommandStatus result;

			LOC command = new LOC();
			result = ExchangeCommand(command);

			return result;
		}

	    /// <summary>
	    /// Reads the raw pressure, then the units and coefficient, in two exchanges, and scales the
	    /// raw value by the coefficient. Example: a raw 2.5 with a coefficient of 1000 gives 2500
	    /// in the reported units.
	    /// </summary>
	    public CommandStatus GetPressure(out LoadPoint pressureValue)
		{
            CommandStatus result = CommandStatus.CommandFailed;

            double pressure = 0;
            HartUnits units;
            double coeff;

			PRES command1 = new PRES();
			ExchangeQuery(command1);
			command1.ParseAnswer(out pressure);

			UNIT command2 = new UNIT();
			ExchangeQuery(command2);
			command2.ParseAnswer(out units, out coeff);

			if(command1.Parsed && command2.Parsed)
			{
                pressureValue = new LoadPoint(pressure * coeff, units);
                result = CommandStatus.Ok;
			}
			else
            {
                // After a failure the result is zero with no units, and the last-not-ready time is
                // stamped, so Ready turns false for ReadyWaitSeconds.
                pressureValue = new LoadPoint(0, HartUnits.None);
                result        = CommandStatus.CommandFailed;

                // Вычисление давления прошло неудачно
                // 23.04.2016
                // См. коммент. в SetPressure.
                //

                mLastNotReadyTime = DateTime.Now;
            }
			
		    // The value is cached and the event raised on both paths.
		    mPressureValue = pressureValue;
            CallPressureMeasured();

            return result;
		}

		public CommandStatus GetUnits(out HartUnits Units, out double Coeff)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			UNIT command = new UNIT();
			ExchangeQuery(command);

			command.ParseAnswer(out Units, out Coeff);

			if(command.Parsed)
			{
                result = CommandStatus.Ok;
			}

			return result;
		}

        /// <summary>
        /// Range value, units and mode all come from one RANG query; GetPressureType and
        /// SetPressureType build on it.
        /// </summary>
        public CommandStatus GetRange(out double Value, out HartUnits Units, out PressureMode Mode)
        {
            CommandStatus result = CommandStatus.CommandFailed;

            RANG command = new RANG();
            ExchangeQuery(command);

            command.ParseAnswer(out Value, out Units, out Mode);

            if (command.Parsed)
            {
                result = CommandStatus.Ok;
            }
            return result;
        }


		/// <summary>
		/// SetUnits and SetRange only write, with no readback to confirm the new setting.
		/// </summary>
		public CommandStatus SetUnits(HartUnits Units)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			UNIT command = new UNIT(Units);

			result = ExchangeCommand(command);

			return result;
		}

		public CommandStatus SetPressure(double Value)
		{
            CommandStatus result = CommandStatus.CommandFailed;

            // Cleared first so that Ready is false while the setpoint is applied. Every early
            // return leaves it false until a later SetPressure succeeds.
            mReady = false;

		    // The same SOUR object is first written as a command and then queried, so its parsed
		    // answer is the device's readback of the new setpoint.
		    SOUR command = new SOUR(Value);
			result = ExchangeCommand(command);

			result = ExchangeQuery(command);

			double pressure;
			// Example of the readback check: a request of 100 accepts readbacks from 99.9 to 100.1
			// and rejects 100.2. A request of 0 needs an exact match.
			if(command.Parsed)
			{
				if(command.ParseAnswer(out pressure))
				{
					// The readback is rejected when it differs from the request by more than 0.1%
					// of the request in either direction.
					if(Math.Abs(pressure - Value) > Math.Abs(Value) * 0.001)
					{
                        result = CommandStatus.CommandFailed;
						return result;
					}
				}
				else
				{
                    result = CommandStatus.CommandFailed;
					return result;
				}
			}
			else
			{
                result = CommandStatus.CommandFailed;
				return result;
			}

			// The output is switched on only after the setpoint is confirmed. One second later its
			// state is read back, and the call fails if the output is not on.
			result = SetPressureStart(true);
			Thread.Sleep(1000);
			bool isOn;
			result = GetPressureStart(out isOn);
			if(!isOn)
			{
                result = CommandStatus.CommandFailed;
				return result;
			}

            // On success the flag is set and the not-ready time is restamped, so Ready still
            // reports false for ReadyWaitSeconds while the pressure settles.
            mReady              = true;
            
            //
            // 20.04.2016
            // При выставлении давления сбрасывать флаг последней ошибки выполения команды.
            //
            mLastNotReadyTime   = DateTime.Now;

            mPressureSetupTime  = DateTime.Now;

			return result;
		}

        /// <summary>
        /// Reads the current range and, only if the mode differs, writes the range back shifted by
        /// one unit and rounded to a whole number. Example: a range of 2 in Absolute becomes 1 in
        /// GageAuto, and a range of 1.6 becomes 1 after rounding. If the mode already matches,
        /// GetRange's Ok is returned and nothing is written.
        /// </summary>
        public CommandStatus SetPressureType(PressureMode pressureMode)
        {
            CommandStatus result;

            double pressure;
            HartUnits units;

            PressureMode currentMode;

            result = GetRange(out pressure, out units, out currentMode);

            if (result != CommandStatus.Ok)
                return result;

            if (pressureMode != currentMode)
            {
                if ((currentMode == PressureMode.Absolute) && (pressureMode == PressureMode.GageAuto))
                {
                    pressure = Math.Round(pressure - 1, 0);
                }
                else if ((currentMode == PressureMode.GageAuto) && (pressureMode == PressureMode.Absolute))
                {
                    pressure = Math.Round(pressure + 1, 0);
                }
                else
                {
                    // Reached only when a mode is outside the two named values; this path throws
                    // instead of returning a status.
                    throw new Exception("Прибор вернул неправильный режим задания давления");
                }

                result = SetRange(pressure, units, pressureMode);
            }

            return result;
        }

        public CommandStatus GetPressureType(out PressureMode pressureMode)
        {
            CommandStatus result = CommandStatus.CommandFailed;

            double pressure;
            HartUnits units;

            result = GetRange(out pressure, out units, out pressureMode);

            return result;
        }

        public CommandStatus SetRange(double Value, HartUnits Units, PressureMode pType)
		{
            CommandStatus result = CommandStatus.CommandFailed;

            RANG command = new RANG(Value, Units, pType);
			result = ExchangeCommand(command);

            return result;
		}

		#region Private Services

        /// <summary>
        /// The command form of OUTP switches the output; its query form, in GetPressureStart,
        /// reports whether the output is on.
        /// </summary>
        private CommandStatus SetPressureStart(bool TurnOn)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			OUTP command = new OUTP(TurnOn);
			result = ExchangeCommand(command);

			return result;
		}

        private CommandStatus GetPressureStart(out bool TurnOn)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			TurnOn = false;

			OUTP command = new OUTP();
			ExchangeQuery(command);
			command.ParseAnswer(out TurnOn);
			
			if(command.Parsed)
			{
				result = CommandStatus.Ok;
			}

			return result;
		}

		#endregion

		public CommandStatus SetVent(VentCommand Command)
		{
            CommandStatus result = CommandStatus.CommandFailed;

			VENT command = new VENT(Command);
			result = ExchangeCommand(command);

			return result;
		}

		/// <summary>
		/// Returns false both while venting is in progress and when the query fails, so callers
		/// cannot tell the two apart.
		/// </summary>
		public bool GetVentCompleted()
		{
			bool result = false;

			VentState state;
			VENT command = new VENT();
			ExchangeQuery(command);
			command.ParseAnswer(out state);

			if(command.Parsed)
			{
				if(state == VentState.Completed ||
					state == VentState.OK)
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// The slew getters and setters each use one command class in both forms: the constructor
		/// with an argument builds the write, and the one without builds the query.
		/// </summary>
		public CommandStatus SetSlewOvershoot(OvershootMode Mode)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			OVER command = new OVER(Mode);
			result = ExchangeCommand(command);

			return result;
		}

		public CommandStatus GetSlewOvershoot(out OvershootMode Mode)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			OVER command = new OVER();
			ExchangeQuery(command);
			command.ParseAnswer(out Mode);

			if(command.Parsed)
			{
				result = CommandStatus.Ok;
			}

			return result;
		}

		public CommandStatus SetSlewMode(SlewMode Mode)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			SLEWMODE command = new SLEWMODE(Mode);
			result = ExchangeCommand(command);

			return result;
		}

		public CommandStatus GetSlewMode(out SlewMode Mode)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			SLEWMODE command = new SLEWMODE();
			ExchangeQuery(command);
			command.ParseAnswer(out Mode);

			if(command.Parsed)
			{
				result = CommandStatus.Ok;
			}

			return result;
		}

		/// <summary>
		/// This rate governs the Linear slew mode that ChangeSlowly selects.
		/// </summary>
		public CommandStatus SetSlewRate(double Rate)
		{
			CommandStatus result = CommandStatus.CommandFailed;

            RATE command = new RATE(Rate);
			result = ExchangeCommand(command);

			return result;
		}

		public CommandStatus GetSlewRate(out double Rate)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			RATE command = new RATE();
			ExchangeQuery(command);
			command.ParseAnswer(out Rate);

			if(command.Parsed)
			{
				result = CommandStatus.Ok;
			}

			return result;
        }

		/// <summary>
		/// Always returns Ok without contacting the device; readiness is tracked through Ready
		/// instead.
		/// </summary>
		public CommandStatus GetReady()
		{
			CommandStatus result = CommandStatus.Ok;
            return result;
        }

		/// <summary>
		/// True starts a slow rise toward the top of the range, and false stops it by holding the
		/// current pressure. DecreaseSlowly works the same way toward zero.
		/// </summary>
		public CommandStatus IncreaseSlowly(bool Enabled)
		{
            return ChangeSlowly(Enabled, true);
        }

		public CommandStatus DecreaseSlowly(bool enabled)
		{
            return ChangeSlowly(enabled, false);
		}

        /// <summary>
        /// Slew mode saved when a slow change starts and restored when it stops. A stop without an
        /// earlier start restores the enum's default, Maximum.
        /// </summary>
        private SlewMode mSlewModeBeforeSlowly;

        /// <summary>
        /// Медленное изменение давления: линейный режим (скорость задана SetSlewRate) и уставка на
        /// верх диапазона прибора при росте или на ноль при спаде. Выключение - уставка на текущее
        /// давление и прежний режим изменения.
        /// </summary>
        private CommandStatus ChangeSlowly(bool enabled, bool increase)
        {
            CommandStatus result;
            LoadPoint pressure;
            if (enabled)
            {
                result = GetSlewMode(out mSlewModeBeforeSlowly);
                if (result != CommandStatus.Ok)
                    return result;
                SetSlewMode(SlewMode.Linear);

                double range;
                HartUnits rangeUnits;
                PressureMode rangeMode;
                result = GetRange(out range, out rangeUnits, out rangeMode);
                if (result != CommandStatus.Ok)
                    return result;
                result = GetPressure(out pressure);
                if (result != CommandStatus.Ok)
                    return result;

                // The range is converted from its own units into those of the current reading,
                // because SOUR carries only a number. A decrease always targets zero.
                double target = increase ? UnitsConvertor.Convert(range, rangeUnits, pressure.Units) : 0;
                return ExchangeCommand(new SOUR(target));
            }

            // Stopping pins the setpoint to the current reading when that reading succeeds, then
            // restores the saved slew mode and returns that restore's status.
            result = GetPressure(out pressure);
            if (result == CommandStatus.Ok)
                ExchangeCommand(new SOUR(pressure.Value));
            return SetSlewMode(mSlewModeBeforeSlowly);
        }

		/// <summary>
		/// Uses the same two-step read as GetPressure, but with BAR. Success also caches the scaled
		/// value and units, while failure stamps the not-ready time. Unlike GetPressure, it raises
		/// no event and leaves the cache unchanged on failure.
		/// </summary>
		public CommandStatus GetAtm(out LoadPoint barometerValue)
		{
			CommandStatus result = CommandStatus.CommandFailed;

            double pressure;
            HartUnits units;
            double coeff;

			BAR command1 = new BAR();
			ExchangeQuery(command1);
			command1.ParseAnswer(out pressure);

			UNIT command2 = new UNIT();
			ExchangeQuery(command2);
			command2.ParseAnswer(out units, out coeff);

			if(command1.Parsed && command2.Parsed)
			{
                barometerValue    = new LoadPoint(pressure * coeff, units);

                mAtmPressureValue = pressure * coeff;
                mAtmPressureUnits = units;

                result = CommandStatus.Ok;
			}
			else
			{
                barometerValue = new LoadPoint(0, HartUnits.None);     
                result = CommandStatus.CommandFailed;

                //
                // 20.04.2016
                // Вычисление атм. давления прошло неудачно. 
                // Помечаем текущее состояние pace не готовым.
                mLastNotReadyTime = DateTime.Now;
            }

			return result;
		}

		public CommandStatus PerformAutoZero()
		{
			// Starts zeroing, and returns at once if that send fails.
			CommandStatus result = SetAutoZero(VentCommand.Start);
			if(result != CommandStatus.Ok)
			{
				return result;
			}
			bool enabled;
			int attempts = 10;
			// Polls up to ten times, 50 ms apart, about half a second in all; if zeroing is still
			// running after the last poll, TimeOut is returned.
			while(attempts-- > 0)
			{
				// A failed poll ends the loop and returns that poll's status.
				result = GetAutoZero(out enabled);
				if(result != CommandStatus.Ok)
				{
					break;
				}
				if(!enabled)
				{
					result = CommandStatus.Ok;
					break;
				}
				Thread.Sleep(50);
			}
			// The post-decrement leaves attempts at -1 only when all ten polls ran without a
			// break. A break, even on the tenth poll, leaves it at 0 or more.
			if(attempts < 0)
			{
				result = CommandStatus.TimeOut;
			}

			return result;
		}

        public CommandStatus ResetAutoZero()
        {
            return SetAutoZero(VentCommand.Abort);
        }

		public CommandStatus SetAutoZero(VentCommand Command)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			ZERO command = new ZERO(Command);
			result = ExchangeCommand(command);

			return result;
		}

		/// <summary>
		/// Enabled is true while the device reports Start, meaning zeroing is still running; it
		/// stays false if the reply cannot be parsed.
		/// </summary>
		public CommandStatus GetAutoZero(out bool Enabled)
		{
			CommandStatus result = CommandStatus.CommandFailed;

			Enabled = false;
			ZERO command = new ZERO();
			ExchangeQuery(command);
			VentCommand cmd;
			command.ParseAnswer(out cmd);

			if(command.Parsed)
			{
				Enabled = cmd == VentCommand.Start;
				result = CommandStatus.Ok;
			}

			return result;
		}
		#endregion

		#endregion

        /// <summary>
        /// Forces Ready to false. It clears mReady, which only a later successful SetPressure sets
        /// again, and restarts the settling window.
        /// </summary>
        internal void ResetReady()
        {
            mReady            = false;
            mLastNotReadyTime = DateTime.Now;
        }

        #region LockableObject
        /// <summary>
        /// Wait and Release use mLocker only. Send and Exchange never check it, so holding this
        /// lock does not block port access by itself.
        /// </summary>
        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            return mLocker.Wait(millisecondsTimeout, instanceName);
        }
        public int Release()
        {
            return mLocker.Release();
        }
        #endregion
    }
}
