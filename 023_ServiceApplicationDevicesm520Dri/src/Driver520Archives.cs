/*
 * Defines request and answer pairs for the archive commands: the page map, short info, whole
 * pages, erasing, and the monitoring log. Each request sets its command code and appends its
 * little payload to Data. Its CreateAnswer builds the matching answer type from the received
 * buffer. Each answer constructor lets the base class parse the buffer, then checks that Data has
 * the exact size the command expects and clears Parsed otherwise. It fills its properties only
 * when the size matches, so callers should check Parsed before trusting the values.
 */
using System;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Sends no payload; only the command code identifies the request.
    /// </summary>
    public class Driver520ArchivesRequestGetMap : Driver520Request
    {
        public Driver520ArchivesRequestGetMap()
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetMap);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetMap(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetMap : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetMap(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Starts from an empty map, so Map is never null even when parsing fails.
            Map = new PagesMap();
            if (Parsed)
            {
                // At least one bitmap byte must follow the two 16-bit header fields (First, then
                // Count).
                if (Data.Length > 4)
                {
                    int First = Convert.ToInt32(BitConverter.ToUInt16(Data, 0));
                    int Count = Convert.ToInt32(BitConverter.ToUInt16(Data, 2));
                    // The bitmap holds (Data.Length - 4) * 8 page bits, and First + Count must fit
                    // within it. With 12 data bytes there are 64 bits, so First 10 with Count 60
                    // (70) is rejected and Map stays empty.
                    if (First + Count > (Data.Length - 4) * 8)
                    {
                        Parsed = false;
                        return;
                    }
                    // The bitmap is passed as the bytes of Data after the first four.
                    Map = new PagesMap(First, Count, Data, 4, Data.Length - 4);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public PagesMap Map { get; private set; }
    }

    public class Driver520ArchivesRequestGetShortInfo : Driver520Request
    {
        /// <summary>
        /// The page travels as two bytes; Convert.ToUInt16 throws OverflowException for a page
        /// outside 0 to 65535.
        /// </summary>
        public Driver520ArchivesRequestGetShortInfo(Int32 page)
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetShortInfo);
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetShortInfo(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetShortInfo : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetShortInfo(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Defaults of a 0 to 100 range with no type or units remain when the answer is
            // rejected.
            Type = ArchiveDeviceType.None;
            Urv = 100.0f;
            Lrv = 0.0f;
            Units = 0;

            if (Parsed)
            {
                // Exactly 10 bytes: type byte at 0, URV float at 1, LRV float at 5, units byte at
                // 9.
                if (Data.Length == 10)
                {
                    Type = (ArchiveDeviceType)Data[0];
                    Urv = BitConverter.ToSingle(Data, 1);
                    Lrv = BitConverter.ToSingle(Data, 5);
                    Units = Data[9];
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public ArchiveDeviceType Type { get; private set; }
        public float Urv { get; private set; }
        public float Lrv { get; private set; }
        public int Units { get; private set; }
    }

    public class Driver520ArchivesRequestGetPage : Driver520Request
    {
        public Driver520ArchivesRequestGetPage(Int32 page)
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetPage);
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetPage(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetPage : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetPage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            DeviceInfo = new ArchiveDeviceInfo();
            CheckConditions = new ArchiveCheckConditions();
            CheckData = new ArchiveCheckData();
            if (Parsed)
            {
                // A page is exactly 1024 bytes split in order: bytes 0 to 511 device info, 512 to
                // 767 check conditions, 768 to 1023 check data.
                if (Data.Length == 1024)
                {
                    for (Int32 i = 0; i < 512; i++)
                    {
                        DeviceInfo.Bytes[i] = Data[i];
                    }
                    for (Int32 i = 0; i < 256; i++)
                    {
                        CheckConditions.Bytes[i] = Data[i + 512];
                    }
                    for (Int32 i = 0; i < 256; i++)
                    {
                        CheckData.Bytes[i] = Data[i + 512 + 256];
                    }
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public ArchiveDeviceInfo DeviceInfo { get; private set; }
        public ArchiveCheckConditions CheckConditions { get; private set; }
        public ArchiveCheckData CheckData { get; private set; }
    }

    public class Driver520ArchivesRequestSetPage : Driver520Request
    {
        /// <summary>
        /// Payload is the two-byte page number followed by the raw bytes of info, conditions and
        /// data, in the same order that GetPage splits them.
        /// </summary>
        public Driver520ArchivesRequestSetPage(Int32 page, ArchiveDeviceInfo info, ArchiveCheckConditions conditions, ArchiveCheckData data)
            : base()
        {
            Code = new CommandCode(CommandsArchives.SetPage);
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
            Data.AddRange(info.Bytes);
            Data.AddRange(conditions.Bytes);
            Data.AddRange(data.Bytes);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerSetPage(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerSetPage : Driver520Answer
    {
        internal Driver520ArchivesAnswerSetPage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // This command expects an empty acknowledgement; any returned payload marks the answer
            // as not parsed.
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    public class Driver520ArchivesRequestErasePage : Driver520Request
    {
        public Driver520ArchivesRequestErasePage(Int32 page)
            : base()
        {
            Code = new CommandCode(CommandsArchives.ClearPage);
            Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerErasePage(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerErasePage : Driver520Answer
    {
        internal Driver520ArchivesAnswerErasePage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Same empty-acknowledgement rule as SetPage.
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    public class Driver520ArchivesRequestEraseAll : Driver520Request
    {
        public Driver520ArchivesRequestEraseAll()
            : base()
        {
            // Clears all pages with a single command that carries no page number.
            Code = new CommandCode(CommandsArchives.ClearAll);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerEraseAll(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerEraseAll : Driver520Answer
    {
        internal Driver520ArchivesAnswerEraseAll(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Any payload in the acknowledgement marks the answer as not parsed.
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    public class Driver520ArchivesRequestGetMonitoringSequence : Driver520Request
    {
        public Driver520ArchivesRequestGetMonitoringSequence()
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetMonitoringSequence);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetMonitoringSequence(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetMonitoringSequence : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetMonitoringSequence(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            End = 0;
            Max = 0;
            if (Parsed)
            {
                // Exactly 8 bytes: End as a UInt32 at offset 0, then Max at offset 4; both stay 0
                // otherwise.
                if (Data.Length == 8)
                {
                    End = BitConverter.ToUInt32(Data, 0);
                    Max = BitConverter.ToUInt32(Data, 4);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public UInt32 End { get; private set; }
        public UInt32 Max { get; private set; }
    }

    public class Driver520ArchivesRequestGetMonitoringPage : Driver520Request
    {
        public Driver520ArchivesRequestGetMonitoringPage(UInt32 page)
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetMonitoringPage);
            // Unlike archive pages, the monitoring page number is sent as a full four-byte UInt32.
            Data.AddRange(BitConverter.GetBytes(page));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetMonitoringPage(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetMonitoringPage : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetMonitoringPage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            Record = new ArchiveMonitoringRecord();
            if (Parsed)
            {
                // Exactly 256 bytes are copied into the record; any other size leaves the empty
                // record.
                if (Data.Length == 256)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        Record.Bytes[i] = Data[i];
                    }
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public ArchiveMonitoringRecord Record { get; private set; }
    }

    public class Driver520ArchivesRequestGetMonitoringSize : Driver520Request
    {
        public Driver520ArchivesRequestGetMonitoringSize()
            : base()
        {
            Code = new CommandCode(CommandsArchives.GetMonitoringSize);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ArchivesAnswerGetMonitoringSize(driver, request, array, length);
        }
    }

    public class Driver520ArchivesAnswerGetMonitoringSize : Driver520Answer
    {
        internal Driver520ArchivesAnswerGetMonitoringSize(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // When rejected, RecordsTotal and LinesPerRecord keep their default 0, so LinesTotal
            // is 0 as well.
            if (Parsed)
            {
                if (Data.Length == 8)
                {
                    RecordsTotal = BitConverter.ToUInt32(Data, 0);
                    LinesPerRecord = BitConverter.ToUInt32(Data, 4);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public UInt32 RecordsTotal { get; private set; }
        public UInt32 LinesPerRecord { get; private set; }
        /// <summary>
        /// Computed on each read, e.g. 100 records of 4 lines give 400. UInt32 multiplication wraps
        /// in the default unchecked context.
        /// </summary>
        public UInt32 LinesTotal { get { return RecordsTotal * LinesPerRecord; } }
    }
}
