/*
 * Defines the request and reply messages for the housekeeping commands coded by CommandsService.
 * These cover the real-time clock, as a calendar value or as a raw tick count, sound on or off,
 * display brightness and contrast, interface language, 256-byte EEPROM pages, ADC zero/scale
 * constants and RTC calibration registers. Requests set a CommandCode and append their arguments
 * to Data in a fixed byte order, and CreateAnswer pairs each one with the answer class that
 * decodes its reply. Answers run the base constructor on the receive buffer, then accept only the
 * exact payload length the command returns, clearing Parsed otherwise and keeping their fallback
 * values. Setter replies are bare acknowledgements and must be empty.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    #region  Request GetDateTime 

    public class Driver520ServiceRequestGetDateTime : Driver520Request
    {
        public Driver520ServiceRequestGetDateTime()
        {
            Code = new CommandCode(CommandsService.GetDateTime);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetDateTime(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetDateTime : Driver520Answer
    {
        internal Driver520ServiceAnswerGetDateTime(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Defaults to this computer's current local time, so a rejected reply still yields a
            // valid DateTime; only Parsed tells it apart from the device clock.
            Value = DateTime.Now;

            if (Parsed)
            {
                // Seven bytes in the order second, minute, hour, day, month, then a two-byte year;
                // this is the layout Driver520ServiceRequestSetDateTime writes.
                if (Data.Length == 7)
                {
                    int sec = Data[0];
                    int min = Data[1];
                    int hour = Data[2];
                    int day = Data[3];
                    int month = Data[4];
                    // The year is assembled low byte first whatever the host byte order; e.g.
                    // Data[5]=0xD0 and Data[6]=0x07 give 0xD0 | 0x0700 = 2000.
                    int year = Data[5] | (Data[6] << 8);

                    // The DateTime constructor throws ArgumentOutOfRangeException on impossible
                    // fields, such as month 0 or day 31 in a 30-day month. A garbled reply with
                    // the right length is therefore caught here and clears Parsed.
                    try
                    {
                        Value = new DateTime(year, month, day, hour, min, sec);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        Parsed = false;
                    }
                    // Returns whether or not the DateTime constructor succeeded; Parsed already
                    // records the outcome.
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public DateTime Value { get; private set; }
    }
    #endregion

    #region  Request SetDateTime 

    public class Driver520ServiceRequestSetDateTime : Driver520Request
    {
        /// <summary>
        /// Only the date and time fields of value are encoded; its Kind and sub-second parts are
        /// dropped, so the device receives whole seconds.
        /// </summary>
        public Driver520ServiceRequestSetDateTime(DateTime value)
        {
            Code = new CommandCode(CommandsService.SetDateTime);

            // These Convert.ToByte calls stay in range because DateTime keeps seconds and minutes
            // in 0-59, hours in 0-23, days in 1-31 and months in 1-12.
            var sec = Convert.ToByte(value.Second);
            var min = Convert.ToByte(value.Minute);
            var hour = Convert.ToByte(value.Hour);
            var day = Convert.ToByte(value.Day);
            var month = Convert.ToByte(value.Month);
            // A DateTime year (1-9999) fits a UInt16. It goes through BitConverter, so its two
            // bytes follow host byte order, low byte first on a little-endian machine.
            var year = Convert.ToUInt16(value.Year);

            Data.Add(sec);
            Data.Add(min);
            Data.Add(hour);
            Data.Add(day);
            Data.Add(month);
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(year)));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetDateTime(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetDateTime : Driver520Answer
    {
        internal Driver520ServiceAnswerSetDateTime(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Setter replies must be empty; a payload of any length marks the frame as not the
            // expected acknowledgement.
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetClockTicks 

    /// <summary>
    /// Reads the device clock as a raw 32-bit tick count rather than a calendar value, using the
    /// GetDateTimeTicks code.
    /// </summary>
    public class Driver520ServiceRequestGetClockTicks : Driver520Request
    {
        public Driver520ServiceRequestGetClockTicks()
        {
            Code = new CommandCode(CommandsService.GetDateTimeTicks);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetClockTicks(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetClockTicks : Driver520Answer
    {
        internal Driver520ServiceAnswerGetClockTicks(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                // Four bytes are decoded as a UInt32; if the reply is rejected, Value keeps the
                // type default 0.
                if (Data.Length == 4)
                {
                    Value = BitConverter.ToUInt32(Data, 0);
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public UInt32 Value { get; private set; }
    }
    #endregion

    #region  Request SetClockTicks 

    public class Driver520ServiceRequestSetClockTicks : Driver520Request
    {
        public Driver520ServiceRequestSetClockTicks(UInt32 value)
        {
            Code = new CommandCode(CommandsService.SetDateTimeTicks);

            // The tick count goes out as four bytes in host byte order, the same layout the
            // GetClockTicks reply uses.
            Data.AddRange(BitConverter.GetBytes(value));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetClockTicks(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetClockTicks : Driver520Answer
    {
        internal Driver520ServiceAnswerSetClockTicks(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetSound 

    public class Driver520ServiceRequestGetSound : Driver520Request
    {
        public Driver520ServiceRequestGetSound()
        {
            Code = new CommandCode(CommandsService.GetSound);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetSound(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetSound : Driver520Answer
    {
        internal Driver520ServiceAnswerGetSound(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Sound reads as off when the reply is rejected.
            Value = false;

            if (Parsed)
            {
                if (Data.Length == 1)
                {
                    // Any nonzero byte means enabled, not only 1, so a reply byte of 0x02 still
                    // reads as true.
                    Value = (Data[0] != 0x00);
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public Boolean Value { get; private set; }
    }
    #endregion

    #region  Request SetSound 

    public class Driver520ServiceRequestSetSound : Driver520Request
    {
        public Driver520ServiceRequestSetSound(Boolean enabled)
        {
            Code = new CommandCode(CommandsService.SetSound);

            // Encoded as 1 or 0, which the GetSound answer decodes back to the same boolean.
            Data.Add(Convert.ToByte(enabled ? 1 : 0));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetSound(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetSound : Driver520Answer
    {
        internal Driver520ServiceAnswerSetSound(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetBright 

    public class Driver520ServiceRequestGetBright : Driver520Request
    {
        public Driver520ServiceRequestGetBright()
        {
            Code = new CommandCode(CommandsService.GetBright);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetBright(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetBright : Driver520Answer
    {
        internal Driver520ServiceAnswerGetBright(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Brightness is a single unsigned byte, so Value ranges 0-255; 0 is also the fallback
            // for a rejected reply.
            Value = 0;

            if (Parsed)
            {
                if (Data.Length == 1)
                {
                    Value = Data[0];
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public int Value { get; private set; }
    }
    #endregion

    #region  Request SetBright 

    public class Driver520ServiceRequestSetBright : Driver520Request
    {
        public Driver520ServiceRequestSetBright(int value)
        {
            Code = new CommandCode(CommandsService.SetBright);

            // Convert.ToByte throws OverflowException for values below 0 or above 255, so an
            // out-of-range brightness stops the request from being constructed.
            Data.Add(Convert.ToByte(value));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetBright(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetBright : Driver520Answer
    {
        internal Driver520ServiceAnswerSetBright(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetContrast 

    public class Driver520ServiceRequestGetContrast : Driver520Request
    {
        public Driver520ServiceRequestGetContrast()
        {
            Code = new CommandCode(CommandsService.GetContrast);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetContrast(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetContrast : Driver520Answer
    {
        internal Driver520ServiceAnswerGetContrast(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Uses the same one-byte layout and 0 fallback as GetBright.
            Value = 0;

            if (Parsed)
            {
                if (Data.Length == 1)
                {
                    Value = Data[0];
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public int Value { get; private set; }
    }
    #endregion

    #region  Request SetContrast 

    public class Driver520ServiceRequestSetContrast : Driver520Request
    {
        public Driver520ServiceRequestSetContrast(int value)
        {
            Code = new CommandCode(CommandsService.SetContrast);

            // Has the same 0-255 limit as SetBright; OverflowException is thrown outside it.
            Data.Add(Convert.ToByte(value));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetContrast(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetContrast : Driver520Answer
    {
        internal Driver520ServiceAnswerSetContrast(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetLanguage 

    public class Driver520ServiceRequestGetLanguage : Driver520Request
    {
        public Driver520ServiceRequestGetLanguage()
        {
            Code = new CommandCode(CommandsService.GetLanguage);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetLanguage(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetLanguage : Driver520Answer
    {
        internal Driver520ServiceAnswerGetLanguage(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Russian is the fallback both for a rejected reply and for any unrecognised language
            // code.
            Value = Languages.Russian;

            if (Parsed)
            {
                if (Data.Length == 1)
                {
                    var data = Data[0];

                    // Byte 0 maps to Russian and 1 to English. A reply byte of 5, for example,
                    // falls to the default branch and also reads as Russian, while Parsed stays
                    // true.
                    switch (data)
                    {
                        case 0: Value = Languages.Russian; 
                                break;

                        case 1: Value = Languages.English; 
                                break;

                        default: Value = Languages.Russian;
                                 break;
                    }

                    return;
                }
                else
                    Parsed = false;
            }
        }

        public Languages Value { get; private set; }
    }
    #endregion

    #region  Request SetLanguage 

    public class Driver520ServiceRequestSetLanguage : Driver520Request
    {
        public Driver520ServiceRequestSetLanguage(Languages value)
        {
            Code = new CommandCode(CommandsService.SetLanguage);

            // Sends the enum's underlying numeric value as one byte; Convert.ToByte throws
            // OverflowException if that value is negative or above 255.
            Data.Add(Convert.ToByte(value));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetLanguage(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetLanguage : Driver520Answer
    {
        internal Driver520ServiceAnswerSetLanguage(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetEepromPage 

    public class Driver520ServiceRequestGetEepromPage : Driver520Request
    {
        public Driver520ServiceRequestGetEepromPage(int page)
        {
            Code = new CommandCode(CommandsService.GetEepromPage);

            // The page number is sent as a two-byte UInt16 in host byte order; Convert.ToUInt16
            // throws OverflowException for a page outside 0-65535.
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetEepromPage(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetEepromPage : Driver520Answer
    {
        internal Driver520ServiceAnswerGetEepromPage(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Preallocated as 256 zero bytes so Bytes is never null, even when the reply is
            // rejected.
            Bytes = new byte[256];

            if (Parsed)
            {
                // A page is exactly 256 bytes; any other length clears Parsed.
                if (Data.Length == 256)
                {
                    // Clone gives the answer its own array, so later changes to Bytes do not touch
                    // Data, and changes to Data do not touch Bytes.
                    Bytes = (byte[])Data.Clone();
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public Byte[]  Bytes { get; private set; }
    }
    #endregion

    #region  Request SetEepromPage 

    public class Driver520ServiceRequestSetEepromPage : Driver520Request
    {
        public Driver520ServiceRequestSetEepromPage(int page, Byte[] bytes)
        {
            Code = new CommandCode(CommandsService.SetEepromPage);

            // The payload starts with the two-byte page number, encoded as for the read request.
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
            // Every byte of bytes is appended as given, and its length is not checked here; the
            // matching read command returns 256-byte pages.
            Data.AddRange(bytes);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetEepromPage(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetEepromPage : Driver520Answer
    {
        internal Driver520ServiceAnswerSetEepromPage(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetAdcScale 

    public class Driver520ServiceRequestGetAdcScale : Driver520Request
    {
        public Driver520ServiceRequestGetAdcScale()
        {
            Code = new CommandCode(CommandsService.GetAdcScale);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetAdcScale(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetAdcScale : Driver520Answer
    {
        internal Driver520ServiceAnswerGetAdcScale(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Starts from an all-zero AdcScaleData so AdcData is never null; a rejected reply
            // leaves every constant at 0.
            AdcData = new AdcScaleData();

            if (Parsed)
            {
                // Forty bytes hold ten signed 32-bit integers: a zero and a scale for each of five
                // channels, read at offsets 0, 4, ... 36 in host byte order.
                if (Data.Length == 40)
                {
                    // These constants are signed; e.g. bytes 0-3 of FF FF FF FF decode to a
                    // PressurePrimaryZero of -1.
                    AdcData.PressurePrimaryZero = BitConverter.ToInt32(Data, 0);
                    AdcData.PressurePrimaryScale = BitConverter.ToInt32(Data, 4);

                    AdcData.PressureSecondaryZero = BitConverter.ToInt32(Data, 8);
                    AdcData.PressureSecondaryScale = BitConverter.ToInt32(Data, 12);

                    AdcData.Current20Zero = BitConverter.ToInt32(Data, 16);
                    AdcData.Current20Scale = BitConverter.ToInt32(Data, 20);

                    AdcData.Voltage5Zero = BitConverter.ToInt32(Data, 24);
                    AdcData.Voltage5Scale = BitConverter.ToInt32(Data, 28);

                    AdcData.Voltage50Zero = BitConverter.ToInt32(Data, 32);
                    AdcData.Voltage50Scale = BitConverter.ToInt32(Data, 36);

                    return;
                }
                else
                    Parsed = false;
            }
        }

        public AdcScaleData AdcData { get; private set; }

        /// <summary>
        /// A plain mutable holder for the five zero/scale pairs; its constructor sets every field
        /// to 0.
        /// </summary>
        public class AdcScaleData
        {
            public AdcScaleData()
            {
                PressurePrimaryZero = 0;
                PressurePrimaryScale = 0;

                PressureSecondaryZero = 0;
                PressureSecondaryScale = 0;

                Current20Zero = 0;
                Current20Scale = 0;

                Voltage5Zero = 0;
                Voltage5Scale = 0;

                Voltage50Zero = 0;
                Voltage50Scale = 0;
            }

            public Int32 PressurePrimaryZero { get; set; }
            public Int32 PressurePrimaryScale { get; set; }

            public Int32 PressureSecondaryZero { get; set; }
            public Int32 PressureSecondaryScale { get; set; }

            public Int32 Current20Zero { get; set; }
            public Int32 Current20Scale { get; set; }

            public Int32 Voltage5Zero { get; set; }
            public Int32 Voltage5Scale { get; set; }

            public Int32 Voltage50Zero { get; set; }
            public Int32 Voltage50Scale { get; set; }
        }
    }
    #endregion

    #region  Request GetRtcCalibration 

    public class Driver520ServiceRequestGetRtcCalibration : Driver520Request
    {
        public Driver520ServiceRequestGetRtcCalibration()
        {
            Code = new CommandCode(CommandsService.GetRtcCalibration);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerGetRtcCalibration(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerGetRtcCalibration : Driver520Answer
    {
        internal Driver520ServiceAnswerGetRtcCalibration(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // All registers start at 0, so a rejected reply reads as all zeros.
            Prescaler = 0;
            Calibration = 0;
            Last = 0;
            Current = 0;
            ControlTicks = 0;

            if (Parsed)
            {
                // The 16-byte layout is Prescaler at 0-1 and Calibration at 2, with byte 3 unread,
                // then Last, Current and ControlTicks as UInt32 at offsets 4, 8 and 12.
                if (Data.Length == 16)
                {
                    Prescaler = BitConverter.ToUInt16(Data, 0);
                    // Calibration is the single byte at offset 2, not a multi-byte value.
                    Calibration = Data[2];
                    Last = BitConverter.ToUInt32(Data, 4);
                    Current = BitConverter.ToUInt32(Data, 8);
                    ControlTicks = BitConverter.ToUInt32(Data, 12);

                    return;
                }
                else
                    Parsed = false;
            }
        }

        public UInt16 Prescaler { get; private set; }
        public Byte Calibration { get; private set; }
        public UInt32 Last { get; private set; }

        public UInt32 Current { get; private set; }

        public UInt32 ControlTicks { get; private set; }
    }
    #endregion

    #region  Request SetRtcCalibration 

    public class Driver520ServiceRequestSetRtcCalibration : Driver520Request
    {
        public Driver520ServiceRequestSetRtcCalibration(UInt16 prescaler, Byte calibration)
        {
            Code = new CommandCode(CommandsService.SetRtcCalibration);

            Data.AddRange(BitConverter.GetBytes(prescaler));
            // Calibration is widened to UInt16 before encoding, so the payload is four bytes,
            // prescaler at 0-1 and calibration at 2-3. For example, prescaler 255 and calibration
            // 7 give FF 00 07 00 on a little-endian host.
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(calibration)));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ServiceAnswerSetRtcCalibration(driver, request, array, length);
        }
    }

    public class Driver520ServiceAnswerSetRtcCalibration : Driver520Answer
    {
        internal Driver520ServiceAnswerSetRtcCalibration(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                // This reply is an acknowledgement only; any payload byte clears Parsed.
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion
}
