/*
 * Decodes a fixed 152-byte firmware record: a 32-bit length, a 32-bit checksum, a 41-byte hash
 * text, three 26-byte date texts and a 16-byte chip identifier. Each text field is read as ASCII,
 * with zero bytes trimmed from both ends. A wrong total length clears Parsed and leaves every
 * field at its default. A date that fails to parse also clears Parsed, but decoding carries on, so
 * the later fields are still filled.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetFirmwareInfo : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetFirmwareInfo(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Checksum = 0;
            Length = 0;
            SHA1 = string.Empty;
            CommitTime = DateTime.MinValue;
            CompileTime = DateTime.MinValue;
            ChipId = new byte[16];
            ProgrammingDate = DateTime.MinValue;
            
            if (Parsed)
            {
                if (mData.Length == 152)
                {
                    // Both integers are read in host byte order: Length from bytes 0 to 3 and
                    // Checksum from bytes 4 to 7.
                    Length = BitConverter.ToInt32(mData, 0);
                    Checksum = BitConverter.ToUInt32(mData, 4);

                    // Byte offsets are: hash 12 to 52, commit date 53 to 78, compile date 79 to
                    // 104, chip ID 106 to 121, and programming date 122 to 147.
                    string src = System.Text.Encoding.ASCII.GetString(mData, 12, 41);
                    SHA1 = src.Trim(new char[] { '\0' });

                    src = System.Text.Encoding.ASCII.GetString(mData, 53, 26);
                    string dateStr = src.Trim(new char[] { '\0' });
                    // A date that cannot be read sets Parsed to false, like the other answers.
                    DateTime date;
                    // The &= keeps any earlier false, so one unreadable date leaves the whole
                    // answer unparsed even when later dates read correctly.
                    Parsed &= DateTime.TryParse(dateStr, out date);
                    // On failure, date is DateTime.MinValue, which matches the initial fallback.
                    CommitTime = date;

                    src = System.Text.Encoding.ASCII.GetString(mData, 79, 26);
                    dateStr = src.Trim(new char[] { '\0' });
                    Parsed &= DateTime.TryParse(dateStr, out date);
                    CompileTime = date;

                    for (int i = 0; i < 16; i++)
                    {
                        // Example: mData[106] becomes ChipId[0] and mData[121] becomes ChipId[15].
                        ChipId[i] = mData[106 + i];
                    }

                    src = System.Text.Encoding.ASCII.GetString(mData, 122, 26);
                    dateStr = src.Trim(new char[] { '\0' });
                    Parsed &= DateTime.TryParse(dateStr, out date);
                    ProgrammingDate = date;
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public int Length { get; private set; }

        public uint Checksum { get; private set; }

        public string SHA1 { get; private set; }

        public DateTime CommitTime { get; private set; }

        public DateTime CompileTime { get; private set; }

        public byte[] ChipId { get; private set; }

        public DateTime ProgrammingDate { get; private set; }
    }
}
