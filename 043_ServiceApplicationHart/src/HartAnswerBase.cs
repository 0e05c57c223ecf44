/*
 * Decodes a HART reply frame from a receive buffer into its start byte, address, command, status
 * and data fields. The parsing constructor looks for the first 0xFF preamble byte and skips the
 * run of them, then reads the delimiter. From its short or long form it finds the address,
 * command, byte count and two status bytes. Fields are filled, and Parsed set, only if an XOR over
 * the frame matches the checksum byte. Derived answers check the data length and set CommandStatus
 * to Success themselves, and callers test success through the implicit bool conversion.
 */
namespace ServiceApplication.Hart {
    public class HartAnswerBase {
        /// <summary>
        /// Timeout is the status of an answer built without a frame, and ParseFailed is the
        /// starting status when a buffer is decoded.
        /// </summary>
        public enum CommandStatuses : byte {
            Success = 0,
            InvalidArgument = 3,
            InvalidArgumentCount = 5,
            ParseFailed = 6,
            Timeout = 7
        }

        /// <summary>
        /// Полезные данные ответа
        /// </summary>
        protected byte[] Data { get; set; }
        protected HartStartByte StartSymbol { get; private set; }
        /// <summary>
        /// HART-адрес устройства, в котором регистрируется прибор.
        /// 1-байтовый для адреса короткого кадра.
        /// 5-байтовый для адреса длинного кадра.
        /// </summary>
        protected byte[] Address { get; set; }
        protected HartCommandCodes Command { get; private set; }
        /// <summary>
        /// Статус устройства
        /// </summary>
        public HartAnswerStatus Status { get; private set; }
        bool mParsed;
        /// <summary>
        /// Статус выполнения команды устройством
        /// </summary>
        public HartAnswerBase.CommandStatuses CommandStatus { get; protected set; }

        /// <summary>
        /// Ответ успешно разобран
        /// </summary>
        public bool Parsed {
            get {
                return mParsed;
            }
            set {
                // Clearing Parsed turns a Success status into ParseFailed but keeps any other
                // failure code as it is.
                if (!value) {
                    if(CommandStatus==CommandStatuses.Success)
                        CommandStatus = CommandStatuses.ParseFailed;
                }
                mParsed = value;
            }
        }

        /// <summary>
        /// Null converts to false, so the result of an as-cast can be tested directly.
        /// </summary>
        public static implicit operator bool(HartAnswerBase m) {
            if (m == null) {
                return false;
            }
            return (m.CommandStatus == CommandStatuses.Success);
        }

        public HartAnswerBase() {
            Data = new byte[0];
            StartSymbol = HartStartByte.ShortSlaveToMaster;
            Address = new byte[1] { 0 };
            Status = new HartAnswerStatus();
            CommandStatus = CommandStatuses.Timeout;
            mParsed = false;
        }
        /// <summary>
        /// The status starts as ParseFailed, and this constructor never sets Success, even for a
        /// frame that checks out; only subclasses do.
        /// </summary>
        internal HartAnswerBase(byte[] recvBuffer, int length) {

            Data = new byte[0];
            StartSymbol = HartStartByte.ShortSlaveToMaster;
            Address = new byte[1];
            Status = new HartAnswerStatus();
            CommandStatus = CommandStatuses.ParseFailed;
            mParsed = false;

            int indexOfStart = -1;

            int idx = 0;

            // If the buffer has no 0xFF at all, idx stays 0 and the next loop takes the first byte
            // as the delimiter.
            for (int i = 0; i < length; i++) {
                if (recvBuffer[i] == 0xff) {
                    idx = i;
                    break;
                }
            }

            // The first byte that is not 0xFF after the preambles is the delimiter; a buffer
            // ending in 0xFF leaves indexOfStart at -1 and nothing is parsed.
            for (int i = idx; i < length; i++) {
                if (recvBuffer[i] != 0xff) {
                    indexOfStart = i;
                    break;
                }
            }

            if (indexOfStart >= 0 && indexOfStart < length) {
                StartSymbol = (HartStartByte)recvBuffer[indexOfStart];
                //Выделяем адрес устройства
                int addressIndex = indexOfStart + 1;
                int commandIndex = -1;
                // Any other delimiter leaves commandIndex at -1, so parsing stops with
                // ParseFailed.
                switch (StartSymbol) {
                    case HartStartByte.ShortBurstFromSlave:
                    case HartStartByte.ShortMasterToSlave:
                    case HartStartByte.ShortSlaveToMaster:
                        //Битовое поле. 6 бит адреса
                        commandIndex = addressIndex + 1;
                        break;
                    case HartStartByte.LongBurstFromSlave:
                    case HartStartByte.LongMasterToSlave:
                    case HartStartByte.LongSlaveToMaster:
                        //5 байт адреса
                        commandIndex = addressIndex + 5;
                        break;
                    default:
                        break;
                }
                if (commandIndex >= 0) {
                    // The frame layout is delimiter, address, command, byte count, two status
                    // bytes, data, then checksum.
                    int lengthIndex = commandIndex + 1;
                    int statusIndex = lengthIndex + 1;
                    int dataIndex = statusIndex + 2;

                    // The byte count must cover at least the two status bytes, and the data offset
                    // must lie inside the buffer.
                    if (dataIndex<length && recvBuffer[lengthIndex] >= 2) {
                        // This is the checksum's position; for a short frame whose delimiter is at
                        // 5, the count is at 8 and the status at 9 and 10, so a count of 2 puts
                        // the checksum at 11, with no data.
                        int endIndex = statusIndex + recvBuffer[lengthIndex];
                        if (endIndex < length) {
                            byte xor = 0;
                            //Включая длину
                            for (int i = indexOfStart; i < endIndex; i++) {
                                xor ^= recvBuffer[i];
                            }
                            //Проверяем пакет
                            if (xor==recvBuffer[endIndex]) {
                                //Адрес
                                switch (StartSymbol) {
                                    case HartStartByte.ShortBurstFromSlave:
                                    case HartStartByte.ShortMasterToSlave:
                                    case HartStartByte.ShortSlaveToMaster:
                                        Address = new byte[1]{recvBuffer[addressIndex]};
                                        break;
                                    case HartStartByte.LongBurstFromSlave:
                                    case HartStartByte.LongMasterToSlave:
                                    case HartStartByte.LongSlaveToMaster:
                                        Address = new byte[]{
                                            recvBuffer[addressIndex],
                                            recvBuffer[addressIndex+1],
                                            recvBuffer[addressIndex+2],
                                            recvBuffer[addressIndex+3],
                                            recvBuffer[addressIndex+4]
                                        };
                                        break;
                                    default:
                                        break;
                                }
                                //Команда
                                Command = (HartCommandCodes)recvBuffer[commandIndex];
                                //Байт состояния
                                Status = new HartAnswerStatus(recvBuffer[statusIndex] << 8 | recvBuffer[statusIndex + 1]);
                                //Берем данные
                                int dataLength = recvBuffer[lengthIndex];
                                // The byte count includes the two status bytes, so the data is two
                                // bytes shorter.
                                Data = new byte[dataLength - 2];
                                for (int i = 0; i < dataLength - 2; i++) {
                                    Data[i] = recvBuffer[dataIndex + i];
                                }
                                // Goes through the setter, and a true value leaves CommandStatus
                                // at ParseFailed for a subclass to change.
                                Parsed = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
