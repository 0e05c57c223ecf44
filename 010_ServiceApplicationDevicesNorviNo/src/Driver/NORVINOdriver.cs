/*
 * Drives a pressure controller over a serial line using a text protocol. Each command string gets
 * a carriage return appended and is written to the port. The single reply line is collected by the
 * DataReceived handler and handed back through an AutoResetEvent. Public Get/Set methods build the
 * command text, call Exchange, parse the reply and report a CommandStatus. Many of them also cache
 * what they parsed in fields that the read-only properties expose. Readiness is tracked from the
 * status prefix of pressure replies, and SetPressure starts a five-minute window that GetReady
 * checks. Connect must succeed before any command is sent, because Exchange returns NotConnected
 * while the port is closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ServiceApplication.Types;
using ServiceApplication.Devices.NorviNo.Classes;

namespace ServiceApplication.Devices.NorviNo.Driver
{
  /// <summary>
  /// Holds one SerialPort and caches the last values parsed from its replies. The properties
  /// therefore return whatever the most recent successful command stored, not a fresh reading. Only
  /// one command may be in flight at a time, because all replies share mReceivedString and
  /// mAutoEvent.
  /// </summary>
  public class NORVINOdriver : ILockableObject
  {
    /// <summary>
    /// Holds 300. SetCom also uses it as the lowest entry in its list of accepted baud rates.
    /// </summary>
    private const int mDelay = 300;

    /// <summary>
    /// Signalled by mPort_DataReceived once a reply line has been stored. Exchange resets it,
    /// writes the command and then waits on it, so each wait matches the reply to the command just
    /// sent.
    /// </summary>
    private AutoResetEvent mAutoEvent;
    /// <summary>
    /// Used only by Wait and Release; Exchange and the command methods never take it themselves.
    /// </summary>
    private LockableObject mLocker;
    /// <summary>
    /// Set to the current time on every "NR" status seen in a pr? or prr? reply, and by ResetReady.
    /// The Ready property stays false until mReadyWaitSeconds have passed since this moment. For
    /// example, if "NR" is seen at time t and the wait is 30 s, Ready is false until after t+30 s,
    /// even when later replies report "R".
    /// </summary>
    private DateTime mLastNotReadyTime;
    /// <summary>
    /// Written by SetPressure. It keeps its default DateTime.MinValue until then, which GetReady
    /// uses to skip the five-minute prompt before any setpoint has been sent.
    /// </summary>
    private DateTime mPressureSetupTime;

    private SerialPort mPort;
    /// <summary>
    /// Settling time in seconds added to mLastNotReadyTime by the Ready property. Changed through
    /// ReadyWaitSeconds.
    /// </summary>
    private int mReadyWaitSeconds;

    /// <summary>
    /// Sets default line settings, which Connect overwrites (port name, baud, data bits, stop bits,
    /// parity). DTR/RTS, the 2 s read/write timeouts, the LF line terminator and ASCII encoding are
    /// kept.
    /// </summary>
    public NORVINOdriver()
    {
      mPort = new SerialPort();
      mPort.BaudRate = 19200;
      mPort.DataBits = 8;
      mPort.Parity = Parity.Even;
      mPort.StopBits = StopBits.One;
      mPort.DtrEnable = true;
      mPort.RtsEnable = true;
      mPort.ReadTimeout = 2000;
      mPort.WriteTimeout = 2000;
      // ReadLine in the receive handler stops at LF, so a reply ending in CR LF keeps its CR;
      // Exchange trims it.
      mPort.NewLine = "\n";
      mPort.Encoding = Encoding.ASCII;
      // The handler is attached once here and stays attached across Connect and Disconnect cycles.
      mPort.DataReceived += mPort_DataReceived;

      mAutoEvent = new AutoResetEvent(false);

      mReceivedString = string.Empty;
      mVersion = string.Empty;
      mSerialNumber = string.Empty;
      mID = string.Empty;
      mTimeStr = string.Empty;
      mDateStr = string.Empty;

      mReadyWaitSeconds = 30; //30 сек

      mLocker = new LockableObject();
    }

    #region Common

    /// <summary>
    /// Событие - давление было измерено.
    /// </summary>
    public event EventHandler PressureMeasured;
    /// <summary>
    /// Written from the serial receive thread and read by Exchange after the event is signalled.
    /// Holds only the most recent line.
    /// </summary>
    private string mReceivedString;
    /// <summary>
    /// Последняя полученная строка.
    /// </summary>
    public string ReceivedString { get { return mReceivedString; } }
    //ver?
    private string mVersion;
    /// <summary>
    /// Версия из прибора.
    /// </summary>
    public string Version { get { return mVersion; } }
    //sn?
    private string mSerialNumber;
    /// <summary>
    /// Серийный номер из прибора.
    /// </summary>
    public string SerialNumber { get { return mSerialNumber; } }
    //id?
    private string mID;
    /// <summary>
    /// Текущий идентификатор, записанный в приборе.
    /// </summary>
    public string ID { get { return mID; } set { mID = value; } }
    //time?
    private string mTimeStr;
    /// <summary>
    /// Текущие время, записанное в приборе.
    /// </summary>
    public string TimeStr { get { return mTimeStr; } set { mTimeStr = value; } }
    //date?
    private string mDateStr;
    /// <summary>
    /// Текущая дата, записанная в приборе.
    /// </summary>
    public string DateStr { get { return mDateStr; } set { mDateStr = value; } }
    //atm?
    private double mAtmPressureValue;
    /// <summary>
    /// Атмосферное давление.
    /// </summary>
    public double AtmPressureValue { get { return mAtmPressureValue; } }
    //atm?
    private HartUnits mAtmPressureUnits;
    /// <summary>
    /// Единицы атмосферного давления.
    /// </summary>
    public HartUnits AtmPressureUnits { get { return mAtmPressureUnits; } }
    //prr?
    private double mPressureValue;
    /// <summary>
    /// Давление.
    /// </summary>
    public double PressureValue { get { return mPressureValue; } }
    //pr?
    private HartUnits mPressureUnits;
    /// <summary>
    /// Единицы давления.
    /// </summary>
    public HartUnits PressureUnits { get { return mPressureUnits; } }
    //prr?
    private double mPressureRateValue;
    /// <summary>
    /// Скорость изменения давления.
    /// </summary>
    public double PressureRateValue { get { return mPressureRateValue; } }
    //prr?
    private HartUnits mPressureRateUnits;
    /// <summary>
    /// Единицы скорости изменения давления.
    /// </summary>
    public HartUnits PressureRateUnits { get { return mPressureRateUnits; } }
    //sr?
    private bool mReady;
    /// <summary>
    /// Состояние готовности к генерации давления.
    /// </summary>
    public bool Ready { get { return mReady && mLastNotReadyTime.AddSeconds(mReadyWaitSeconds) < DateTime.Now; } }
    /// <summary>
    /// Время последнего состояния NotReady.
    /// </summary>
    public DateTime LastNotReadyTime { get { return mLastNotReadyTime; } }

    /// <summary>
    /// Momentary ready flag taken from the sr? reply by GetReadyStatus. Unlike mReady it has no
    /// settling delay, and it is only used by SetARange's wait loops.
    /// </summary>
    private bool mMomReady;

    /// <summary>
    /// Подключение прибора.
    /// </summary>
    /// <returns></returns>
    public bool Connect(string portName, int baudrate, int databits, StopBits stop, Parity parity)
    {
      // Any exception while opening or probing leaves result false. The port is then closed below,
      // so a failed Connect never leaves it open.
      bool result = false;

      try
      {
        mPort.PortName = portName;
        mPort.BaudRate = baudrate;
        mPort.DataBits = databits;
        mPort.StopBits = stop;
        mPort.Parity = parity;

        mPort.Open();
        // Started only after Open has succeeded; an exception here also lands in the empty catch.
        MonoSerialEvents.DataReceivedPump.Start(mPort);

        string strIndeterminate;
        // The time? query is used as a connection probe: a device that answers proves the port and
        // line settings are right.
        var cmd = GetTime(out strIndeterminate);

        // Strips NUL characters and spaces that can surround the reply before it is checked.
        strIndeterminate = strIndeterminate.Trim(new char[] { '\0', ' ' });

        // The probe counts as a success only when a reply arrived, it is longer than four
        // characters, and it starts with a digit. An empty string from a failed read fails the
        // length test.
        if (cmd == CommandStatus.ResponseReceived &&
          strIndeterminate.Length > 4 &&
          char.IsDigit(strIndeterminate[0]))
        {
          result = true;
        }
        else
        {
          result = false;
        }
      }
      catch
      {
      }

      // Close is also reached when Open itself threw. That case relies on SerialPort.Close being
      // allowed on a port that is not open.
      if (!result)
        mPort.Close();

      return result;
    }

    /// <summary>
    /// Отключение прибора.
    /// </summary>
    /// <returns></returns>
    public void Disconnect()
    {
      // Abort and SetLocal both need the port to still be open, because Exchange checks
      // IsConnected. The port is closed only after both have been sent. Their replies or timeouts
      // are ignored.
      if (mPort.IsOpen)
      {
        Abort();
        SetLocal();
        mPort.Close();
      }
    }

    /// <summary>
    /// Состояние подключения.
    /// </summary>
    public bool IsConnected { get { return mPort.IsOpen; } }

    /// <summary>
    /// Changing this affects the Ready property immediately, including for a not-ready moment
    /// recorded earlier.
    /// </summary>
    public int ReadyWaitSeconds
    {
      get { return mReadyWaitSeconds; }
      set { mReadyWaitSeconds = value; }
    }

    /// <summary>
    /// Отправка команды и получение ответа.
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    private CommandStatus Exchange(string cmd, out string result)
    {
      // Returns ResponseReceived whenever the receive handler fired, even if it stored an empty
      // string after a read failure. Callers must still validate the reply text.
      CommandStatus rescmd = CommandStatus.CommonError;
      result = string.Empty;

      if (IsConnected)
      {
        // The device expects a carriage return as the command terminator, while replies end with
        // LF (the port's NewLine).
        cmd += '\r';
        // Clears any signal left by unsolicited or late data before the write, so the wait below
        // only completes on a reply that arrives after this command.
        mAutoEvent.Reset();
        mPort.Write(cmd);
        // Waits up to 10 s for the handler. The handler's own ReadLine can spend up to the 2 s
        // ReadTimeout of that.
        if (mAutoEvent.WaitOne(10000, false))
        {
          // Removes the CR, LF and trailing spaces that ReadLine keeps. For example, "R 101.325
          // kPa\r" becomes "R 101.325 kPa".
          result = mReceivedString.TrimEnd(new char[] { '\r', '\n', ' ' });
          rescmd = CommandStatus.ResponseReceived;
        }
        else
        {
          rescmd = CommandStatus.TimeOut;
        }
      }
      else
      {
        rescmd = CommandStatus.NotConnected;
      }

      return rescmd;
    }

    /// <summary>
    /// Used by commands whose reply text is not inspected, such as abort, remote and local.
    /// </summary>
    private CommandStatus Exchange(string cmd)
    {
      string strIndeterminate;
      return Exchange(cmd, out strIndeterminate);
    }

    /// <summary>
    /// Runs on the port's event thread. On a read timeout it falls back to whatever bytes are
    /// buffered, so a reply without a trailing LF is still delivered. Any other failure delivers an
    /// empty string. The event is set in every case, so Exchange never waits the full 10 s once
    /// data has started to arrive.
    /// </summary>
    private void mPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      try
      {
        mReceivedString = mPort.ReadLine();
      }
      catch (TimeoutException)
      {
        if (mPort.BytesToRead > 0)
        {
          mReceivedString = mPort.ReadExisting();
        }
        else
        {
          mReceivedString = string.Empty;
        }
      }
      catch
      {
        mReceivedString = string.Empty;
      }

      mAutoEvent.Set();
    }

    #endregion

    #region Common

    /// <summary>
    /// double.TryParse with no culture uses the current thread culture, so both ',' and '.' are
    /// mapped to that culture's decimal separator first. For example, "1.5" becomes "1,5" under a
    /// culture that uses a comma.
    /// </summary>
    private string ReplaceSeparator(string value)
    {
      string sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      return value.Replace(",", sep).Replace(".", sep);
    }

    /// <summary>
    /// Matching is by substring, so order matters. "MPa", "kPa" and "hPa" must be tested before
    /// "Pa", or they would all map to Pa, and "mbar" before "bar". hPa has no HartUnits value and is returned as Pa with
    /// coeff 100, for example 1013.25 hPa becomes 101325 Pa after the caller multiplies.
    /// </summary>
    private bool ParseUnits(string str, out HartUnits units, out double coeff)
    {
      bool result = true;
      coeff = 1.0;
      units = HartUnits.Unknown;

      if (str.Contains("MPa"))
      {
        units = HartUnits.megapascals;
      }
      else if (str.Contains("kPa"))
      {
        units = HartUnits.kilopascals;
      }
      else if (str.Contains("hPa"))
      {
        units = HartUnits.pascals;
        coeff = 100.0;
      }
      else if (str.Contains("Pa"))
      {
        units = HartUnits.pascals;
      }
      else if (str.Contains("mbar"))
      {
        units = HartUnits.millibars;
      }
      else if (str.Contains("bar"))
      {
        units = HartUnits.bars;
      }
      else if (str.Contains("kcm2"))
      {
        units = HartUnits.kilograms_per_square_centimeter;
      }
      else if (str.Contains("mmHg"))
      {
        units = HartUnits.millimeters_of_mercury_per_0_degress_C;
      }
      else if (str.Contains("mmWa"))
      {
        units = HartUnits.millimeters_of_water_per_68_degress_F;
      }
      else if (str.Contains("psi"))
      {
        units = HartUnits.pounds_per_square_inch;
      }
      else if (str.Contains("inHg"))
      {
        units = HartUnits.inches_of_mercury_per_0_degrees_C;
      }
      else if (str.Contains("inWa"))
      {
        units = HartUnits.inches_of_water_per_68_degress_F;
      }
      else if (str.Contains("Torr"))
      {
        units = HartUnits.torr;
      }
      else
      {
        // On no match, units stays Unknown and coeff stays 1.0.
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Splits on single spaces and keeps the last token that parses as a number. For example, "R
    /// 101.325 kPa" gives the tokens "R", "101.325" and "kPa", so value becomes 101.325. It returns
    /// false, with value 0.0, when no token parses.
    /// </summary>
    private bool ParseValue(string str, out double value)
    {
      var result = false;
      var arr = str.Split(' ');
      double current;
      value = 0.0;

      foreach (var sub in arr)
      {
        if (double.TryParse(ReplaceSeparator(sub), out current))
        {
          value = current;
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Inverse of ParseUnits for outgoing commands. Several water-column variants share one device
    /// token, and any HartUnits not listed (Unknown, for example) makes it return false.
    /// </summary>
    private bool HartUnitsToPpc3(HartUnits units, out string strUnits)
    {
      strUnits = string.Empty;

      switch (units)
      {
        case HartUnits.kilopascals:
          strUnits = "kPa";
          break;

        case HartUnits.megapascals:
          strUnits = "MPa";
          break;

        case HartUnits.pascals:
          strUnits = "Pa";
          break;

        case HartUnits.millibars:
          strUnits = "mbar";
          break;

        case HartUnits.bars:
          strUnits = "bar";
          break;

        case HartUnits.millimeters_of_mercury_per_0_degress_C:
          strUnits = "mmHg";
          break;

        case HartUnits.millimeters_of_water_per_68_degress_F:
        case HartUnits.millimeters_of_water_per_4_degress_C:
          strUnits = "mmWa";
          break;

        case HartUnits.pounds_per_square_inch:
          strUnits = "psi";
          break;

        case HartUnits.inches_of_mercury_per_0_degrees_C:
          strUnits = "inHg";
          break;

        case HartUnits.inches_of_water_per_4_degress_C:
        case HartUnits.inches_of_water_per_60_degress_F:
        case HartUnits.inches_of_water_per_68_degress_F:
          strUnits = "inWa";
          break;

        case HartUnits.kilograms_per_square_centimeter:
          strUnits = "kcm2";
          break;

        case HartUnits.torr:
          strUnits = "Torr";
          break;
      }

      // A false return makes SetARange and SetUnits skip sending anything and keep CommonError.
      return !string.IsNullOrEmpty(strUnits);
    }

    /// <summary>
    /// The event is raised synchronously on the thread that issued the pr? command, so handlers run
    /// before GetPressure or GetReady returns.
    /// </summary>
    private void CallPressureMeasured()
    {
      if (PressureMeasured != null)
      {
        PressureMeasured(this, EventArgs.Empty);
      }
    }
    #endregion

    #region Program Control Command Reference

    /// <summary>
    /// Прямая отправка команд в COM2.
    /// </summary>
    /// <param name="command"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public CommandStatus SendByCom2(string command, out string result)
    {
      // Passes the text through to the device's second port by prefixing '#'. The reply comes back
      // through Exchange like any other command.
      CommandStatus res = CommandStatus.CommonError;

      result = string.Empty;

      // The limit applies to the command before the '#' is added. A 39-character command is sent;
      // a 40-character one returns StringTooLong without any I/O.
      if (command.Length < 40)
      {
        res = Exchange("#" + command, out result);
      }
      else
      {
        res = CommandStatus.StringTooLong;
      }

      return res;
    }

    /// <summary>
    /// Прекращение работы текущей команды.
    /// </summary>
    /// <returns></returns>
    public CommandStatus Abort()
    {
      // The reply is not checked; only the Exchange status is returned.
      return Exchange("abort?");
    }

    /// <summary>
    /// Отправить в прибор арендж.
    /// </summary>
    /// <param name="urv"></param>
    /// <param name="units"></param>
    /// <param name="mode"></param>
    /// <param name="rpt"></param>
    /// <returns></returns>
    public CommandStatus SetARange(double urv, HartUnits units, PressureMode mode, RPTLocator rpt)
    {
      CommandStatus rescmd = CommandStatus.CommonError;

      // Formatted with the invariant culture so the device always receives '.' as the decimal
      // point, whatever the UI culture.
      string urvStr = string.Format(CultureInfo.InvariantCulture, "{0}", urv);
      string unitsStr;

      if (HartUnitsToPpc3(units, out unitsStr))
      {
        string modeStr = string.Empty;

        switch (mode)
        {
          case PressureMode.Absolute:
            modeStr = "A";
            break;

          case PressureMode.Gage:
            modeStr = "G";
            break;

          case PressureMode.NegGage:
            modeStr = "N";
            urv = Math.Abs(urv);
            break;
        }

        // A PressureMode not handled above (for example None) leaves modeStr empty. Nothing is
        // then sent, and CommonError is returned.
        if (modeStr != string.Empty)
        {
          // RPTLocator.Auto and any unlisted locator leave rptStr empty, so the device chooses the
          // sensor.
          string rptStr = string.Empty;

          switch (rpt)
          {
            case RPTLocator.IH:
              rptStr = ", IH";
              break;

            case RPTLocator.IL:
              rptStr = ", IL";
              break;

            case RPTLocator.X1H:
              rptStr = ", X1H";
              break;

            case RPTLocator.X1L:
              rptStr = ", X1L";
              break;

            case RPTLocator.X2H:
              rptStr = ", X2H";
              break;

            case RPTLocator.X2L:
              rptStr = ", X2L";
              break;
          }

          // The range is changed with the vent open. The loop waits until sr? reports "R" and only
          // ends on that report or when an sr? exchange gets no reply. SetVent itself sleeps 1.5 s
          // before the loop starts.
          SetVent(true);

          mMomReady = false;
          while (!mMomReady)
          {
            if (GetReadyStatus() != CommandStatus.ResponseReceived)
            {
              break;
            }

            Thread.Sleep(100);
          }

          // For example, urv 700, kPa, Gage and IH produce "ARANGE? 700, kPa, G, IH".
          string cmd = string.Format("ARANGE? {0}, {1}, {2}{3}", urvStr, unitsStr, modeStr, rptStr);
          string result = string.Empty;

          rescmd = Exchange(cmd, out result);
          if (rescmd == CommandStatus.ResponseReceived)
          {
            // The echo is expected as value, units, mode and optional RPT. list[2] is indexed
            // without a length check, so a reply without the mode throws; without the RPT
            // rpt_r stays Auto.
            var list = new List<string>(result.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));

            double urv_r;
            HartUnits units_r;
            double coeff;

            // If the value, the units or the mode cannot be parsed, rescmd stays ResponseReceived
            // rather than Ok or CommandFailed. Callers checking for Ok treat that as not
            // confirmed.
            if (ParseValue(list[0], out urv_r))
            {
              // Units are searched in the whole reply, not one token. An "hPa" echo is scaled by
              // 100 into pascals before the comparison below.
              if (ParseUnits(result, out units_r, out coeff))
              {
                urv_r *= coeff;

                PressureMode mode_r = PressureMode.None;

                switch (list[2])
                {
                  case "A":
                    mode_r = PressureMode.Absolute;
                    break;

                  case "G":
                    mode_r = PressureMode.Gage;
                    break;

                  case "N":
                    mode_r = PressureMode.NegGage;
                    break;
                }

                if (mode_r != PressureMode.None)
                {
                  RPTLocator rpt_r = RPTLocator.Auto;

                  switch (list.Count > 3 ? list[3] : string.Empty)
                  {
                    case "IH":
                      rpt_r = RPTLocator.IH;
                      break;

                    case "IL":
                      rpt_r = RPTLocator.IL;
                      break;

                    case "X1H":
                      rpt_r = RPTLocator.X1H;
                      break;

                    case "X1L":
                      rpt_r = RPTLocator.X1L;
                      break;

                    case "X2H":
                      rpt_r = RPTLocator.X2H;
                      break;

                    case "X2L":
                      rpt_r = RPTLocator.X2L;
                      break;
                  }

                  // The echoed range must match exactly as doubles. The units and the mode must
                  // also match, while the RPT is only checked when the caller asked for a specific
                  // one rather than Auto.
                  if (urv == urv_r)
                  {
                    if (units == units_r)
                    {
                      if (mode == mode_r)
                      {
                        if (rpt != RPTLocator.Auto)
                        {
                          if (rpt != rpt_r)
                          {
                            rescmd = CommandStatus.CommandFailed;
                          }
                          else
                          {
                            rescmd = CommandStatus.Ok;
                          }
                        }
                        else
                        {
                          rescmd = CommandStatus.Ok;
                        }
                      }
                      else
                      {
                        rescmd = CommandStatus.CommandFailed;
                      }
                    }
                    else
                    {
                      rescmd = CommandStatus.CommandFailed;
                    }
                  }
                  else
                  {
                    rescmd = CommandStatus.CommandFailed;
                  }
                }
              }
            }
          }

          // Vents again after the range command and waits for sr? to report "R" again. This runs
          // whatever the outcome of the range check.
          SetVent(true);

          mMomReady = false;
          while (!mMomReady)
          {
            if (GetReadyStatus() != CommandStatus.ResponseReceived)
            {
              break;
            }

            Thread.Sleep(100);
          }
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Получение диапазона измерений.
    /// </summary>
    /// <param name="urv"></param>
    /// <param name="units"></param>
    /// <param name="mode"></param>
    /// <param name="rpt"></param>
    /// <returns></returns>
    public CommandStatus GetARange(out string raw, out double urv, out HartUnits units, out PressureMode mode, out RPTLocator rpt)
    {
      // Defaults returned when the exchange fails. raw stays empty, so callers can tell that no
      // reply was seen.
      urv = 0.0;
      units = HartUnits.pascals;
      mode = PressureMode.None;
      rpt = RPTLocator.Auto;
      raw = string.Empty;

      string cmd = "arange?";
      string result = string.Empty;

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        // The unparsed reply is returned even if parsing below fails, which is useful for display
        // or logging.
        raw = result;
        // Expects the same layout as the ARANGE echo: value, units, mode and optional RPT. list[2]
        // is indexed directly, so a reply with fewer than three tokens throws.
        var list = new List<string>(result.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));

        if (ParseValue(list[0], out urv))
        {
          double coeff;
          if (ParseUnits(result, out units, out coeff))
          {
            urv = urv * coeff;
            mode = PressureMode.None;
            switch (list[2])
            {
              case "A":
                mode = PressureMode.Absolute;
                break;

              case "G":
                mode = PressureMode.Gage;
                break;

              case "N":
                mode = PressureMode.NegGage;
                break;
            }

            // Only a mode of "A", "G" or "N" counts as a valid reply. A missing or unknown fourth
            // token leaves rpt as Auto without an error. On full success the status stays
            // ResponseReceived.
            if (mode != PressureMode.None)
            {
              rpt = RPTLocator.Auto;
              switch (list.Count > 3 ? list[3] : string.Empty)
              {
                case "IH":
                  rpt = RPTLocator.IH;
                  break;

                case "IL":
                  rpt = RPTLocator.IL;
                  break;

                case "X1H":
                  rpt = RPTLocator.X1H;
                  break;

                case "X1L":
                  rpt = RPTLocator.X1L;
                  break;

                case "X2H":
                  rpt = RPTLocator.X2H;
                  break;

                case "X2L":
                  rpt = RPTLocator.X2L;
                  break;
              }
            }
            else
            {
              rescmd = CommandStatus.ResponseParsingError;
            }
          }
          else
          {
            rescmd = CommandStatus.ResponseParsingError;
          }
        }
        else
        {
          rescmd = CommandStatus.ResponseParsingError;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Получение текущего значения атмосферного давления.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus GetAtm(out double value, out HartUnits units)
    {
      // Parses the atm? reply into the cached atmospheric fields, which AtmPressureValue and
      // AtmPressureUnits also expose.
      string cmd = "atm?";
      string result = string.Empty;

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        double coeff;
        // && short-circuits: if the value does not parse, ParseUnits is not called and the fields
        // are reset below.
        if (ParseValue(result, out mAtmPressureValue) && ParseUnits(result, out mAtmPressureUnits, out coeff))
        {
          mAtmPressureValue *= coeff;
        }
        else
        {
          mAtmPressureValue = 0.0;
          mAtmPressureUnits = HartUnits.Unknown;
        }
      }

      // On a timeout or NotConnected the fields are untouched, so the previously cached reading is
      // returned along with the failure status.
      value = mAtmPressureValue;
      units = mAtmPressureUnits;

      return rescmd;
    }

    /// <summary>
    /// Внутренний стравливающий клапан автостравливания.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus SetAutoPurge(bool enabled)
    {
      // The device echoes the new state. Anything other than "1" or "0", as appropriate, turns a
      // received reply into CommandFailed.
      string result;
      string cmd;

      if (enabled)
      {
        cmd = "autopurge 1";
      }
      else
      {
        cmd = "autopurge 0";
      }

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (enabled && result != "1" || !enabled && result != "0")
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Получение флага внутренний стравливающий клапан автостравливания.
    /// </summary>
    /// <param name="autoPurge"></param>
    /// <returns></returns>
    public CommandStatus GetAutoPurge(out bool enabled)
    {
      // Only an exact "1" or "0" is accepted; any other reply is CommandFailed with enabled left
      // false.
      enabled = false;

      string cmd = "autopurge?";
      string result = string.Empty;

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result == "1")
        {
          enabled = true;
        }
        else if (result == "0")
        {
          enabled = false;
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Автоматический вакуум.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus SetAutoVac(bool enabled)
    {
      // Same echo check as SetAutoPurge, for the autovac command.
      string result;
      string cmd;

      if (enabled)
      {
        cmd = "autovac 1";
      }
      else
      {
        cmd = "autovac 0";
      }

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (enabled && result != "1" || !enabled && result != "0")
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Получение состояния вакуума.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus GetAutoVac(out bool enabled)
    {
      // Same reply handling as GetAutoPurge: only an exact "1" or "0" is accepted.
      enabled = false;

      string cmd = "autovac?";
      string result = string.Empty;

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result == "1")
        {
          enabled = true;
        }
        else if (result == "0")
        {
          enabled = false;
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Автоматическое обнуление.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus SetAutoZero(bool enabled)
    {
      // Same echo check as SetAutoPurge, for the autozero command.
      string result;
      string cmd;

      if (enabled)
      {
        cmd = "autozero 1";
      }
      else
      {
        cmd = "autozero 0";
      }

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (enabled && result != "1" || !enabled && result != "0")
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Получение состояния автоматического обнуления.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus GetAutoZero(out bool enabled)
    {
      // Same reply handling as GetAutoPurge: only an exact "1" or "0" is accepted.
      enabled = false;

      string cmd = "autozero?";
      string result = string.Empty;

      var rescmd = Exchange(cmd, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result == "1")
        {
          enabled = true;
        }
        else if (result == "0")
        {
          enabled = false;
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Установить параметры коммуникации портов.
    /// </summary>
    /// <param name="port">Порт для установки параметров коммуникации.</param>
    /// <param name="baudrate">Скорость в бодах.</param>
    /// <param name="parity">Наличие и значение бита четности.</param>
    /// <param name="data">Количество бит данных.</param>
    /// <param name="stop">Количество битов стоп.</param>
    /// <returns></returns>
    public CommandStatus SetCom(int port, int baudrate, Parity parity, int data, StopBits stop)
    {
      CommandStatus rescmd = CommandStatus.CommonError;

      // Every argument is checked before anything is sent; any value outside these sets returns
      // InvalidArgument without I/O. The baud list begins with mDelay, which is 300.
      if (Array.IndexOf(new int[] { mDelay, 600, 1200, 2400, 4800, 9600, 19200, 28800, 38400 }, baudrate) >= 0)
      {
        if (data == 7 || data == 8)
        {
          if (port == 1 || port == 2)
          {
            if (stop == StopBits.None || stop == StopBits.One)
            {
              if (parity == Parity.Even || parity == Parity.Odd || parity == Parity.None)
              {
                string parityStr = string.Empty;

                switch (parity)
                {
                  case Parity.Even:
                    parityStr = "E";
                    break;

                  case Parity.None:
                    parityStr = "N";
                    break;

                  case Parity.Odd:
                    parityStr = "O";
                    break;
                }

                string stopStr = string.Empty;

                switch (stop)
                {
                  case StopBits.None:
                    stopStr = "0";
                    break;

                  case StopBits.One:
                    stopStr = "1";
                    break;
                }

                // For example, port 2, 9600 baud, Even parity, 8 data bits and one stop bit
                // produce "com2 9600,E,8,1". StopBits.None is sent as "0".
                string cmdStr = string.Format("com{0} {1},{2},{3},{4}", port, baudrate, parityStr, data, stopStr);
                string result = string.Empty;

                rescmd = Exchange(cmdStr, out result);
                if (rescmd == CommandStatus.ResponseReceived)
                {
                  int baudrate_r;
                  Parity parity_r;
                  int data_r;
                  StopBits stop_r;

                  // The device echoes the settings. A parsed echo that differs in any field is
                  // CommandFailed, an unparsable one is ResponseParsingError, and a matching one
                  // stays ResponseReceived.
                  if (ParseComReply(result, out baudrate_r, out parity_r, out data_r, out stop_r))
                  {
                    if (baudrate != baudrate_r ||
                        parity != parity_r ||
                        data != data_r ||
                        stop != stop_r)
                    {
                      rescmd = CommandStatus.CommandFailed;
                    }
                  }
                  else
                  {
                    rescmd = CommandStatus.ResponseParsingError;
                  }
                }
              }
              else
              {
                rescmd = CommandStatus.InvalidArgument;
              }
            }
            else
            {
              rescmd = CommandStatus.InvalidArgument;
            }
          }
          else
          {
            rescmd = CommandStatus.InvalidArgument;
          }
        }
        else
        {
          rescmd = CommandStatus.InvalidArgument;
        }
      }
      else
      {
        rescmd = CommandStatus.InvalidArgument;
      }

      return rescmd;
    }

    /// <summary>
    /// Получить параметры коммуникации порта.
    /// </summary>
    /// <param name="port">Порт для установки параметров коммуникации.</param>
    /// <param name="baudrate">Скорость в бодах.</param>
    /// <param name="parity">Наличие и значение бита четности.</param>
    /// <param name="data">Количество бит данных.</param>
    /// <param name="stop">Количество битов стоп.</param>
    /// <returns></returns>
    public CommandStatus GetCom(int port, out int baudrate, out Parity parity, out int data, out StopBits stop)
    {
      CommandStatus rescmd = CommandStatus.CommonError;

      // Defaults returned when the port number is invalid or the exchange fails. After a parse
      // failure the outputs hold whatever ParseComReply left in them.
      baudrate = 1200;
      parity = Parity.None;
      data = 7;
      stop = StopBits.None;

      if (port == 1 || port == 2)
      {
        string cmdStr = string.Format("com{0}?", port);
        string result = string.Empty;

        rescmd = Exchange(cmdStr, out result);
        if (rescmd == CommandStatus.ResponseReceived &&
          !ParseComReply(result, out baudrate, out parity, out data, out stop))
        {
          rescmd = CommandStatus.ResponseParsingError;
        }
      }
      else
      {
        rescmd = CommandStatus.InvalidArgument;
      }

      return rescmd;
    }

    /// <summary>
    /// Expects "baud,parity,data,stop" with optional spaces. For example, "19200, E, 8, 1" becomes
    /// "19200,E,8,1", giving 19200, Even, 8 and One. Fewer than four comma-separated fields throws
    /// IndexOutOfRange on the array access.
    /// </summary>
    private bool ParseComReply(string str, out int baudrate, out Parity parity, out int data, out StopBits stop)
    {
      bool result = false;

      baudrate = 1200;
      parity = Parity.None;
      data = 7;
      stop = StopBits.None;

      // Removing every space lets the exact-string checks below work on replies padded with
      // blanks.
      str = str.Trim().Replace(" ", "");
      var arr = str.Split(',');

      // The order of the TryParse calls matters: if the baud parse fails, baudrate is 0 on return,
      // because TryParse overwrote the default.
      if (int.TryParse(arr[0], out baudrate))
      {
        if (int.TryParse(arr[2], out data))
        {
          // The Contains test accepts any substring of "ONE", including an empty field. Only the
          // single letters O, N and E change parity from its None default.
          if ("ONE".Contains(arr[1]))
          {
            switch (arr[1])
            {
              case "O":
                parity = Parity.Odd;
                break;

              case "N":
                parity = Parity.None;
                break;

              case "E":
                parity = Parity.Even;
                break;
            }

            // Only "0" and "1" are accepted for stop bits. "0" maps to StopBits.None and "1" to
            // StopBits.One.
            if (arr[3] == "0" || arr[3] == "1")
            {
              switch (arr[3])
              {
                case "0":
                  stop = StopBits.None;
                  break;

                default:
                  stop = StopBits.One;
                  break;
              }

              result = true;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Текущая дата.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetDate(out int year, out int month, out int day)
    {
      // Defaults returned when the exchange or the parse fails.
      year = 2000;
      month = 1;
      day = 1;

      string cmdget = "date?";
      string result = string.Empty;

      CommandStatus commandCompleteStatus = Exchange(cmdget, out result);
      if (commandCompleteStatus == CommandStatus.ResponseReceived)
      {
        // The reply must be exactly eight digits: four for the year, then two for the month and
        // two for the day. Any other length is a parsing error.
        if (result.Length == 8)
        {
          if (!int.TryParse(result.Substring(0, 4), out year) ||
              !int.TryParse(result.Substring(4, 2), out month) ||
              !int.TryParse(result.Substring(6, 2), out day))
          {
            commandCompleteStatus = CommandStatus.ResponseParsingError;
          }
        }
        else
        {
          commandCompleteStatus = CommandStatus.ResponseParsingError;
        }
      }

      return commandCompleteStatus;
    }

    #endregion

    #region Information Command Reference

    /// <summary>
    /// Дата компиляции прошивки.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetVersion(out string version)
    {
      // Exchange writes the reply straight into the cached field. On any failure status the field
      // is cleared, so Version never keeps a stale value after a failed query.
      var res = Exchange("ver?", out mVersion);
      if (res != CommandStatus.ResponseReceived)
      {
        mVersion = string.Empty;
      }
      version = mVersion;
      return res;
    }

    /// <summary>
    /// Получить серийный номер.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetSerialNumber(out string serialNumber)
    {
      // Same caching pattern as GetVersion, for the sn? reply.
      var res = Exchange("sn?", out mSerialNumber);
      if (res != CommandStatus.ResponseReceived)
      {
        mSerialNumber = string.Empty;
      }
      serialNumber = mSerialNumber;
      return res;
    }

    /// <summary>
    /// Текущий идентификатор, записанный в приборе.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetId(out string id)
    {
      // Same caching pattern as GetVersion. The ID setter only changes the cached field; nothing
      // is sent to the device.
      var res = Exchange("id?", out mID);
      if (res != CommandStatus.ResponseReceived)
      {
        mID = string.Empty;
      }
      id = mID;
      return res;
    }

    /// <summary>
    /// Текущее время, записанное в приборе.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetTime(out string time)
    {
      // Also used by Connect as its probe. The cached TimeStr holds the raw reply text, not a
      // parsed time.
      var res = Exchange("time?", out mTimeStr);
      if (res != CommandStatus.ResponseReceived)
      {
        mTimeStr = string.Empty;
      }
      time = mTimeStr;
      return res;
    }

    #endregion

    #region Non-Volatile Command Reference

    #endregion

    #region Configuration и Control Command Reference

    /// <summary>
    /// Удаленное управление прибором.
    /// </summary>
    /// <returns></returns>
    public CommandStatus SetRemote()
    {
      // The reply is not inspected; only the Exchange status is returned.
      return Exchange("remote?");
    }

    /// <summary>
    /// Локальное управление прибором.
    /// </summary>
    /// <returns></returns>
    public CommandStatus SetLocal()
    {
      // Also sent by Disconnect before the port is closed.
      return Exchange("local?");
    }

    /// <summary>
    /// Текущее значение давления, установленного в источнике.
    /// </summary>
    /// <param name="pressureValue"></param>
    /// <param name="ready"></param>
    /// <returns></returns>
    public CommandStatus GetPressure(out LoadPoint pressureValue, out bool ready)
    {
      string res = string.Empty;
      ready = false;

      var rescmd = Exchange("pr?", out res);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        // A reply starting with "NR" clears mReady and restarts the settling window used by Ready.
        // A reply starting with "R" sets mReady. Any other prefix leaves mReady as it was.
        if (res.StartsWith("NR"))
        {
          mReady = false;
          mLastNotReadyTime = DateTime.Now;
        }
        else if (res.StartsWith("R"))
        {
          mReady = true;
        }

        double coeff;
        // The value and units are parsed from the whole reply, so the status prefix is skipped by
        // ParseValue. If the value parses but the units do not, mPressureUnits becomes Unknown. If
        // the value does not parse, the units keep their previous value.
        if (ParseValue(res, out mPressureValue) && ParseUnits(res, out mPressureUnits, out coeff))
        {
          mPressureValue *= coeff;
        }
        else
        {
          mPressureValue = 0.0;
          rescmd = CommandStatus.ResponseParsingError;
        }

        // Raised after the cached fields are updated and also on a parse error, when the value has
        // been reset to 0.
        CallPressureMeasured();
      }

      // On a timeout the outputs come from the cached fields of an earlier reply.
      ready = mReady;
      pressureValue = new LoadPoint(mPressureValue, mPressureUnits);

      return rescmd;
    }

    public CommandStatus GetPressureTempAtm(out LoadPoint pressureValue, out LoadPoint pressureRateValue, out LoadPoint pressureAtmValue, out bool ready)
    {
      string res = string.Empty;
      ready = false;

      // Reads status, pressure, rate and atmosphere in one exchange. It does not raise
      // PressureMeasured.
      var rescmd = Exchange("prr?", out res);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        // Expects status, pressure, rate and atmosphere as comma-separated fields. A missing field
        // is a parsing error.
        var values = res.Split(new char[] { ',' });

        // The status is tested on the whole reply, so it must be the leading text of the first
        // field.
        if (res.StartsWith("NR"))
        {
          mReady = false;
          mLastNotReadyTime = DateTime.Now;
        }
        else if (res.StartsWith("R"))
        {
          mReady = true;
        }

        double coeff;

        // Each field is parsed on its own; a failed field sets ResponseParsingError but does not
        // stop the others. A field that fails keeps its earlier cached value, except that the
        // units become Unknown when the number parsed but the unit did not.
        if (values.Length > 1 && ParseValue(values[1], out mPressureValue) && ParseUnits(values[1], out mPressureUnits, out coeff))
        {
          mPressureValue *= coeff;
        }
        else
        {
          rescmd = CommandStatus.ResponseParsingError;
        }

        if (values.Length > 2 && ParseValue(values[2], out mPressureRateValue) && ParseUnits(values[2], out mPressureRateUnits, out coeff))
        {
          mPressureRateValue *= coeff;
        }
        else
        {
          rescmd = CommandStatus.ResponseParsingError;
        }

        if (values.Length > 3 && ParseValue(values[3], out mAtmPressureValue) && ParseUnits(values[3], out mAtmPressureUnits, out coeff))
        {
          mAtmPressureValue *= coeff;
        }
        else
        {
          rescmd = CommandStatus.ResponseParsingError;
        }
      }

      // Built from the cached fields, so on a timeout these are the values from the last
      // successful read.
      pressureValue = new LoadPoint(mPressureValue, mPressureUnits);
      pressureRateValue = new LoadPoint(mPressureRateValue, mPressureRateUnits);
      pressureAtmValue = new LoadPoint(mAtmPressureValue, mAtmPressureUnits);
      ready = mReady;

      return rescmd;
    }

    /// <summary>
    /// Получение текущих единиц показаний.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetUnits(out HartUnits units)
    {
      // Unlike most getters, success is reported as Ok rather than ResponseReceived. GetRPTInfo
      // relies on that.
      CommandStatus rescmd = CommandStatus.CommonError;

      units = HartUnits.Unknown;
      string cmdget = "unit?";
      string result = string.Empty;

      rescmd = Exchange(cmdget, out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        double mult;
        // The multiplier is ignored here, so an "hPa" reply is reported only as pascals.
        if (ParseUnits(result, out units, out mult))
        {
          rescmd = CommandStatus.Ok;
        }
        else
        {
          rescmd = CommandStatus.ResponseParsingError;
        }
      }

      // Sleeps 1.5 s after every call, including failures and NotConnected.
      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Установить единицы показаний.
    /// </summary>
    /// <param name="enUnits"></param>
    /// <returns></returns>
    public CommandStatus SetUnits(HartUnits units)
    {
      // Nothing is sent for units without a device token, and CommonError is returned after the
      // 1.5 s pause.
      CommandStatus rescmd = CommandStatus.CommonError;

      string unitsStr;

      if (HartUnitsToPpc3(units, out unitsStr))
      {
        // For example, HartUnits.bars becomes "unit? bar". The device echoes the active unit,
        // which must map back to the same HartUnits.
        unitsStr = "unit? " + unitsStr;

        string result = string.Empty;

        rescmd = Exchange(unitsStr, out result);
        if (rescmd == CommandStatus.ResponseReceived)
        {
          HartUnits units_r;
          double coeff;

          if (ParseUnits(result, out units_r, out coeff))
          {
            if (units != units_r)
            {
              rescmd = CommandStatus.CommandFailed;
            }
          }
          else
          {
            rescmd = CommandStatus.ResponseParsingError;
          }
        }
      }

      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Установить значение давления.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="msTimeOut"></param>
    /// <returns></returns>
    public CommandStatus SetPressure(double value, int msTimeOut, PressureType pressureType)
    {
      // Selects the measurement mode, then sends the setpoint. The call returns as soon as the ps?
      // reply arrives and does not wait for the pressure to settle. msTimeOut is not used by the
      // code here.
      CommandStatus rescmd = CommandStatus.CommonError;
      string cmd;
      string result;

      // Clears readiness so that GetReady and Ready report not-ready until a later pr? reply
      // starts with "R".
      mReady = false;

      cmd = String.Format("mmode={0}", value >= 0.0 ? "G" : "N");
      // Absolute type always sends "mmode=A". Otherwise the sign of the setpoint chooses the mode;
      // for example, -5 gives "mmode=N" and 12 gives "mmode=G".
      if (pressureType==PressureType.Absolute)
      {
        cmd = "mmode=A";
      }
      else
      {
        cmd = String.Format("mmode={0}", value >= 0.0 ? "G" : "N");
      }
      // The reply to the mode command is not checked; only the ps? status is returned.
      Exchange(cmd, out result);

      // Invariant culture keeps '.' as the decimal point; for example, -5.25 becomes "ps? -5.25".
      cmd = string.Format(CultureInfo.InvariantCulture, "ps? {0}", value);
      rescmd = Exchange(cmd, out result);

      // Starts the five-minute window that GetReady checks before prompting the operator.
      mPressureSetupTime = DateTime.Now;

      return rescmd;
    }

    /// <summary>
    /// Установить режим контроля давления.
    /// </summary>
    /// <param name="dynamic"></param>
    /// <returns></returns>
    public CommandStatus SetPressureControlMode(bool dynamic)
    {
      // The device echoes "1" or "0". A mismatching reply is CommandFailed, and the call always
      // pauses 1.5 s.
      CommandStatus rescmd = CommandStatus.CommonError;

      string result;

      if (dynamic)
      {
        rescmd = Exchange("mode? 1", out result);
      }
      else
      {
        rescmd = Exchange("mode? 0", out result);
      }

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if ((dynamic && result != "1") || (!dynamic && result != "0"))
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Установить режим измерений.
    /// </summary>
    /// <param name="mmode"></param>
    /// <returns></returns>
    public CommandStatus SetMeasurementMode(PressureMode mmode)
    {
      // A PressureMode outside Absolute, Gage and NegGage leaves cmd empty, so only the carriage
      // return is sent. The reply is then not compared.
      CommandStatus rescmd = CommandStatus.CommonError;

      string cmd = string.Empty;
      string result;

      switch (mmode)
      {
        case PressureMode.Absolute:
          cmd = "mmode=A";
          break;

        case PressureMode.Gage:
          cmd = "mmode=G";
          break;

        case PressureMode.NegGage:
          cmd = "mmode=N";
          break;
      }

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        // The device is expected to echo the single mode letter.
        if ((mmode == PressureMode.Absolute && result != "A") ||
            (mmode == PressureMode.Gage && result != "G") ||
            (mmode == PressureMode.NegGage && result != "N"))
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Управление вентилем выравнивания прибора.
    /// Вызывает сброс давления на выходе источника в атмосферное или повышение давления источника в сторону атмосферного.
    /// </summary>
    /// <param name="enabled"></param>
    /// <returns></returns>
    public CommandStatus SetVent(bool enabled)
    {
      // "vent? 1" opens and "vent? 0" closes, and the echo must match. SetARange calls this before
      // and after changing the range.
      CommandStatus rescmd;

      string result;

      if (enabled)
      {
        rescmd = Exchange("vent? 1", out result);
      }
      else
      {
        rescmd = Exchange("vent? 0", out result);
      }

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if ((enabled && result != "1") || (!enabled && result != "0"))
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      // Sleeps 1.5 s after every call, whatever the outcome.
      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Запрос текущего значения готовности.
    /// </summary>
    /// <returns></returns>
    public CommandStatus GetReady()
    {
      // Issues the same pr? query as GetPressure and updates the same cached fields and event. On
      // top of that, it asks the operator whether to keep waiting once five minutes have passed
      // since the last SetPressure.
      CommandStatus rescmd = CommandStatus.CommonError;

      string result;

      rescmd = Exchange("pr?", out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result.StartsWith("NR"))
        {
          mReady = false;
          mLastNotReadyTime = DateTime.Now;
        }
        else if (result.StartsWith("R"))
        {
          mReady = true;
        }

        double coeff;
        if (ParseValue(result, out mPressureValue) && ParseUnits(result, out mPressureUnits, out coeff))
        {
          mPressureValue *= coeff;
        }
        else
        {
          mPressureValue = 0.0;
          rescmd = CommandStatus.ResponseParsingError;
        }

        CallPressureMeasured();
      }

      // The prompt is shown only while not ready, only when a setpoint has been sent at some time,
      // and only after five minutes since then.
      if (!mReady && (mPressureSetupTime.AddMinutes(5) < DateTime.Now) && (mPressureSetupTime > DateTime.MinValue))
      {
          // MessageBox.Show is modal and blocks the calling thread until the operator answers, so
          // no further commands run meanwhile.
          var DR = MessageBox.Show("Ожидание длится более 5 минут. Продолжать дальше?", "Время истекло",
                                   MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
          if (DR == DialogResult.Cancel)
          {
              // Cancel forces mReady to true so a waiting loop can continue. The Ready property
              // can still be false until the settling time after the last "NR" has passed.
              mReady = true;
          }
          else
          {
              // Retry restarts the five-minute window, so the next prompt comes five minutes
              // later.
              mPressureSetupTime = DateTime.Now;
          }
      }

      return rescmd;
    }

    /// <summary>
    /// Queries the sr? status and updates only mMomReady. Unlike GetReady, it does not touch
    /// mReady, mLastNotReadyTime or the pressure cache.
    /// </summary>
    public CommandStatus GetReadyStatus()
    {
      var rescmd = CommandStatus.CommonError;

      string result;

      rescmd = Exchange("sr?", out result);
      if (rescmd == CommandStatus.ResponseReceived)
      {
        // Other replies leave mMomReady unchanged, so a loop waiting on it keeps polling.
        if (result.StartsWith("NR"))
        {
          mMomReady = false;
        }
        else if (result.StartsWith("R"))
        {
          mMomReady = true;
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Увеличение давления на выходе медленно.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus IncreaseSlowly(bool enabled)
    {
      // Starts or stops the slow pressure increase on the device, then pauses 1.5 s.
      CommandStatus rescmd;

      string result;

      if (enabled)
      {
        rescmd = Exchange("is? 1", out result);
      }
      else
      {
        rescmd = Exchange("is? 0", out result);
      }

      if (rescmd == CommandStatus.ResponseReceived)
      {
        // The reply is accepted when it contains the expected digit anywhere, not only as an exact
        // match.
        if ((enabled && !result.Contains("1")) || (!enabled && !result.Contains("0")))
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Уменьшение давления на выходе медленно.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus DecreaseSlowly(bool enabled)
    {
      // Mirrors IncreaseSlowly, but the echo must equal "1" or "0" exactly.
      CommandStatus rescmd;

      string result;

      if (enabled)
      {
        rescmd = Exchange("ds? 1", out result);
      }
      else
      {
        rescmd = Exchange("ds? 0", out result);
      }

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if ((enabled && result != "1") || (!enabled && result != "0"))
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(1500);

      return rescmd;
    }

    /// <summary>
    /// Проверка всех интегрированных датчиков давления.
    /// </summary>
    /// <returns></returns>
    public CommandStatus ScanRPTs()
    {
      CommandStatus rescmd;
      string result;

      rescmd = Exchange("RPT?", out result);
      // Only the exact reply "OK" counts as success; any other text is CommandFailed.
      if (rescmd == CommandStatus.ResponseReceived && result != "OK")
      {
        rescmd = CommandStatus.CommandFailed;
      }

      return rescmd;
    }

    /// <summary>
    /// Запрос информации о датчике.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="label"></param>
    /// <param name="location"></param>
    /// <param name="serialNumber"></param>
    /// <param name="gaugeUrv"></param>
    /// <param name="absoluteUrv"></param>
    /// <param name="units"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public CommandStatus GetRPTInfo(int index, out string label, out RPTLocator location, out string serialNumber, out double gaugeUrv, out double absoluteUrv, out HartUnits units, out RPTMode mode)
    {
      // Defaults returned on failure. units is set from GetUnits below, before the sensor is
      // queried.
      label = string.Empty;
      location = RPTLocator.IH;
      serialNumber = string.Empty;
      gaugeUrv = 0.0;
      absoluteUrv = 0.0;
      mode = RPTMode.Gauge;

      // The current display units are read first, with their 1.5 s pause. The sensor query is sent
      // only if that returns Ok, and the URVs below are reported in these units.
      var rescmd = GetUnits(out units);
      if (rescmd == CommandStatus.Ok)
      {
        string result;
        // For example, index 2 sends "RPT2?". A reply starting with "ERR" means the device
        // rejected the index.
        rescmd = Exchange(string.Format("RPT{0}?", index), out result);
        if (rescmd == CommandStatus.ResponseReceived)
        {
          if (result.StartsWith("ERR"))
          {
            rescmd = CommandStatus.CommandFailed;
          }
          else
          {
            // Expects six tokens split on spaces and commas: label, location, serial number, gauge
            // URV, absolute URV and mode. Fewer tokens throw on the index access.
            var list = result.Split(new string[] { " ", "," }, StringSplitOptions.RemoveEmptyEntries);

            label = list[0];

            switch (list[1])
            {
              case "IuH":
                location = RPTLocator.IuH;
                break;

              case "IH":
                location = RPTLocator.IH;
                break;

              case "IL":
                location = RPTLocator.IL;
                break;

              case "X1L":
                location = RPTLocator.X1L;
                break;

              case "X1H":
                location = RPTLocator.X1H;
                break;

              case "X2L":
                location = RPTLocator.X2L;
                break;

              case "X2H":
                location = RPTLocator.X2H;
                break;

              // An unknown location marks a parsing error, but parsing continues. A later
              // successful step does not clear the error.
              default:
                rescmd = CommandStatus.ResponseParsingError;
                break;
            }

            serialNumber = list[2];

            // "NONE" is accepted for either URV and leaves that output at 0.0. On full success the
            // status stays ResponseReceived.
            if (ParseValue(list[3], out gaugeUrv) || (list[3] == "NONE"))
            {
              if (ParseValue(list[4], out absoluteUrv) || (list[4] == "NONE"))
              {
                switch (list[5])
                {
                  case "A":
                    mode = RPTMode.Absolute;
                    break;

                  case "G":
                    mode = RPTMode.Gauge;
                    break;

                  case "N":
                    mode = RPTMode.NegativeGauge;
                    break;

                  default:
                    rescmd = CommandStatus.ResponseParsingError;
                    break;
                }
              }
              else
              {
                rescmd = CommandStatus.ResponseParsingError;
              }
            }
            else
            {
              rescmd = CommandStatus.ResponseParsingError;
            }
          }
        }
      }

      return rescmd;
    }

    /// <summary>
    /// Установить стабильность в процентах.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus SetStabilityLimitPercent(double value)
    {
      // Sends the stability limit and checks the echo. Success is reported as ResponseReceived,
      // and the call pauses 100 ms.
      CommandStatus rescmd = CommandStatus.CommonError;

      // F4 with invariant culture fixes four decimals and a '.'; for example, 0.005 is sent as
      // "SS%? 0.0050".
      string cmd = string.Format(CultureInfo.InvariantCulture, "SS%? {0:F4}", value);
      string result;
      double value_r;

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        // A reply without '%' is treated as a rejection (CommandFailed) rather than a parse error.
        if (result.Contains("%"))
        {
          result = result.Replace("%", "").Replace(" ", "");
          if (ParseValue(result, out value_r))
          {
            // The echoed number is compared with the request using a tolerance of 0.001, passed to
            // NumbersComparer.Equals.
            if (NumbersComparer.Equals(value_r, value, 0.001))
            {
              rescmd = CommandStatus.ResponseReceived;
            }
            else
            {
              rescmd = CommandStatus.CommandFailed;
            }
          }
          else
          {
            rescmd = CommandStatus.ResponseParsingError;
          }
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(100);

      return rescmd;
    }

    /// <summary>
    /// Установить Holding стабилность в процентах.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus SetHoldLimitPercent(double value)
    {
      CommandStatus rescmd = CommandStatus.CommonError;

      // Same flow as SetStabilityLimitPercent, using the HS% command for the hold limit.
      string cmd = string.Format(CultureInfo.InvariantCulture, "HS%? {0:F4}", value);
      string result;
      double value_r;

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result.Contains("%"))
        {
          result = result.Replace("%", "").Replace(" ", "");
          if (ParseValue(result, out value_r))
          {
            if (NumbersComparer.Equals(value_r, value, 0.001))
            {
              rescmd = CommandStatus.ResponseReceived;
            }
            else
            {
              rescmd = CommandStatus.CommandFailed;
            }
          }
          else
          {
            rescmd = CommandStatus.ResponseParsingError;
          }
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(100);

      return rescmd;
    }

    /// <summary>
    /// Установить Holding стабилность в единицах измерения.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public CommandStatus SetHoldLimit(double value)
    {
      CommandStatus rescmd = CommandStatus.CommonError;

      // Hold limit in measurement units. The value is formatted like the percent variants, but the
      // reply is expected as two tokens.
      string cmd = string.Format(CultureInfo.InvariantCulture, "HS? {0:F4}", value);
      string result;
      string[] values;
      double value_r;

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        // The reply must split into exactly two space-separated tokens. Only the first, the
        // number, is compared; the second is not inspected.
        values = result.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (values.Length == 2)
        {
          // A first token of "ERR" means the device refused the value, so it is reported as
          // InvalidArgument.
          if (values[0] == "ERR")
          {
            rescmd = CommandStatus.InvalidArgument;
          }
          else
          {
            if (ParseValue(values[0], out value_r))
            {
              if (NumbersComparer.Equals(value_r, value, 0.001))
              {
                rescmd = CommandStatus.ResponseReceived;
              }
              else
              {
                rescmd = CommandStatus.CommandFailed;
              }
            }
            else
            {
              rescmd = CommandStatus.ResponseParsingError;
            }
          }
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(100);

      return rescmd;
    }

    /// <summary>
    /// Установить использование выходного драйвера.
    /// </summary>
    /// <param name="number"></param>
    /// <param name="active"></param>
    /// <returns></returns>
    public CommandStatus SetDriver(int number, bool active)
    {
      // For example, number 3 and active true send "DRV3? 1". The echo "1" or "0" must match the
      // requested state.
      CommandStatus rescmd = CommandStatus.CommonError;

      string cmd = string.Format(CultureInfo.InvariantCulture, "DRV{0}? {1}", number, active ? "1" : "0");
      string result;

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result == "1" && active != false)
        {
          rescmd = CommandStatus.ResponseReceived;
        }
        else if (result == "0" && active == false)
        {
          rescmd = CommandStatus.ResponseReceived;
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(100);

      return rescmd;
    }

    /// <summary>
    /// Запрос состояния выходного драйвера.
    /// </summary>
    /// <param name="number"></param>
    /// <param name="active"></param>
    /// <returns></returns>
    public CommandStatus GetDriver(int number, out bool active)
    {
      // Queries one output driver. Only an exact "1" or "0" is accepted, and the call pauses 100
      // ms afterwards.
      CommandStatus rescmd = CommandStatus.CommonError;

      active = false;

      string cmd = string.Format(CultureInfo.InvariantCulture, "DRV{0}?", number);
      string result = string.Empty;

      rescmd = Exchange(cmd, out result);

      if (rescmd == CommandStatus.ResponseReceived)
      {
        if (result == "1")
        {
          active = true;
        }
        else if (result == "0")
        {
          active = false;
        }
        else
        {
          rescmd = CommandStatus.CommandFailed;
        }
      }

      System.Threading.Thread.Sleep(100);

      return rescmd;
    }

    /// <summary>
    /// Marks the device not ready as if an "NR" reply had just been seen, so Ready stays false for
    /// at least ReadyWaitSeconds.
    /// </summary>
    internal void ResetReady()
    {
      mReady = false;
      mLastNotReadyTime = DateTime.Now;
    }

    #endregion

    #region ILockableObject

    /// <summary>
    /// Forwards to mLocker. The command methods never call it, so any locking around a sequence of
    /// commands is up to the caller.
    /// </summary>
    public bool Wait(int millisecondsTimeout, string instanceName)
    {
      return mLocker.Wait(millisecondsTimeout, instanceName);
    }

    /// <summary>
    /// Forwards to mLocker and returns its result unchanged.
    /// </summary>
    public int Release()
    {
      return mLocker.Release();
    }

    #endregion
  }
}
