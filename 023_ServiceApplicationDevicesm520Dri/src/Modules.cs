/*
 * Defines request and answer pairs for the CommandsModules group, which address individual
 * modules. Each request constructor sets the command code and puts the module number or address as
 * the first payload byte. That byte comes from Convert.ToByte, so values outside 0..255 throw
 * OverflowException in the constructor, before Exchange is ever called. Each answer runs the base
 * frame parse, then requires an exact payload length and decodes its fields at fixed offsets. On a
 * mismatch it clears Parsed and leaves its properties at default values.
 */
using System;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    public class Driver520ModulesRequestGetCount : Driver520Request
    {
        public Driver520ModulesRequestGetCount()
        {
            Code = new CommandCode(CommandsModules.GetCount);
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetCount(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetCount : Driver520Answer
    {
        /// <summary>
        /// Count is one unsigned byte, so it ranges 0..255. It stays 0 when the answer is not
        /// parsed, which looks the same as a real count of zero unless Parsed is checked.
        /// </summary>
        internal Driver520ModulesAnswerGetCount(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            Count = 0;
            if (Parsed)
            {
                if (Data.Length == 1)
                    Count = Data[0];
                else
                    Parsed = false;
            }
        }
        public int Count
        {
            get;
            private set;
        }
    }
    public class Driver520ModulesRequestGetInfo : Driver520Request
    {
        public Driver520ModulesRequestGetInfo(int moduleNumber)
        {
            Code = new CommandCode(CommandsModules.GetModuleInfo);
            Data.Add(Convert.ToByte(moduleNumber));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetInfo(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetInfo : Driver520Answer
    {
        /// <summary>
        /// The 440-byte payload is laid out by offset: five 28-byte ranges at 0..139, custom info
        /// at 140..159, the ranges list at 160..351, basic info at 352..415 and the CRC at
        /// 416..419; bytes 420..439 are not read here. The accessors below read Data directly, so
        /// they need Parsed to be true; otherwise Data may be shorter and indexing throws.
        /// </summary>
        internal Driver520ModulesAnswerGetInfo(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 440)
                Parsed = false;
        }

        /// <summary>
        /// Copies the 28 bytes of range index from Data into the ModuleRange byte image at offset
        /// 120. The image's first 120 bytes stay as the new object has them. Example: index 2 reads
        /// Data[56..83] into Bytes[120..147]. The filled buffer is then assigned back through
        /// Bytes. Valid indexes are 0..4, matching the five Range properties.
        /// </summary>
        private ModuleRange GetRange(int index)
        {
            ModuleRange result = new ModuleRange();
            byte[] buffer = result.Bytes;

            for (int i = 0; i < 28; i++)
                buffer[120 + i] = Data[index*28 + i];

            result.Bytes = buffer;

            return result;
        }

        /// <summary>
        /// Every RangeN read builds a new ModuleRange from bytes copied one at a time, so changing
        /// the returned object does not alter this answer's Data.
        /// </summary>
        public ModuleRange Range0
        {
            get
            {
                return GetRange(0);
            }
        }

        public ModuleRange Range1
        {
            get
            {
                return GetRange(1);
            }
        }

        public ModuleRange Range2
        {
            get
            {
                return GetRange(2);
            }
        }

        public ModuleRange Range3
        {
            get
            {
                return GetRange(3);
            }
        }
        public ModuleRange Range4
        {
            get
            {
                return GetRange(4);
            }
        }
        /// <summary>
        /// Places payload bytes 140..159 at offset 48 of a new ModuleCustomInfo byte image; the
        /// image's other bytes keep whatever the new object holds.
        /// </summary>
        public ModuleCustomInfo CustomInfo
        {
            get
            {
                ModuleCustomInfo result = new ModuleCustomInfo();
                byte[] buffer = result.Bytes;

                for (int i = 0; i < 20; i++)
                    buffer[48 + i] = Data[140 + i];

                result.Bytes = buffer;

                return result;
            }
        }

        /// <summary>
        /// Copies payload bytes 160..351, 192 bytes in all, to the start of a new ModuleRangesList
        /// image.
        /// </summary>
        public ModuleRangesList RangesList
        {
            get
            {
                ModuleRangesList result = new ModuleRangesList();
                byte[] buffer = result.Bytes;

                for (int i = 0; i < 192; i++)
                    buffer[i] = Data[160 + i];

                result.Bytes = buffer;

                return result;
            }
        }

        /// <summary>
        /// Copies payload bytes 352..415, 64 bytes in all, to the start of a new ModuleInfo image.
        /// </summary>
        public ModuleInfo BasicInfo
        {
            get
            {
                ModuleInfo result = new ModuleInfo();
                byte[] buffer = result.Bytes;

                for (int i = 0; i < 64; i++)
                    buffer[i] = Data[352 + i];

                result.Bytes = buffer;

                return result;
            }
        }

        /// <summary>
        /// Reads four bytes at offset 416 as an unsigned 32-bit value in host byte order. The value
        /// is only exposed here and is not checked against the other fields.
        /// </summary>
        public UInt32 Crc
        {
            get
            {
                UInt32 result = BitConverter.ToUInt32(Data, 416);

                return result;
            }
        }
    }
    public class Driver520ModulesRequestGetPressure : Driver520Request
    {
        public Driver520ModulesRequestGetPressure(int moduleAddress)
        {
            Code = new CommandCode(CommandsModules.GetPV);
            Data.Add(Convert.ToByte(moduleAddress));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetPressure(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetPressure : Driver520Answer
    {
        /// <summary>
        /// Value is a float at offset 0 and Units is the byte at offset 4, so Units ranges 0..255.
        /// </summary>
        internal Driver520ModulesAnswerGetPressure(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            Value = 0.0f;
            Units = 0;
            // As in the other answers, a wrong payload length clears Parsed. Value and
            // Units then stay 0.
            if (Parsed && Data.Length == 5)
            {
                Units = Data[4];
                Value = BitConverter.ToSingle(Data, 0);
            }
            else
                Parsed = false;
        }
        public float Value
        {
            get;
            private set;
        }
        public uint Units
        {
            get;
            private set;
        }
    }
    public class Driver520ModulesRequestGetAdc : Driver520Request
    {
        public Driver520ModulesRequestGetAdc(int moduleAddress)
        {
            Code = new CommandCode(CommandsModules.GetAdcCodes);
            Data.Add(Convert.ToByte(moduleAddress));
            Data.Add(byte.MaxValue);
            Data.Add(byte.MaxValue);
        }
        /// <summary>
        /// Gains inside 0..7 are sent as given. Any other value, negative ones included, is sent as
        /// byte.MaxValue, the same byte the one-argument constructor sends for both gains. Example:
        /// (3, 2, 9) yields the payload bytes 3, 2, 255.
        /// </summary>
        public Driver520ModulesRequestGetAdc(int moduleAddress, int pressureGain, int temperatureGain)
        {
            Code = new CommandCode(CommandsModules.GetAdcCodes);
            Data.Add(Convert.ToByte(moduleAddress));

            if (pressureGain >= 0 && pressureGain <= 7)
                Data.Add(Convert.ToByte(pressureGain));
            else
                Data.Add(byte.MaxValue);

            if (temperatureGain >= 0 && temperatureGain <= 7)
                Data.Add(Convert.ToByte(temperatureGain));
            else
                Data.Add(byte.MaxValue);

        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetAdc(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetAdc : Driver520Answer
    {
        /// <summary>
        /// Expects 10 payload bytes: signed 32-bit pressure and temperature codes at offsets 0 and
        /// 4, then the two gain bytes at 8 and 9. Without a parse, the codes stay int.MaxValue and
        /// the gains stay byte.MaxValue.
        /// </summary>
        internal Driver520ModulesAnswerGetAdc(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            PressureCode = int.MaxValue;
            TemperatureCode = int.MaxValue;
            PressureGain = byte.MaxValue;
            TemperatureGain = byte.MaxValue;

            if (Parsed)
            {
                if (Data.Length == 10)
                {
                    PressureCode = BitConverter.ToInt32(Data, 0);
                    TemperatureCode = BitConverter.ToInt32(Data, 4);
                    PressureGain = Data[8];
                    TemperatureGain = Data[9];
                }
                else
                    Parsed = false;
            }
        }
        public int PressureCode
        {
            get;
            private set;
        }
        public int TemperatureCode
        {
            get;
            private set;
        }
        public int PressureGain
        {
            get;
            private set;
        }
        public int TemperatureGain
        {
            get;
            private set;
        }
    }
    public class Driver520ModulesRequestGetAdxl : Driver520Request
    {
        public Driver520ModulesRequestGetAdxl(int moduleAddress)
        {
            Code = new CommandCode(CommandsModules.GetAdxlCodes);
            Data.Add(Convert.ToByte(moduleAddress));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetAdxl(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetAdxl : Driver520Answer
    {
        /// <summary>
        /// Expects 16 payload bytes holding four floats at offsets 0, 4, 8 and 12. When the answer
        /// is not parsed, every field keeps float.Epsilon.
        /// </summary>
        internal Driver520ModulesAnswerGetAdxl(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
			Xcode = float.Epsilon;
			Ycode = float.Epsilon;
			Zcode = float.Epsilon;
			Correction = float.Epsilon;

			if (Parsed)
			{
				if (Data.Length == 16)
				{
					Xcode = BitConverter.ToSingle(Data, 0);
					Ycode = BitConverter.ToSingle(Data, 4);
					Zcode = BitConverter.ToSingle(Data, 8);
					Correction = BitConverter.ToSingle(Data, 12);
				}
				else
					Parsed = false;
			}
        }
        public float Xcode
        {
            get;
            private set;
        }
        public float Ycode
        {
            get;
            private set;
        }
        public float Zcode
        {
            get;
            private set;
        }
        public float Correction
        {
            get;
            private set;
        }
    }
    public class Driver520ModulesRequestGetRange : Driver520Request
    {
        public Driver520ModulesRequestGetRange(int moduleAddress)
        {
            Code = new CommandCode(CommandsModules.GetRangeIndex);
            Data.Add(Convert.ToByte(moduleAddress));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerGetRange(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerGetRange : Driver520Answer
    {
        /// <summary>
        /// Expects 10 payload bytes: the range index byte at 0, Lrv as a float at 1, Urv as a float
        /// at 5 and the units byte at 9. BitConverter reads the floats from these odd offsets
        /// without needing alignment. RangeIndex stays -1 when the answer is not parsed, a value
        /// that a byte index cannot take.
        /// </summary>
        internal Driver520ModulesAnswerGetRange(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            RangeIndex = -1;
            Urv = 0F;
            Lrv = 0F;
            Units = 0;
            if (Parsed)
            {
                if (Data.Length == 10)
                {
                    RangeIndex = Data[0];
                    Lrv = BitConverter.ToSingle(Data, 1);
                    Urv = BitConverter.ToSingle(Data, 5);
                    Units = Data[9];
                }
                else
                    Parsed = false;
            }
        }
        public int RangeIndex
        {
            get;
            private set;
        }
        public float Urv
        {
            get;
            private set;
        }
        public float Lrv
        {
            get;
            private set;
        }
        public int Units
        {
            get;
            private set;
        }
    }
    public class Driver520ModulesRequestSetRange : Driver520Request
    {
        /// <summary>
        /// Both constructors use the SetRangeIndex code; only the payload differs. Here it is 2
        /// bytes (address, index), while the overload below sends 9 bytes (address, then Lrv and
        /// Urv as floats). Convert.ToByte throws for an index outside 0..255.
        /// </summary>
        public Driver520ModulesRequestSetRange(int moduleAddress, int index)
        {
            Code = new CommandCode(CommandsModules.SetRangeIndex);
            Data.Add(Convert.ToByte(moduleAddress));
            Data.Add(Convert.ToByte(index));
        }
        public Driver520ModulesRequestSetRange(int moduleAddress, float lrv, float urv)
        {
            Code = new CommandCode(CommandsModules.SetRangeIndex);
            Data.Add(Convert.ToByte(moduleAddress));
            Data.AddRange(BitConverter.GetBytes(lrv));
            Data.AddRange(BitConverter.GetBytes(urv));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerSetRange(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerSetRange : Driver520Answer
    {
        /// <summary>
        /// This answer only acknowledges the command, so any payload bytes make it unparsed.
        /// </summary>
        internal Driver520ModulesAnswerSetRange(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
                Parsed = false;
        }
    }
    public class Driver520ModulesRequestRestart : Driver520Request
    {
        /// <summary>
        /// The payload is the single address byte, so the packet is 2 code bytes, 2 length bytes
        /// and the address: 5 bytes.
        /// </summary>
        public Driver520ModulesRequestRestart(int moduleAddress)
        {
            Code = new CommandCode(CommandsModules.RestartDevice);
            Data.Add(Convert.ToByte(moduleAddress));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerRestart(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerRestart : Driver520Answer
    {
        internal Driver520ModulesAnswerRestart(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
                Parsed = false;
        }
    }
    public class Driver520ModulesRequestSetOffset : Driver520Request
    {
        /// <summary>
        /// The payload is 5 bytes, the address then the float value in host byte order, which gives
        /// a 9-byte packet.
        /// </summary>
        public Driver520ModulesRequestSetOffset(int moduleAddress, float value)
        {
            Code = new CommandCode(CommandsModules.SetOffset);
            Data.Add(Convert.ToByte(moduleAddress));
            Data.AddRange(BitConverter.GetBytes(value));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerSetOffset(driver, request, array, length);
        }
    }
    public class Driver520ModulesAnswerSetOffset : Driver520Answer
    {
        /// <summary>
        /// Like the other acknowledgements, a nonempty payload counts as a parse failure.
        /// </summary>
        internal Driver520ModulesAnswerSetOffset(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
                Parsed = false;
        }
    }
    public class Driver520ModulesRequestSetScale : Driver520Request
    {
        /// <summary>
        /// Uses the same layout as SetOffset, an address byte then 4 float bytes, and differs only
        /// in the command code.
        /// </summary>
        public Driver520ModulesRequestSetScale(int moduleAddress, float value)
        {
            Code = new CommandCode(CommandsModules.SetScale);
            Data.Add(Convert.ToByte(moduleAddress));
            Data.AddRange(BitConverter.GetBytes(value));
        }
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520ModulesAnswerSetScale(driver, request, array, length);
        }
    }
}
