/*
 * Reads fields of a sensor information block out of the Bytes buffer inherited from DataBytes.
 * Each property decodes its own fixed offsets on every read: multi-byte integers, floats, ASCII
 * text, dates and lookup codes that map to display strings. Nothing is cached, so changes to Bytes
 * show up on the next read. A new instance fills its first 256 bytes with 0xFF; in that state the
 * code lookups fall through to their default text and the date properties throw.
 */
using System;
using System.Text;
using ServiceApplication.Devices.m518module.Classes;

namespace ServiceApplication.Devices.m518module.InternalControls.CG
{
    public class CGInfo : DataBytes
    {
        #region Constructors

        /// <summary>
        /// Every byte is set to 0xFF before real data arrives. Bytes must hold at least 256
        /// entries, otherwise this loop throws.
        /// </summary>
        public CGInfo() {
            for (int i = 0; i < 256; i++)
                Bytes[i] = 0xFF;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A static value, 0xFF or 255, that does not depend on any instance.
        /// </summary>
        public static int Size {
            get {
                return 0xFF;
            }
        }

        /// <summary>
        /// 24-bit little-endian value from bytes 2 to 4. For example, the bytes 0x01, 0x02, 0x03
        /// give 0x030201, which is 197121. The largest possible result is 16777215.
        /// </summary>
        public uint SerialNumber {
            get {
                return Convert.ToUInt32(Bytes[2] + (Bytes[3] << 8) + (Bytes[4] << 16));
            }
        }

        /// <summary>
        /// Bytes 17 to 20 are reversed before BitConverter reads them, so on a little-endian host
        /// byte 17 is taken as the most significant byte of the float. LRV (21 to 24) and
        /// RangeMinimum (25 to 28) are read the same way.
        /// </summary>
        public float URV {
            get {
                Byte[] bytes = {Bytes[20], Bytes[19], Bytes[18], Bytes[17]};

                return BitConverter.ToSingle(bytes, 0);
            }
        }

        public float LRV {
            get {
                Byte[] bytes = {Bytes[24], Bytes[23], Bytes[22], Bytes[21]};

                return BitConverter.ToSingle(bytes, 0);
            }
        }

        public float RangeMinimum {
            get {
                Byte[] bytes = {Bytes[28], Bytes[27], Bytes[26], Bytes[25]};

                return BitConverter.ToSingle(bytes, 0);
            }
        }

        /// <summary>
        /// Byte 104 maps 0 to Standard and 1 to Custom; any other value gives Unknown.
        /// </summary>
        public CGModel Model {
            get {
                if (Bytes[104] == 0x00)
                    return CGModel.Standard;
                if (Bytes[104] == 0x01)
                    return CGModel.Custom;
                return CGModel.Unknown;
            }
        }

        /// <summary>
        /// Reads the same byte 104 as Model, so 1 gives both Custom and Oxygen. The two properties
        /// are just different names for one stored value.
        /// </summary>
        public CGModelOxygen ModelOxygen {
            get {
                if (Bytes[104] == 0x00)
                    return CGModelOxygen.Standard;
                if (Bytes[104] == 0x01)
                    return CGModelOxygen.Oxygen;
                return CGModelOxygen.Unknown;
            }
        }

        /// <summary>
        /// Day is taken from byte 112, month from byte 113, and the year from byte 114 plus 1900. A
        /// month or day that is out of range, such as the 0xFF left by the constructor, makes the
        /// DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime CalibrationDate {
            get {
                return new DateTime(Bytes[114] + 1900, Bytes[113], Bytes[112]);
            }
        }

        /// <summary>
        /// Maps the code in byte 115 to an accuracy label, e.g. 0x0A gives "0.1" and 0x14 gives
        /// "0.2". Any code not in the table returns "Unknown". The two properties below use the
        /// same table for bytes 117 and 118.
        /// </summary>
        public string UserCalcBasicError {
            get {
                switch (Bytes[115]) {
                    case 0x00:
                        return "Брак";
                    case 0x08:
                        return "0.075";
                    case 0x0A:
                        return "0.1";
                    case 0x14:
                        return "0.2";
                }
                return "Unknown";
            }
        }

        /// <summary>
        /// Maps byte 116, codes 0 to 4, to a climatic label; any other code returns "Unknown".
        /// </summary>
        public string ClimaticModel {
            get {
                switch (Bytes[116]) {
                    case 0x00:
                        return "Брак";
                    case 0x01:
                        return "У2";
                    case 0x02:
                        return "Т3";
                    case 0x03:
                        return "УХЛ";
                    case 0x04:
                        return "ТВ1";
                }
                return "Unknown";
            }
        }

        public string InternalCalcBasicErrorOnCalibration {
            get {
                switch (Bytes[117]) {
                    case 0x00:
                        return "Брак";
                    case 0x08:
                        return "0.075";
                    case 0x0A:
                        return "0.1";
                    case 0x14:
                        return "0.2";
                }
                return "Unknown";
            }
        }

        public string InternalCalcBasicErrorOnTesting {
            get {
                switch (Bytes[118]) {
                    case 0x00:
                        return "Брак";
                    case 0x08:
                        return "0.075";
                    case 0x0A:
                        return "0.1";
                    case 0x14:
                        return "0.2";
                }
                return "Unknown";
            }
        }

        /// <summary>
        /// Eleven ASCII characters from offset 123, covering bytes 123 to 133. Encoding.ASCII turns
        /// bytes above 0x7F into '?', so an unfilled block reads as eleven question marks.
        /// </summary>
        public string SerialNumberAsString {
            get {
                return Encoding.ASCII.GetString(Bytes, 123, 11);
            }
        }

        /// <summary>
        /// Reads bytes 135 to 138 in the host's byte order without reversing them, unlike URV.
        /// </summary>
        public UInt32 ADCNumber {
            get {
                return BitConverter.ToUInt32(Bytes, 135);
            }
        }

        /// <summary>
        /// Material codes for the gasket ring are in byte 148. The three properties after this one
        /// read bytes 149, 150, 142 and 143 (membrane and plate vendor are stored before the
        /// gasket), and each returns its fallback text for any code it does not list.
        /// </summary>
        public string GasketRingMaterial {
            get {
                switch (Bytes[148]) {
                    case 0x01:
                        return "Витон (viton)";
                    case 0x02:
                        return "Фторопласт (PTFE)";
                    case 0x03:
                        return "Aflas";
                    case 0x04:
                        return "Kalres";
                }
                return "Не известен";
            }
        }

        public string InternalMedium {
            get {
                switch (Bytes[149]) {
                    case 0x01:
                        return "Силикон (silicone)";
                    case 0x02:
                        return "Инертный наполнитель (inert fill)";
                }
                return "Не определён";
            }
        }

        public string FlangeMaterial {
            get {
                switch (Bytes[150]) {
                    case 0x01:
                        return "Углеродистая сталь с покрытием (plated carbon steel)";
                    case 0x02:
                        return "Сталь 12Х18Н10Т (12Cr18Ni10Ti)";
                }
                return "Не определён";
            }
        }

        public string MembraneMaterial {
            get {
                switch (Bytes[142]) {
                    case 0x02:
                        return "316L SST";
                    case 0x03:
                        return "Hastelloy";
                    case 0x04:
                        return "Сплав 06ХН28МДТ (06CrNi28MoCuTi)";
                    case 0x05:
                        return "Тантал (tantalum)";
                }
                return "Не определён";
            }
        }

        public string PlateVendor {
            get {
                switch (Bytes[143]) {
                    case 0x01:
                        return "СпецАвто";
                    case 0x02:
                        return "ВИП";
                    case 0x03:
                        return "?";
                }
                return "Неопределён";
            }
        }

        /// <summary>
        /// Each of the top five bits of byte 144 adds one failure line; bits 0x04 to 0x01 are
        /// ignored. For example, 0xA0 yields two lines, from 0x80 and 0x20. The final Trim removes
        /// the trailing newline, and the result is empty when none of these bits is set.
        /// </summary>
        public string TemperatureTestingResult {
            get {
                string value = string.Empty;
                if ((Bytes[144] & 0x80) != 0)
                    value += "Не годен по температурной погрешности канала давления или по току потребления\n";
                if ((Bytes[144] & 0x40) != 0)
                    value += "Не годен по вариации канала давления или по температурной погрешности канала температуры\n";
                if ((Bytes[144] & 0x20) != 0)
                    value += "Не годен по стабильности канала давления\n";
                if ((Bytes[144] & 0x10) != 0)
                    value += "Не годен по температурной погрешности канала температуры\n";
                if ((Bytes[144] & 0x08) != 0)
                    value += "Не годен по току потребления\n";
                return value.Trim('\n', ' ');
            }
        }

        /// <summary>
        /// Day, month and year-minus-1900 are in bytes 145 to 147. The same throwing rule as
        /// CalibrationDate applies.
        /// </summary>
        public DateTime TemperatureTrainingDate {
            get {
                return new DateTime(Bytes[147] + 1900, Bytes[146], Bytes[145]);
            }
        }

        /// <summary>
        /// Bytes 192 to 197 hold second, minute, hour, day, month and year-minus-1900, in that
        /// order. A value out of range makes the DateTime constructor throw.
        /// </summary>
        public DateTime TestingDateTime {
            get {
                return new DateTime(Bytes[197] + 1900, Bytes[196], Bytes[195], Bytes[194], Bytes[193], Bytes[192]);
            }
        }

        /// <summary>
        /// Six ASCII characters from offset 199.
        /// </summary>
        public string ModelName {
            get {
                return Encoding.ASCII.GetString(Bytes, 199, 6);
            }
        }

        /// <summary>
        /// Seven ASCII characters from offset 208.
        /// </summary>
        public string GroupNumberLongPart {
            get {
                return Encoding.ASCII.GetString(Bytes, 208, 7);
            }
        }

        /// <summary>
        /// Unsigned 16-bit value from bytes 215 and 216 in host byte order, widened to int.
        /// </summary>
        public int GroupNumberShortPart {
            get {
                return BitConverter.ToUInt16(Bytes, 215);
            }
        }

        #endregion
    }
}
