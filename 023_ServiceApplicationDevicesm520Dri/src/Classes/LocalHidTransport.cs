/*
 * Implements a transport that frames byte messages into 64-byte HID feature reports for the device
 * opened by Open. Send writes one header report carrying the total length and then numbered data
 * reports of 60 payload bytes each. Receive reads a header the same way and collects the data
 * reports back into one array. All calls go through the single HidDevice created in the
 * constructor, so Open must succeed before Send, WaitAnswer or Receive can work. When a header
 * cannot be written, Send closes the device and reopens it by path through Reconnect.
 */
using System;
using UsbHidLib;

namespace ServiceApplication.Devices.m520.Driver.Classes
{
    public class LocalHidTransport : ITransportProtocol, IDisposable
    {
        /// <summary>
        /// The one device handle for the instance's lifetime; Close and Open reuse it instead of
        /// creating a new one.
        /// </summary>
        HidDevice mHidDevice;
        /// <summary>
        /// Device path kept for Reconnect; empty means no reconnect is pending, and it is filled
        /// from the open device the first time a reconnect happens.
        /// </summary>
        string mPathReserve;

        public LocalHidTransport() : base()
        {
            mHidDevice = new HidDevice();
            mPathReserve = string.Empty;
        }

        public bool Open(string path)
        {
            bool opened = false;
            HidDeviceInfo device = new HidDeviceInfo(path);
            if (device != null)
            {
                opened = mHidDevice.Open(device, false);
                if (opened)
                {
                    // Clearing the reserve after a successful open means the next Reconnect reads
                    // the path afresh from the currently open device. After a failed reopen the
                    // old path is kept and reused.
                    mPathReserve = string.Empty;
                }
            }
            return opened;
        }

        public void Close()
        {
            mHidDevice.Close();
        }

        public bool IsOpen
        {
            get
            {
                return mHidDevice.IsOpen;
            }
        }

        public bool Send(byte[] data)
        {
            bool sent = true;

            // отправляем HEADER
            if (SendHeader(data))
            {
                // HEADER отправлен

                // определяем смещения в массиве data для фрагментов FEATURE DATA
                int fragmentMax, fragmentLast;
                // Fragment count is the length divided by 60, rounded up: 130 bytes gives 2
                // remainder 10, so 3 data reports. An empty array gives 0 fragments, and only the
                // header is sent.
                fragmentMax = Math.DivRem(data.Length, 60, out fragmentLast);
                if (fragmentLast > 0)
                {
                    fragmentMax++;
                }

                // отправляем DATA
                for (int i = 0; i < fragmentMax; i++)
                {
                    // The first failing fragment ends the send with false; the rest are not sent
                    // and no reconnect is attempted here.
                    if (!SendData(data, Convert.ToUInt32(i)))
                    {
                        sent = false;
                        break;
                    }
                }
            }
            else
            {
                // HEADER НЕ отправлен

                sent = false;

                // переподключившись, можно устранить проблему с захватом FEATURE
                Reconnect();
            }

            return sent;
        }

        /// <summary>
        /// Reads only the header report, polling up to timeout milliseconds, and discards the
        /// value. Receive issues its own header read afterwards.
        /// </summary>
        public bool WaitAnswer(int timeout)
        {
            bool received = false;

            // Fragment, присланный от устройства, 
            // не существен нам, поэтому используем повторно другую переменную
            uint fragmentOrLength;

            // Проверяем FEATURE HEADER
            if (ReceiveHeader(timeout, out fragmentOrLength) && fragmentOrLength > 0)
            {
                received = true;
            }

            return received;
        }

        public bool Receive(out byte[] data)
        {
            bool received = true; // считаем по умолчанию, что данные получены
            // The 100 ms limit applies only to polling for the header; each data report is read
            // with a single GetFeature call.
            int timeout = 100;

            data = new byte[0];

            // получение FEATURE HEADER
            uint length;
            // When the header fails or reports zero length, data stays empty and the method
            // returns false.
            received = ReceiveHeader(timeout, out length);
            if (received)
            {
                // FEATURE HEADER получен

                // определяем количество фрагментов данных FEATURE DATA
                int fragmentMax, fragmentLast;
                // Same rounding as in Send: a length of 130 expects fragments 0, 1 and 2.
                fragmentMax = Math.DivRem(Convert.ToInt32(length), 60, out fragmentLast);
                if (fragmentLast > 0)
                {
                    fragmentMax++;
                }

                data = new byte[length];

                // получаем FEATURE DATA
                for (uint fragment = 0; fragment < Convert.ToUInt32(fragmentMax); fragment++)
                {
                    uint fragmentFromReport;
                    byte[] dataFromReport;
                    if (ReceiveData(timeout, out fragmentFromReport, out dataFromReport))
                    {
                        // Fragments must arrive in order 0, 1, 2 and so on. A mismatch stops the
                        // loop with false, leaving data sized to the full length but only partly
                        // filled.
                        if (fragmentFromReport == fragment)
                        {
                            uint shiftInData = fragment * 60;
                            for (uint i = 0; i < 60; i++)
                            {
                                // Caps the copy for the last fragment: with length 130, fragment 2
                                // starts at offset 120 and copies only 10 of its 60 bytes.
                                if (shiftInData + i >= length)
                                {
                                    break;
                                }

                                data[shiftInData + i] = dataFromReport[i];
                            }
                        }
                        else
                        {
                            // не удалось получить данные
                            received = false;
                            break;
                        }
                    }
                    else
                    {
                        // не удалось получить данные
                        received = false;
                        break;
                    }
                }
            }

            return received;
        }

        /// <summary>
        /// Performs no I/O and reports success unconditionally.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        private bool SendHeader(byte[] data)
        {
            bool sent = true;

            // Header layout: byte 0 is 0x02 and bytes 1 to 4 hold the message length, least
            // significant byte first. The remaining bytes stay zero.
            byte[] report = new byte[64];
            uint length = Convert.ToUInt32(data.Length);
            report[0] = 0x02;
            report[1] = Convert.ToByte((length >> 0) & 0xFF);
            report[2] = Convert.ToByte((length >> 8) & 0xFF);
            report[3] = Convert.ToByte((length >> 16) & 0xFF);
            report[4] = Convert.ToByte((length >> 24) & 0xFF);

            if (!mHidDevice.SetFeature(report))
            {
                sent = false;
            }

            return sent;
        }

        private bool SendData(byte[] data, uint fragmentIndex)
        {
            bool sent = true;

            // Data layout: byte 0 is 0x03, bytes 1 to 3 hold a 24-bit fragment index (least
            // significant first), and bytes 4 to 63 carry up to 60 payload bytes starting at index
            // * 60.
            byte[] report = new byte[64];
            report[0] = 0x03;
            report[1] = Convert.ToByte((fragmentIndex >> 0) & 0xFF);
            report[2] = Convert.ToByte((fragmentIndex >> 8) & 0xFF);
            report[3] = Convert.ToByte((fragmentIndex >> 16) & 0xFF);

            // вычисление смещения в массиве data по индексу фрагмента
            uint length = Convert.ToUInt32(data.Length);
            uint shiftInData = fragmentIndex * 60;

            uint i = 4;
            // Stops at the end of the report or the end of data, so a short last fragment leaves
            // the tail of the report zero-filled.
            while (i < 64 && shiftInData < length)
            {
                report[i] = data[shiftInData];
                i++;
                shiftInData++;
            }

            if (!mHidDevice.SetFeature(report))
            {
                sent = false;
            }

            return sent;
        }

        private bool ReceiveHeader(int timeout, out uint length)
        {
            bool received = false;

            byte[] report = new byte[64];
            length = 0;

            // Polls GetFeature until one call succeeds or the deadline passes. The first
            // successful read ends the loop, even if it reports length 0.
            DateTime wait = DateTime.Now.AddMilliseconds(timeout);
            // 0x02
            report[0] = 0x02;
            do
            {
                if (mHidDevice.GetFeature(ref report))
                {
                    // Bytes 1 to 4 are read as a UInt32 via BitConverter; a zero length counts as
                    // nothing received.
                    length = BitConverter.ToUInt32(report, 1);
                    received = (length != 0);
                    break;
                }
            } while (DateTime.Now < wait);

            return received;
        }

        private bool ReceiveData(int timeout, out uint fragmentIndex, out byte[] data)
        {
            bool received = true; // считаем по умолчанию, что данные получены

            byte[] report = new byte[64];
            data = new byte[64];
            fragmentIndex = 0;

            // 0x03
            report[0] = 0x03;
            if (mHidDevice.GetFeature(ref report))
            {
                // Rebuilds the 24-bit fragment index from bytes 1 to 3, least significant first,
                // mirroring SendData.
                fragmentIndex = Convert.ToUInt32((report[1] | (report[2] << 8) | (report[3] << 16)));

                int j = 0;
                // Copies report bytes 4 to 63 into data[0..59]; the last four bytes of the 64-byte
                // result are never written.
                for (int i = 4; i < 64; i++)
                {
                    data[j++] = report[i];
                }
            }
            else
            {
                received = false;
            }

            return received;
        }

        private void Reconnect()
        {
            // Remembers the path only if none is pending, so repeated failed reconnects keep
            // retrying the same path.
            if (mPathReserve == string.Empty)
            {
                mPathReserve = mHidDevice.Info.Path;
            }
            Close();
            Open(mPathReserve);
        }

        /// <summary>
        /// Dispose only closes the device; the instance can still be reopened with Open afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
    }
}
