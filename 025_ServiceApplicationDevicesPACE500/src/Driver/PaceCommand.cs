/*
 * Builds the text commands and queries for a pressure controller with SCPI-style headers, and
 * parses its replies. In each subclass the constructor sets mShortCode and, for settings,
 * mCommand. GetCommand and GetQuery then form newline-ended text, and the Bytes methods turn it
 * into one byte per character for sending. A reply goes into SetAnswer, which keeps the text up to
 * the first carriage return and sets mParsed. Each subclass's typed ParseAnswer strips the echoed
 * header through the base ParseAnswer and converts the rest, clearing mParsed when the reply
 * cannot be used.
 */
using System;
using System.Text;

namespace ServiceApplication.Devices.PACE5000.Driver
{
    public class PaceCommand : PaceBaseCommand
    {
        /// <summary>
        /// Starts with every text field empty and mParsed false. A command that never sets mCommand
        /// falls back to GetString in GetCommand, and a fresh instance counts as unparsed until
        /// SetAnswer accepts a reply.
        /// </summary>
        public PaceCommand() : base()
        {
            mShortCode = string.Empty;
            mLongCode = string.Empty;
            mStartSymbol = ":";
            mCommand = string.Empty;
            mAnswer = string.Empty;
            mParameters = string.Empty;
            mParsed = false;
        }

        /// <summary>
        /// Returns only the start symbol ":", which GetCommand uses as its fallback text.
        /// </summary>
        public override string GetString()
        {
            return mStartSymbol;
        }

        /// <summary>
        /// The first call with an empty mCommand stores ":" in mCommand, so later calls return it
        /// too. Query-only classes such as IDN, PRES and BAR inherit this, so their command text is
        /// a bare ":" with no newline.
        /// </summary>
        public override string GetCommand()
        {
            if (string.IsNullOrEmpty(mCommand))
                mCommand = GetString();
            return mCommand;
        }

        /// <summary>
        /// The query form of a command is its header with "?" (e.g. ":SENS:PRES?"); commands that
        /// have no query form (REM, LOC) keep this default.
        /// </summary>
        public override string GetQuery()
        {
            return mShortCode + "?" + '\n';
        }

        /// <summary>
        /// Each character becomes one byte via the virtual GetQuery, so subclass formats apply.
        /// Convert.ToByte throws OverflowException for a character above 255, so only single-byte
        /// text can be encoded.
        /// </summary>
        public override byte[] GetQueryBytes()
        {
            string que = GetQuery();
            byte[] res = new byte[que.Length];
            for (int i = 0; i < que.Length; i++)
                res[i] = Convert.ToByte(que[i]);
            return res;
        }

        /// <summary>
        /// Same per-character conversion as GetQueryBytes, but built from the virtual GetCommand.
        /// </summary>
        public override byte[] GetCommandBytes()
        {
            string com = GetCommand();
            byte[] res = new byte[com.Length];
            for (int i = 0; i < com.Length; i++)
                res[i] = Convert.ToByte(com[i]);
            return res;
        }

        /// <summary>
        /// An empty reply returns Ok and leaves mAnswer and mParsed as they were. Otherwise bytes
        /// are copied as characters up to the first 0x0D, so a CR LF ending is dropped. A reply
        /// whose first byte is 0x0D yields nothing and returns ResponseParsingError. Example:
        /// ":SENS:PRES 12.5" followed by 0x0D 0x0A gives mAnswer ":SENS:PRES 12.5", mParsed true
        /// and Ok.
        /// </summary>
        public override Driver.CommandStatus SetAnswer(byte[] answerBytes)
        {
            CommandStatus status = CommandStatus.ResponseParsingError;
            if (answerBytes.Length == 0)
            {
                status = CommandStatus.Ok;
                return status;
            }
            StringBuilder answerBuilder = new StringBuilder();
            for (int i = 0; i < answerBytes.Length; i++)
            {
                if (answerBytes[i] == 0x0d)
                    break;
                answerBuilder.Append(Convert.ToChar(answerBytes[i]));
            }

            if (answerBuilder.Length > 0)
            {
                mAnswer = answerBuilder.ToString();
                status = CommandStatus.Ok;
                mParsed = true;
            }
            return status;
        }

        /// <summary>
        /// The reply must echo the header; the rest is returned with any separating space, so
        /// ":SENS:PRES 12.5" gives " 12.5". The default Double.TryParse and Int32.TryParse used by
        /// subclasses accept that leading white space. A reply without the header returns empty and
        /// leaves mParsed as SetAnswer set it, and the subclass parsers then clear it.
        /// </summary>
        protected override string ParseAnswer()
        {
            if (mAnswer.StartsWith(mShortCode))
            {
                mParsed = true;
                return mAnswer.Substring(mShortCode.Length);
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Identity query only; it has no set form, so GetCommand is the inherited ":" fallback.
    /// </summary>
    public class IDN : Driver.PaceCommand
    {
        public IDN()
            : base()
        {
            mShortCode = "*IDN";
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //*IDN?
        }

        /// <summary>
        /// The pattern wants four comma-separated fields, the last being type and version split by
        /// white space. Model, serial and type allow only word characters, and the version also
        /// allows dots, so other characters can make the match fail and clear mParsed. The match is
        /// not anchored, and a space after the header is captured into Manufacturer. Example: "
        /// Maker X,M1,S123,T2 1.05" gives " Maker X", "M1", "S123", "T2", "1.05".
        /// </summary>
        public bool ParseAnswer(out string Manufacturer, out string Model, out string Serial, out string DeviceType, out string Ver)
        {
            bool res = false;
            Manufacturer = string.Empty;
            Model = string.Empty;
            Serial = string.Empty;
            DeviceType = string.Empty;
            Ver = string.Empty;
            string answer = base.ParseAnswer();
            if (Parsed == true)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<manufacturer>[\w\s]+)\,(?<model>[\w]+)\,(?<serial>[\w]+)\,(?<type>[\w]+)\s+(?<ver>[\w.]+)");
                    System.Text.RegularExpressions.Match match = regex.Match(answer);
                    if (match.Success)
                    {
                        Manufacturer = match.Groups["manufacturer"].Value;
                        Model = match.Groups["model"].Value;
                        Serial = match.Groups["serial"].Value;
                        DeviceType = match.Groups["type"].Value;
                        Ver = match.Groups["ver"].Value;
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class REM : Driver.PaceCommand
    {
        public REM()
            : base()
        {
            mShortCode = ":LLO";
        }

        /// <summary>
        /// Ignores mCommand, so the text is always the bare header plus a newline.
        /// </summary>
        public override string GetCommand()
        {
            return mShortCode + '\n'; //:LLO
        }
    }

    public class LOC : Driver.PaceCommand
    {
        public LOC()
            : base()
        {
            mShortCode = ":LOC";
        }

        public override string GetCommand()
        {
            return mShortCode + '\n'; //:LOC
        }
    }

    /// <summary>
    /// Sets or reads the pressure set-point; the value is sent with a decimal point whatever the
    /// culture.
    /// </summary>
    public class SOUR : Driver.PaceCommand
    {
        /// <summary>
        /// There is no parameterless constructor, so every instance carries a set-point, even one
        /// used only for the query. Example: SOUR(12.5) sends ":SOUR:PRES:LEV:IMM:AMPL 12.5" plus a
        /// newline.
        /// </summary>
        public SOUR(double Pressure)
            : base()
        {
            mCommand = Convert.ToString(Pressure, System.Globalization.CultureInfo.InvariantCulture);
            mShortCode = ":SOUR:PRES:LEV:IMM:AMPL";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:LEV:IMM:AMPL {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:LEV:IMM:AMPL?
        }

        /// <summary>
        /// Value starts at -1.0, but a failed Double.TryParse sets it to 0. Callers should go by
        /// the return value, not the number. The text passes through PaceData.ReplaceSeparator
        /// before parsing.
        /// </summary>
        public bool ParseAnswer(out double Value)
        {
            bool res = false;
            Value = -1.0;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (Double.TryParse(PaceData.ReplaceSeparator(answer), out Value))
                        res = true;
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    /// <summary>
    /// Reuses VentCommand for on/off: Start sends 1 and any other value sends 0. The parameterless
    /// form sends 1.
    /// </summary>
    public class ZERO : Driver.PaceCommand
    {
        public ZERO()
            : base()
        {
            mCommand = "1";
            mShortCode = ":CAL:PRES:ZERO:AUTO";
        }

        public ZERO(VentCommand Command)
            : this()
        {
            mCommand = Command == VentCommand.Start ? "1" : "0";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:CAL:PRES:ZERO:AUTO {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:CAL:PRES:ZERO:AUTO?
        }

        /// <summary>
        /// Any integer other than 1 leaves Progress at Abort yet still returns true; only a
        /// non-integer or empty reply returns false. Example: " 0" gives Abort and true; " 1" gives
        /// Start and true.
        /// </summary>
        public bool ParseAnswer(out VentCommand Progress)
        {
            bool res = false;
            Progress = VentCommand.Abort;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    int val;
                    if (Int32.TryParse(answer, out val))
                    {
                        if (val == 1)
                            Progress = VentCommand.Start;
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    /// <summary>
    /// The parameterless form sends 0; OUTP(true) gives ":OUTP:STAT 1" plus a newline.
    /// </summary>
    public class OUTP : Driver.PaceCommand
    {
        public OUTP()
            : base()
        {
            mCommand = "0";
            mShortCode = ":OUTP:STAT";
        }

        public OUTP(bool TurnOn)
            : this()
        {
            mCommand = TurnOn ? "1" : "0";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:OUTP:STAT {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:OUTP:STAT?
        }

        /// <summary>
        /// Only 1 reads as on; any other integer reads as off with a true result.
        /// </summary>
        public bool ParseAnswer(out bool IsTurnedOn)
        {
            bool res = false;
            IsTurnedOn = false;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    int val;
                    if (Int32.TryParse(answer, out val))
                    {
                        if (val == 1)
                            IsTurnedOn = true;
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class TIME : Driver.PaceCommand
    {
        public TIME()
            : base()
        {
            mShortCode = ":SYST:TIME";
        }

        /// <summary>
        /// Example: TIME(9, 5, 0) sends ":SYST:TIME 9,5,0" with no zero padding or range check. The
        /// parameterless form leaves mCommand empty, so its command text ends in a space with no
        /// value.
        /// </summary>
        public TIME(int Hours, int Minutes, int Seconds)
            : this()
        {
            mCommand = Hours + "," + Minutes + "," + Seconds;
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SYST:TIME {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SYST:TIME?
        }

        /// <summary>
        /// Accepts commas or white space between the three numbers and rejoins them with colons,
        /// keeping the digits as sent. Example: " 14,3,7" becomes "14:3:7". The result is text, not
        /// a time value.
        /// </summary>
        public bool ParseAnswer(out string Time)
        {
            bool res = false;
            Time = string.Empty;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<hours>[\d]+)([,\s]+)(?<mins>[\d]+)([,\s]+)(?<secs>[\d]+)");
                    System.Text.RegularExpressions.Match match = regex.Match(answer);
                    if (match.Success)
                    {
                        Time = match.Groups["hours"].Value + ":" + match.Groups["mins"].Value + ":" + match.Groups["secs"].Value;
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class PRES : Driver.PaceCommand
    {
        public PRES()
            : base()
        {
            mShortCode = ":SENS:PRES";
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SENS:PRES?
        }

        /// <summary>
        /// Query only; Value starts at 0.0 here, unlike SOUR, BAR and RATE, which start at -1.0. A
        /// failed parse also leaves 0.
        /// </summary>
        public bool ParseAnswer(out double Value)
        {
            bool res = false;
            Value = 0.0;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (Double.TryParse(PaceData.ReplaceSeparator(answer), out Value))
                    {
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class UNIT : Driver.PaceCommand
    {
        public UNIT()
            : base()
        {
            mShortCode = ":UNIT:PRES";
        }

        /// <summary>
        /// The unit text sent is whatever PaceData.HartUnitsToPaceUnits returns for Units.
        /// </summary>
        public UNIT(ServiceApplication.Types.HartUnits Units)
            : this()
        {
            mCommand = PaceData.HartUnitsToPaceUnits(Units);
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:UNIT:PRES {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:UNIT:PRES?
        }

        /// <summary>
        /// Units and Coeff are handed on as out arguments. A false return from ParseUnits therefore
        /// leaves whatever it assigned, not the Unknown and 0.0 set first. Clearing mParsed in the
        /// last branch changes nothing, since it is already false there.
        /// </summary>
        public bool ParseAnswer(out ServiceApplication.Types.HartUnits Units, out double Coeff)
        {
            bool res = false;
            Units = ServiceApplication.Types.HartUnits.Unknown;
            Coeff = 0.0;
            string answer = base.ParseAnswer();
            if (Parsed == true)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (PaceData.ParseUnits(answer, out Units, out Coeff))
                    {
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            else
            {
                mParsed = false;
            }
            return res;
        }
    }

    public class RANG : Driver.PaceCommand
    {
        public RANG()
            : base()
        {
            mShortCode = ":SOUR:PRES:RANG";
        }

        /// <summary>
        /// Value, unit text and mode text are joined with no separator. Example: a value of 2 gives
        /// "2" followed directly by the unit text and then the mode text.
        /// </summary>
        public RANG(double Value, ServiceApplication.Types.HartUnits Units, PressureMode Mode)
            : this()
        {
            mCommand = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) + PaceData.HartUnitsToPaceUnits(Units) + PaceData.PressureModeToString(Mode);
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:RANG {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:RANG?
        }

        /// <summary>
        /// Value, Units and Mode all come from PaceData.ParseValue as out arguments. A false return
        /// leaves what it assigned there, not the defaults set first.
        /// </summary>
        public bool ParseAnswer(out double Value, out ServiceApplication.Types.HartUnits Units, out PressureMode Mode)
        {
            bool res = false;
            Value = 0.0;
            Units = ServiceApplication.Types.HartUnits.Unknown;
            Mode = PressureMode.GageAuto;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (PaceData.ParseValue(answer, out Value, out Units, out Mode))
                        res = true;
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class VENT : Driver.PaceCommand
    {
        public VENT()
            : base()
        {
            mCommand = "1";
            mShortCode = ":SOUR:PRES:LEV:IMM:AMPL:VENT";
        }

        /// <summary>
        /// Start sends 1 and any other value sends 0; the parameterless form sends 1.
        /// </summary>
        public VENT(VentCommand Command)
            : this()
        {
            mCommand = Command == VentCommand.Start ? "1" : "0";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:LEV:IMM:AMPL:VENT {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:LEV:IMM:AMPL:VENT?
        }

        /// <summary>
        /// 1 maps to InProgress and 2 to Completed. 0 and any other integer read as OK, still with
        /// a true result.
        /// </summary>
        public bool ParseAnswer(out VentState Progress)
        {
            bool res = false;
            Progress = VentState.OK;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    int val;
                    if (Int32.TryParse(answer, out val))
                    {
                        if (val == 1)
                            Progress = VentState.InProgress;
                        else if (val == 2)
                            Progress = VentState.Completed;

                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class DATE : Driver.PaceCommand
    {
        public DATE()
            : base()
        {
            mShortCode = ":SYST:DATE";
        }

        /// <summary>
        /// Sends the three integers comma-separated in year, month, day order, unpadded and
        /// unchecked.
        /// </summary>
        public DATE(int Year, int Month, int Day)
            : this()
        {
            mCommand = Year + "," + Month + "," + Day;
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SYST:DATE {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SYST:DATE?
        }

        /// <summary>
        /// This parser has no empty-answer check, but an empty string fails the regex and clears
        /// mParsed all the same. The reply is read as year, month, day and returned as
        /// day.month.year in the out parameter named Time.
        /// </summary>
        public bool ParseAnswer(out string Time)
        {
            bool res = false;
            Time = string.Empty;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<year>[\d]+)([,\s]+)(?<month>[\d]+)([,\s]+)(?<day>[\d]+)");
                System.Text.RegularExpressions.Match match = regex.Match(answer);
                if (match.Success)
                {
                    Time = match.Groups["day"].Value + "." + match.Groups["month"].Value + "." + match.Groups["year"].Value;
                    res = true;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class BAR : Driver.PaceCommand
    {
        public BAR()
            : base()
        {
            mShortCode = ":SENS:BAR";
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SENS:BAR?
        }

        /// <summary>
        /// Parses like PRES, but Value starts at -1.0; a failed TryParse still sets it to 0.
        /// </summary>
        public bool ParseAnswer(out double Value)
        {
            bool res = false;
            Value = -1.0;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (Double.TryParse(PaceData.ReplaceSeparator(answer), out Value))
                        res = true;
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class OVER : Driver.PaceCommand
    {
        public OVER()
            : base()
        {
            mCommand = "1";
            mShortCode = ":SOUR:PRES:SLEW:OVER:STAT";
        }

        /// <summary>
        /// Allowed sends 1 and NotAllowed sends 0; the parameterless form sends 1.
        /// </summary>
        public OVER(OvershootMode Mode)
            : this()
        {
            mCommand = Mode == Driver.OvershootMode.Allowed ? "1" : "0";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:SLEW:OVER:STAT {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:SLEW:OVER:STAT?
        }

        /// <summary>
        /// 1 reads as Allowed and any other integer as NotAllowed, both with a true result.
        /// </summary>
        public bool ParseAnswer(out OvershootMode Mode)
        {
            bool res = false;
            Mode = Driver.OvershootMode.NotAllowed;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    int val;
                    if (Int32.TryParse(answer, out val))
                    {
                        if (val == 1)
                            Mode = Driver.OvershootMode.Allowed;
                        else
                            Mode = Driver.OvershootMode.NotAllowed;
                        res = true;
                    }
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class SLEWMODE : Driver.PaceCommand
    {
        public SLEWMODE()
            : base()
        {
            mCommand = "LIN";
            mShortCode = ":SOUR:PRES:SLEW:MODE";
        }

        /// <summary>
        /// Maximum sends MAX and anything else LIN; the parameterless form sends LIN.
        /// </summary>
        public SLEWMODE(SlewMode Mode)
            : this()
        {
            mCommand = Mode == SlewMode.Maximum ? "MAX" : "LIN";
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:SLEW:MODE {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:SLEW:MODE?
        }

        /// <summary>
        /// Any non-empty reply succeeds. Text containing "max" in any letter case means Maximum and
        /// everything else means Linear, so an unexpected reply reads as Linear rather than
        /// failing.
        /// </summary>
        public bool ParseAnswer(out SlewMode Mode)
        {
            bool res = false;
            Mode = Driver.SlewMode.Linear;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (answer.ToLower().Contains("max"))
                        Mode = Driver.SlewMode.Maximum;
                    else
                        Mode = Driver.SlewMode.Linear;
                    res = true;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }

    public class RATE : Driver.PaceCommand
    {
        public RATE()
            : base()
        {
            mShortCode = ":SOUR:PRES:SLEW";
        }

        /// <summary>
        /// Example: RATE(0.5) sends ":SOUR:PRES:SLEW 0.5" plus a newline, formatted with the
        /// invariant culture. The parameterless form sends the header with an empty value.
        /// </summary>
        public RATE(double Pressure)
            : this()
        {
            mCommand = Convert.ToString(Pressure, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string GetCommand()
        {
            return mShortCode + " " + mCommand + '\n'; //:SOUR:PRES:SLEW {0}
        }

        public override string GetQuery()
        {
            return mShortCode + "?" + '\n'; //:SOUR:PRES:SLEW?
        }

        /// <summary>
        /// Parses like SOUR: a failed TryParse sets Value to 0, not the -1.0 default, so only the
        /// return value tells success.
        /// </summary>
        public bool ParseAnswer(out double Value)
        {
            bool res = false;
            Value = -1.0;
            string answer = base.ParseAnswer();
            if (Parsed)
            {
                if (!string.IsNullOrEmpty(answer))
                {
                    if (Double.TryParse(PaceData.ReplaceSeparator(answer), out Value))
                        res = true;
                    else
                        mParsed = false;
                }
                else
                    mParsed = false;
            }
            return res;
        }
    }
}
