/*
 * Builds the information-command frames for the 520 device and turns their replies into typed
 * values, and also defines a 512-byte archive record with typed views over it. Each request class
 * sets its CommandCode, appends any parameters to Data, and overrides CreateAnswer so that the
 * reply is decoded by the matching answer class. Each answer constructor lets the base constructor
 * run first. Then, only while Parsed is still true, it checks the payload length and copies the
 * fields out, clearing Parsed on any mismatch and leaving the properties at their defaults.
 * ArchiveDeviceInfo holds no fields of its own: its typed properties and PointsList all read and
 * write fixed offsets of the one Bytes array.
 */
namespace ServiceApplication.Devices.m520.Driver {
    using System;
    using System.Text;
    using ServiceApplication.Devices.m520.Driver.Classes;

    public class Driver520InfoRequestGetChipId : Driver520Request {
        public Driver520InfoRequestGetChipId() {
            this.Code = new CommandCode(CommandsInfo.GetChipId);
        }

        /// <summary>
        /// Called with the raw reply to this request; returning the matching answer type is what
        /// pairs the GetChipId command with its 16-byte decoder, and every request class below
        /// follows the same pairing.
        /// </summary>
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetChipId(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetChipId : Driver520Answer {
        internal Driver520InfoAnswerGetChipId(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {

            // Id is allocated before any check, so a failed or wrong-sized reply still leaves a
            // 16-byte array of zeros rather than null.
            this.Id = new byte[16];
            if (this.Parsed) {
                // Only an exact 16-byte payload is accepted; a 15- or 17-byte reply clears Parsed
                // and keeps the zeroed Id.
                if (this.Data.Length == 16) {
                    for (int i = 0; i < 16; i++) {
                        this.Id[i] = this.Data[i];
                    }
                } else {
                    this.Parsed = false;
                }
            }
        }

        public byte[] Id { get; private set; }
    }

    public class Driver520InfoRequestUnlock : Driver520Request {
        public Driver520InfoRequestUnlock(UInt64 key) {
            this.Code = new CommandCode(CommandsInfo.Unlock);
            // The 64-bit key goes out as eight bytes in the machine's byte order, through
            // BitConverter, with no length prefix or padding.
            this.Data.AddRange(BitConverter.GetBytes(key));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerUnlock(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerUnlock : Driver520Answer {
        internal Driver520InfoAnswerUnlock(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            // Guest is the fallback level: it stays in place when the base parse failed, when the
            // payload is not exactly one byte, or when that byte is unknown.
            this.Level = AccessLevel.Guest;
            if (this.Parsed) {
                if (this.Data.Length == 1) {
                    // The single reply byte maps 0, 1 and 2 to Guest, User and Admin; e.g. a reply
                    // byte of 2 gives Admin, while 3 gives Guest and marks the answer unparsed.
                    switch (this.Data[0]) {
                        case 0:
                            this.Level = AccessLevel.Guest;
                            break;
                        case 1:
                            this.Level = AccessLevel.User;
                            break;
                        case 2:
                            this.Level = AccessLevel.Admin;
                            break;
                        default:
                            this.Level = AccessLevel.Guest;
                            this.Parsed = false;
                            break;
                    }
                } else {
                    this.Parsed = false;
                }
            }
        }

        public AccessLevel Level { get; private set; }
    }

    public class Driver520InfoRequestLock : Driver520Request {
        public Driver520InfoRequestLock() {
            this.Code = new CommandCode(CommandsInfo.Lock);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerLock(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerLock : Driver520Answer {
        internal Driver520InfoAnswerLock(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                // The lock reply carries no payload, so any byte in Data is treated as a malformed
                // answer; the same empty-payload rule holds for every Set answer in this file.
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    public class Driver520InfoRequestGetModel : Driver520Request {
        public Driver520InfoRequestGetModel() {
            this.Code = new CommandCode(CommandsInfo.GetModel);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetModel(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetModel : Driver520Answer {
        internal Driver520InfoAnswerGetModel(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {

            // Model starts empty so a failed reply yields an empty string rather than null; any
            // non-empty payload is accepted, whatever its length.
            this.Model = String.Empty;
            if (this.Parsed) {
                if (this.Data.Length > 0) {
                    this.Model = BitConverterArrays.ToString(this.Data, 0, this.Data.Length);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public string Model { get; private set; }

        /// <summary>
        /// Exact, case-sensitive comparison with the decoded model string; any difference,
        /// including extra trailing characters, makes it false.
        /// </summary>
        public Boolean IsSelroren520 {
            get {
                return this.Model == "Selroren-520";
            }
        }
    }

    public class Driver520InfoRequestGetProgrammingDate : Driver520Request {
        public Driver520InfoRequestGetProgrammingDate() {
            this.Code = new CommandCode(CommandsInfo.GetProgrDate);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetProgrammingDate(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetProgrammingDate : Driver520Answer {
        internal Driver520InfoAnswerGetProgrammingDate(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {

            // DateTime.MinValue stands for no date whenever the length check or the parse fails.
            this.ProgrammingDate = DateTime.MinValue;
            if (this.Parsed) {
                // The date arrives as exactly 26 ASCII bytes of text and is parsed by
                // DateTime.TryParse with the current culture, so the same text may parse
                // differently under other regional settings.
                if (this.Data.Length == 26) {
                    string str = Encoding.ASCII.GetString(this.Data, 0, 26);
                    DateTime dt;
                    if (DateTime.TryParse(str, out dt)) {
                        this.ProgrammingDate = dt;
                    } else {
                        this.Parsed = false;
                    }
                } else {
                    this.Parsed = false;
                }
            }
        }

        public DateTime ProgrammingDate { get; private set; }
    }

    public class Driver520InfoRequestGetChecksum : Driver520Request {
        public Driver520InfoRequestGetChecksum() {
            this.Code = new CommandCode(CommandsInfo.GetChecksum);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetChecksum(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetChecksum : Driver520Answer {
        internal Driver520InfoAnswerGetChecksum(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {

            // Both checksums start at zero, so a wrong-sized reply reports 0 for each.
            this.ChecksumCalculated = this.ChecksumWritten = 0;
            if (this.Parsed) {
                // The 8-byte payload holds two 32-bit values: bytes 0–3 are read as the written
                // checksum and bytes 4–7 as the calculated one, both in the machine's byte order;
                // comparing them is left to the caller.
                if (this.Data.Length == 8) {
                    this.ChecksumWritten = BitConverter.ToUInt32(this.Data, 0);
                    this.ChecksumCalculated = BitConverter.ToUInt32(this.Data, 4);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public UInt32 ChecksumWritten { get; private set; }
        public UInt32 ChecksumCalculated { get; private set; }
    }

    public class Driver520InfoRequestGetSoftwareVersion : Driver520Request {
        public Driver520InfoRequestGetSoftwareVersion() {
            this.Code = new CommandCode(CommandsInfo.GetSoftVersion);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetSoftwareVersion(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetSoftwareVersion : Driver520Answer {
        internal Driver520InfoAnswerGetSoftwareVersion(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {

            this.Version = 0;
            if (this.Parsed) {
                if (this.Data.Length == 4) {
                    // Exactly four bytes are read as a signed 32-bit integer; e.g. bytes 01 00 00
                    // 00 give 1 on a little-endian machine.
                    this.Version = BitConverter.ToInt32(this.Data, 0);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public int Version { get; private set; }
    }

    public class Driver520InfoRequestGetSerialNumber : Driver520Request {
        public Driver520InfoRequestGetSerialNumber() {
            this.Code = new CommandCode(CommandsInfo.GetSerialNumber);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetSerialNumber(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetSerialNumber : Driver520Answer {
        internal Driver520InfoAnswerGetSerialNumber(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            this.SerialNumber = String.Empty;
            if (this.Parsed) {
                // Only a full 64-byte field is accepted, the same fixed width that
                // Driver520InfoRequestSetSerialNumber builds.
                if (this.Data.Length == 64) {
                    this.SerialNumber = BitConverterArrays.ToString(this.Data, 0, 64);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public string SerialNumber { get; private set; }
    }

    public class Driver520InfoRequestSetSerialNumber : Driver520Request {
        public Driver520InfoRequestSetSerialNumber(String serialNumber) {
            this.Code = new CommandCode(CommandsInfo.SetSerialNumber);
            // Surrounding whitespace is trimmed first, then the text is forced to 64 characters:
            // longer input is cut at 64 and shorter input is padded with NUL characters; e.g. ' AB
            // ' becomes 'AB' followed by 62 NULs.
            var str = serialNumber.Trim();
            if (str.Length > 64) {
                str = str.Remove(64);
            } else {
                str = str.PadRight(64, '\0');
            }
            byte[] b = Encoding.UTF8.GetBytes(str);
            this.Data.AddRange(b);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerSetSerialNumber(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerSetSerialNumber : Driver520Answer {
        internal Driver520InfoAnswerSetSerialNumber(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    public class Driver520InfoRequestGetAccuracyCode : Driver520Request {
        public Driver520InfoRequestGetAccuracyCode() {
            this.Code = new CommandCode(CommandsInfo.GetAccuracyCode);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetAccuracyCode(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetAccuracyCode : Driver520Answer {
        internal Driver520InfoAnswerGetAccuracyCode(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            this.AccuracyCode = 0;
            if (this.Parsed) {
                if (this.Data.Length == 1) {
                    // The single byte is widened to int, so a parsed AccuracyCode is always in
                    // 0–255.
                    this.AccuracyCode = this.Data[0];
                } else {
                    this.Parsed = false;
                }
            }
        }

        public int AccuracyCode { get; private set; }
    }

    public class Driver520InfoRequestSetAccuracyCode : Driver520Request {
        public Driver520InfoRequestSetAccuracyCode(int accuracyCode) {
            this.Code = new CommandCode(CommandsInfo.SetAccuracyCode);
            // Convert.ToByte throws OverflowException for values below 0 or above 255, so an
            // out-of-range code fails here, before any request exists to send.
            this.Data.Add(Convert.ToByte(accuracyCode));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerSetAccuracyCode(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerSetAccuracyCode : Driver520Answer {
        internal Driver520InfoAnswerSetAccuracyCode(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    public class Driver520InfoRequestGetAlternates : Driver520Request {
        public Driver520InfoRequestGetAlternates() {
            this.Code = new CommandCode(CommandsInfo.GetModifications);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetAlternates(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetAlternates : Driver520Answer {
        internal Driver520InfoAnswerGetAlternates(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            this.Alternates = AlternateFlags.None;
            if (this.Parsed) {
                if (this.Data.Length == 4) {
                    // The raw 32-bit value is cast straight to AlternateFlags without masking, so
                    // any bits with no named flag are kept.
                    this.Alternates = (AlternateFlags)BitConverter.ToUInt32(this.Data, 0);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public AlternateFlags Alternates { get; private set; }
    }

    public class Driver520InfoRequestSetAlternates : Driver520Request {
        public Driver520InfoRequestSetAlternates(AlternateFlags flags) {
            this.Code = new CommandCode(CommandsInfo.SetModifications);
            // The flags go out as their 32-bit numeric value in four bytes, the same width the get
            // answer decodes.
            this.Data.AddRange(BitConverter.GetBytes(Convert.ToUInt32(flags)));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerSetAlternates(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerSetAlternates : Driver520Answer {
        internal Driver520InfoAnswerSetAlternates(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    public class Driver520InfoRequestGetCalibrationDate : Driver520Request {
        public Driver520InfoRequestGetCalibrationDate() {
            this.Code = new CommandCode(CommandsInfo.GetCalibrationDate);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerGetCalibrationDate(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerGetCalibrationDate : Driver520Answer {
        internal Driver520InfoAnswerGetCalibrationDate(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            this.UpdateDate = DateTime.MinValue;
            if (this.Parsed) {
                if (this.Data.Length == 4) {
                    // The 4-byte calibration date is decoded by BitConverterArrays.ToDateTime; a
                    // wrong length clears Parsed and leaves DateTime.MinValue.
                    this.UpdateDate = BitConverterArrays.ToDateTime(this.Data, 0);
                } else {
                    this.Parsed = false;
                }
            }
        }

        public DateTime UpdateDate { get; private set; }
    }

    public class Driver520InfoRequestSetCalibrationDate : Driver520Request {
        public Driver520InfoRequestSetCalibrationDate(DateTime updateDate) {
            this.Code = new CommandCode(CommandsInfo.SetCalibrationDate);
            // The buffer is sized to exactly the four bytes that the get answer expects, and
            // BitConverterArrays.ToArray fills it from the date.
            byte[] d = new byte[4];
            BitConverterArrays.ToArray(updateDate, d, 0);
            this.Data.AddRange(d);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520InfoAnswerSetCalibrationDate(driver, request, array, length);
        }
    }

    public class Driver520InfoAnswerSetCalibrationDate : Driver520Answer {
        internal Driver520InfoAnswerSetCalibrationDate(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Информация о датчиков из архива
    /// </summary>
    public class ArchiveDeviceInfo {

        /// <summary>
        /// A new record is all zeros, so DeviceType's raw code, PointsCount and BackLoad all start
        /// at 0. The fields used by this class end at byte 440, and bytes 440–511 are carried
        /// without being interpreted here.
        /// </summary>
        public ArchiveDeviceInfo() {
            this.Bytes = new byte[512];
            this.PointsList = new VirtualArray<float>();
            // PointsList has no storage of its own: every read or write of an element goes through
            // the two handlers below, into Bytes.
            this.PointsList.GetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mPointsList_GetValue);
            this.PointsList.SetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mPointsList_SetValue);
        }

        private void mPointsList_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e) {
            // Points take nine 4-byte floats from offset 396: index 0 is bytes 396–399 and index 8
            // is bytes 428–431, ending just before BackLoad at 432. Writes at index 9 or above are
            // dropped.
            if (e.Index < 9) {
                var b = BitConverter.GetBytes(e.Value);
                Array.Copy(b, 0, this.Bytes, e.Index * 4 + 396, 4);
            }
        }

        private void mPointsList_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e) {
            // For index 9 or above the handler leaves e.Value as it was, so nothing is read from
            // Bytes.
            if (e.Index < 9) {
                e.Value = BitConverter.ToSingle(this.Bytes, e.Index * 4 + 396);
            }
        }

        /// <summary>
        /// The setter is public, so assigning a new array re-targets every typed property and
        /// PointsList at once. The offsets used here need at least 440 bytes, and a shorter array
        /// makes the accessors throw.
        /// </summary>
        public Byte[] Bytes { get; set; }
        
        [System.ComponentModel.Category("Основная информация")]
        public ArchiveDeviceType DeviceType {
            get {
                // Only raw values 0, 1 and 2 map to a device type, and anything else reads as
                // None. The setter stores the enum's numeric value, so a round trip holds only
                // where the enum values match this table.
                var at = BitConverter.ToUInt32(this.Bytes, 0);
                switch (at) {
                    case 0:
                        return ArchiveDeviceType.Transducer;
                    case 1:
                        return ArchiveDeviceType.Manometer;
                    case 2:
                        return ArchiveDeviceType.Relay;
                }
                return ArchiveDeviceType.None;
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 0, BitConverter.GetBytes(Convert.ToUInt32(value)));
            }
        }

        [System.ComponentModel.Category("Основная информация")]
        public float Urv {
            get {
                // The upper and lower range values are 32-bit floats at offsets 4 and 8, Urv
                // first.
                return BitConverter.ToSingle(this.Bytes, 4);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 4, BitConverter.GetBytes(value));
            }
        }
        
        [System.ComponentModel.Category("Основная информация")]
        public float Lrv {
            get {
                return BitConverter.ToSingle(this.Bytes, 8);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 8, BitConverter.GetBytes(value));
            }
        }
        
        [System.ComponentModel.Category("Основная информация")]
        public Units520 Units {
            get {
                var vw = BitConverter.ToUInt32(this.Bytes, 12);
                // Codes above 17 read back as kilopascals, while the setter writes any code
                // unchecked; e.g. a stored 25 reads as kilopascals.
                return vw <= 17 ? (Units520)vw : Units520.kilopascals;
            }
            set {
                var vw = (UInt32)value;
                BitConverterArrays.Copy(this.Bytes, 12, BitConverter.GetBytes(vw));
            }
        }
        
        /// <summary>
        /// Кол-во точек интерполяции: 5 или 9
        /// </summary>
        public int Points {
            get {
                // Points at offset 16 is stored apart from PointsCount at offset 392; neither is
                // clamped to or kept in step with the other here.
                return BitConverter.ToInt32(this.Bytes, 16);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 16, BitConverter.GetBytes(value));
            }
        }

        public float Step {
            get {
                return BitConverter.ToSingle(this.Bytes, 20);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 20, BitConverter.GetBytes(value));
            }
        }
        
        [System.ComponentModel.Category("Основная информация")]
        public float ErrorLimit {
            get {
                return BitConverter.ToSingle(this.Bytes, 24);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 24, BitConverter.GetBytes(value));
            }
        }

        [System.ComponentModel.Category("Основная информация")]
        public float CheckIntervalYears {
            get {
                // The interval is stored as whole months and shown as years rounded to three
                // decimals; e.g. 18 stored months read as 1.5 and 7 months read as 0.583.
                var cim = BitConverter.ToInt32(this.Bytes, 28);
                var years = Convert.ToDouble(cim) / 12.0;
                var roundedYears = Math.Round(years, 3);
                return Convert.ToSingle(roundedYears);
            }
            set {
                var v = Convert.ToDouble(value);
                // Years turn back into months with Math.Round, which rounds halves to even; e.g.
                // 1.5 years store 18 months, and 0.625 years (7.5 months) store 8.
                var cim = Convert.ToInt32(Math.Round(v * 12.0));
                BitConverterArrays.Copy(this.Bytes, 28, BitConverter.GetBytes(cim));
            }
        }

        [System.ComponentModel.Category("Выходной сигнал")]
        public ArchiveDeviceOutputType OutputType {
            get {
                // The raw 32-bit value is cast to the enum without validation, so unknown codes
                // pass through unchanged.
                return (ArchiveDeviceOutputType)BitConverter.ToUInt32(this.Bytes, 32);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 32, BitConverter.GetBytes(Convert.ToUInt32(value)));
            }
        }

        /// <summary>
        /// Для зависимого выходного сигнала
        /// </summary>
        [System.ComponentModel.Category("Выходной сигнал")]
        public float OutputUrv {
            get {
                return BitConverter.ToSingle(this.Bytes, 36);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 36, BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// Для зависимого выходного сигнала
        /// </summary>
        [System.ComponentModel.Category("Выходной сигнал")]
        public float OutputLrv {
            get {
                return BitConverter.ToSingle(this.Bytes, 40);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 40, BitConverter.GetBytes(value));
            }
        }

        public Units520 OutputUnits {
            get {
                var vw = BitConverter.ToUInt32(this.Bytes, 44);
                // Same 17-code cap and kilopascal fallback as Units, applied to the word at offset
                // 44.
                return vw <= 17 ? (Units520)vw : Units520.kilopascals;
            }
            set {
                var vw = (UInt32)value;
                BitConverterArrays.Copy(this.Bytes, 44, BitConverter.GetBytes(vw));
            }
        }

        /// <summary>
        /// Ом
        /// </summary>
        [System.ComponentModel.Category("Питание датчика")]
        public float Resistance {
            get {
                return BitConverter.ToSingle(this.Bytes, 48);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 48, BitConverter.GetBytes(value));
            }
        }

        /// <summary>
        /// Вт
        /// </summary>
        [System.ComponentModel.Category("Питание датчика")]
        public float Power {
            get {
                return BitConverter.ToSingle(this.Bytes, 52);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 52, BitConverter.GetBytes(value));
            }
        }
        
        [System.ComponentModel.Category("Основная информация")]
        public string Model {
            get {
                // Model, SerialNumber, InventoryNumber, UsingPlace and Medium are each a 64-byte
                // text slot, at offsets 56, 120, 184, 264 and 328; BitConverterArrays converts
                // both ways with a length of 64.
                return BitConverterArrays.ToString(this.Bytes, 56, 64);
            }
            set {
                BitConverterArrays.ToArray(value, this.Bytes, 56, 64);
            }
        }
        
        [System.ComponentModel.Category("Основная информация")]
        public string SerialNumber {
            get {
                return BitConverterArrays.ToString(this.Bytes, 120, 64);
            }
            set {
                BitConverterArrays.ToArray(value, this.Bytes, 120, 64);
            }
        }
        
        /// <summary>
        /// Инвентарный номер
        /// </summary>
        [System.ComponentModel.Category("Основная информация")]
        public string InventoryNumber {
            get {
                return BitConverterArrays.ToString(this.Bytes, 184, 64);
            }
            set {
                BitConverterArrays.ToArray(value, this.Bytes, 184, 64);
            }
        }

        public Guid DeviceId {
            get {
                var guidBytes = new byte[16];
                // The 16 bytes at offset 248 are copied out so the Guid constructor gets its own
                // array; Guid.ToByteArray in the setter uses the same byte layout, so a round trip
                // restores the same Guid.
                Array.Copy(this.Bytes, 248, guidBytes, 0, 16);
                return new Guid(guidBytes);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 248, value.ToByteArray());
            }
        }

        /// <summary>
        /// Место установки...
        /// </summary>
        public string UsingPlace {
            get {
                return BitConverterArrays.ToString(this.Bytes, 264, 64);
            }
            set {
                BitConverterArrays.ToArray(value, this.Bytes, 264, 64);
            }
        }

        /// <summary>
        /// Среда...
        /// </summary>
        public string Medium {
            get {
                return BitConverterArrays.ToString(this.Bytes, 328, 64);
            }
            set {
                BitConverterArrays.ToArray(value, this.Bytes, 328, 64);
            }
        }

        public Int32 PointsCount {
            get {
                // The stored count is clamped to 0–9 on read to fit the nine slots of PointsList,
                // while the setter stores any value unchanged; e.g. storing 12 reads back as 9.
                var count = BitConverter.ToInt32(this.Bytes, 392);
                if (count > 9) { count = 9; }
                if (count < 0) { count = 0; }
                return count;
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 392, BitConverter.GetBytes(value));
            }
        }
        
        /// <summary>
        /// Index view over the nine floats at offset 396; its values live only in Bytes, reached
        /// through the GetValue and SetValue handlers wired in the constructor.
        /// </summary>
        public VirtualArray<Single> PointsList { get; private set; }

        /// <summary>
        /// Обратный ход
        /// </summary>
        public Boolean BackLoad {
            get {
                var bcl = BitConverter.ToUInt32(this.Bytes, 432);
                // Any nonzero stored word reads as true, and the setter writes only 0 or 1.
                return bcl == 0 ? false : true;
            }
            set {
                UInt32 bcl = 0;
                if (value) { bcl = 1; }
                BitConverterArrays.Copy(this.Bytes, 432, BitConverter.GetBytes(bcl));
            }
        }

        public UInt32 InfoChecksum {
            get {
                // Stored as-is at offset 436; nothing in this class computes it or checks it
                // against the other bytes.
                return BitConverter.ToUInt32(this.Bytes, 436);
            }
            set {
                BitConverterArrays.Copy(this.Bytes, 436, BitConverter.GetBytes(Convert.ToUInt32(value)));
            }
        }
    }
}
