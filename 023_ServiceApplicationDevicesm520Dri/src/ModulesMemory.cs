/*
 * Carries module-memory commands: a read request names a module address, page, start offset and
 * block size, and a write request sends the same four-byte header followed by the bytes to store.
 * The read answer depends on the request it was built for, because the requested Page decides
 * which block type the payload is copied into: pages 0–4 give a ModuleRange, 5 a ModuleCustomInfo,
 * 6 a ModuleRangesList and 7 a ModuleInfo. The write and scale answers accept only an empty
 * payload and otherwise clear Parsed.
 */
namespace ServiceApplication.Devices.m520.Driver {
    using System;
    using ServiceApplication.Devices.m520.Driver.Classes;

    public class Driver520ModulesAnswerSetScale : Driver520Answer {
        internal Driver520ModulesAnswerSetScale(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            // A scale acknowledgement carries no payload, so any returned byte marks the answer
            // unparsed.
            if (this.Parsed) {
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }

    public class Driver520ModulesRequestGetMemory : Driver520Request {
        public Driver520ModulesRequestGetMemory(int moduleAddress, int page, int shift, int size) {
            this.Code = new CommandCode(CommandsModules.GetMemory);
            // Each header value goes through Convert.ToByte and must fit 0–255 after adjustment,
            // so size can range only from 1 to 256; e.g. size 32 sends 31, and size 0 throws
            // OverflowException.
            this.Data.Add(Convert.ToByte(moduleAddress));
            this.Data.Add(Convert.ToByte(page));
            this.Data.Add(Convert.ToByte(shift));
            this.Data.Add(Convert.ToByte(size - 1));
            // Page, Shift and Size stay on the request because the answer reads Page back to
            // choose the block type.
            this.Page = page;
            this.Shift = shift;
            this.Size = size;
        }

        public int Page { get; private set; }
        public int Shift { get; private set; }
        public int Size { get; private set; }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520ModulesAnswerGetMemory(driver, request, array, length);
        }
    }

    public class Driver520ModulesAnswerGetMemory : Driver520Answer {
        internal Driver520ModulesAnswerGetMemory(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            // ReadedMemoryBlock stays null unless the payload length equals the fixed Size of the
            // block type that Page selects.
            this.ReadedMemoryBlock = null;
            if (this.Parsed) {
                // The request passed in must be a Driver520ModulesRequestGetMemory, since its Page
                // drives the switch below.
                var r = request as Driver520ModulesRequestGetMemory;
                switch (r.Page) {
                    case 0: //Характеристика
                    case 1:
                    case 2:
                    case 3:
                    case 4: {
                            // Pages 0 through 4 share the ModuleRange layout, and the payload is
                            // copied byte by byte into the new block's Bytes.
                            if (this.Data.Length == ModuleRange.Size) {
                                var mr = new ModuleRange();
                                for (int i = 0; i < ModuleRange.Size; i++) {
                                    mr.Bytes[i] = this.Data[i];
                                }
                                this.ReadedMemoryBlock = mr;
                            } else {
                                this.Parsed = false;
                            }
                        }
                        break;
                    case 5: {
                            if (this.Data.Length == ModuleCustomInfo.Size) {
                                var mci = new ModuleCustomInfo();
                                for (int i = 0; i < ModuleCustomInfo.Size; i++) {
                                    mci.Bytes[i] = this.Data[i];
                                }
                                this.ReadedMemoryBlock = mci;
                            } else {
                                this.Parsed = false;
                            }
                        }
                        break;
                    case 6: {
                            if (this.Data.Length == ModuleRangesList.Size) {
                                var mrl = new ModuleRangesList();
                                for (int i = 0; i < ModuleRangesList.Size; i++) {
                                    mrl.Bytes[i] = this.Data[i];
                                }
                                this.ReadedMemoryBlock = mrl;
                            } else {
                                this.Parsed = false;
                            }
                        }
                        break;
                    case 7: {
                            if (this.Data.Length == ModuleInfo.Size) {
                                var mi = new ModuleInfo();
                                for (int i = 0; i < ModuleInfo.Size; i++) {
                                    mi.Bytes[i] = this.Data[i];
                                }
                                this.ReadedMemoryBlock = mi;
                            } else {
                                this.Parsed = false;
                            }
                        }
                        break;
                    // Any page outside 0–7 has no layout here, so the answer is marked unparsed.
                    default:
                        this.Parsed = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Typed as object, so callers must cast to ModuleRange, ModuleCustomInfo, ModuleRangesList
        /// or ModuleInfo according to the page they requested.
        /// </summary>
        public object ReadedMemoryBlock { get; private set; }
    }

    public class Driver520ModulesRequestSetMemory : Driver520Request {
        /// <summary>
        /// This overload writes data.Length - 1 as the length byte, like the ranged overload's
        /// size - 1; a 4-byte array sends 3. An empty array or one longer than 256 bytes throws
        /// OverflowException.
        /// </summary>
        public Driver520ModulesRequestSetMemory(int moduleAddress, int page, int shift, byte[] data) {
            this.Code = new CommandCode(CommandsModules.SetMemory);
            this.Data.Add(Convert.ToByte(moduleAddress));
            this.Data.Add(Convert.ToByte(page));
            this.Data.Add(Convert.ToByte(shift));
            this.Data.Add(Convert.ToByte(data.Length - 1));
            this.Data.AddRange(data);
        }

        /// <summary>
        /// Sends size bytes taken from data starting at offset, with size - 1 as the length byte;
        /// e.g. offset 8 and size 4 send data[8] through data[11] and a length byte of 3. A range
        /// past the end of data throws IndexOutOfRangeException.
        /// </summary>
        public Driver520ModulesRequestSetMemory(int moduleAddress, int page, int shift, byte[] data, int offset, int size) {
            this.Code = new CommandCode(CommandsModules.SetMemory);
            this.Data.Add(Convert.ToByte(moduleAddress));
            this.Data.Add(Convert.ToByte(page));
            this.Data.Add(Convert.ToByte(shift));
            this.Data.Add(Convert.ToByte(size - 1));
            for (int i = 0; i < size; i++) {
                this.Data.Add(data[offset + i]);
            }
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length) {
            return new Driver520ModulesAnswerSetMemory(driver, request, array, length);
        }


    }

    public class Driver520ModulesAnswerSetMemory : Driver520Answer {
        internal Driver520ModulesAnswerSetMemory(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length) {
            if (this.Parsed) {
                // A write is acknowledged with an empty payload, and any returned byte clears
                // Parsed.
                if (this.Data.Length != 0) {
                    this.Parsed = false;
                    return;
                }
            }
        }
    }
}
