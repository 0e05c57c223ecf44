/*
 * Decodes a 12-byte identity reply into single-byte fields and a 24-bit number, and LongId
 * combines these into the 40-bit long address. Any other length keeps the defaults and an
 * unsuccessful status.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetUniqueId : HartAnswerBase {
        internal HartAnswerGetUniqueId(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            ManufacturerCode = 0;
            DeviceType = 0;
            // If the reply does not decode, this default of 6 is kept in place of the device's own
            // value.
            PreamblesCount = 6;
            UniversalCommandsVersion = 0;
            SpecificCommandsVersion = 0;
            SoftwareVersion = 0;
            HardwareVersion = 0;
            Number = 0;
            // Data[0] and Data[8] are not read.
            if (Parsed && Data.Length == 12) {
                ManufacturerCode = Data[1];
                DeviceType = Data[2];
                PreamblesCount = Data[3];
                UniversalCommandsVersion = Data[4];
                SpecificCommandsVersion = Data[5];
                SoftwareVersion = Data[6];
                HardwareVersion = Data[7];
                // Bytes 9 to 11 form the number, high byte first.
                Number = (Data[9]<<16)|(Data[10]<<8)|Data[11];
                CommandStatus = CommandStatuses.Success;
            }
        }
        public byte ManufacturerCode { get; private set; }
        public byte DeviceType { get; private set; }
        public byte PreamblesCount { get; private set; }
        public byte UniversalCommandsVersion { get; private set; }
        public byte SpecificCommandsVersion { get; private set; }
        public byte SoftwareVersion { get; private set; }
        public byte HardwareVersion { get; private set; }
        public int Number { get; private set; }
        /// <summary>
        /// On a little-endian machine, the manufacturer code takes bits 32 to 39, the device type
        /// bits 24 to 31 and Number the low 24 bits; for example 0x26, 0x05 and 0x0A0B0C give
        /// 0x26050A0B0C.
        /// </summary>
        public UInt64 LongId {
            get {
                byte[] temp = new byte[8];
                temp[7] = 0;
                temp[6] = 0;
                temp[5] = 0;
                temp[4] = ManufacturerCode;
                temp[3] = DeviceType;
                temp[2] = Convert.ToByte((Number >> 16) & 0x00ff);
                temp[1] = Convert.ToByte((Number >> 8) & 0x00ff);
                temp[0] = Convert.ToByte(Number&0x00ff);
                return BitConverter.ToUInt64(temp, 0);
            }
        }
    }
}
