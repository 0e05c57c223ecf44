// Stand-in for UsbHidLib (HidDevice, HidDeviceInfo), the USB HID library the 520 calibrator driver
// (023 LocalHidTransport) uses. No registry serves it and no HID device exists on this machine, so
// a "HID device" here is a simulated one (stubs/Sim520/sim520.py) reached on this machine only:
// it listens on a loopback TCP port and publishes a node file in the device folder
// (USBHID_DIR, default /tmp/usbhid) with the lines port=, product=, serial=. The node file's path is
// the device path. Feature reports travel over the socket: the host sends 'S' or 'G' and the
// 64-byte report (report id in byte 0); the device answers one byte (1 = done, 0 = refused) and,
// for 'G', the 64-byte report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace UsbHidLib
{
    /// <summary>
    /// Описание HID-устройства: путь, имя изделия и серийный номер USB.
    /// </summary>
    [Serializable]
    public class HidDeviceInfo
    {
        public HidDeviceInfo(string path)
        {
            Path = path;
            Product = string.Empty;
            SerialNumber = string.Empty;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq < 0) continue;
                    string key = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    if (key == "port") Port = int.Parse(value);
                    else if (key == "product") Product = value;
                    else if (key == "serial") SerialNumber = value;
                }
            }
        }

        public string Path { get; private set; }
        public string Product { get; private set; }
        public string SerialNumber { get; private set; }
        internal int Port { get; private set; }

        /// <summary>
        /// Папка, в которой устройства этой машины публикуют свои узлы.
        /// </summary>
        public static string DevicesFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("USBHID_DIR");
                return string.IsNullOrEmpty(dir) ? "/tmp/usbhid" : dir;
            }
        }

        /// <summary>
        /// Перечень подключенных HID-устройств.
        /// </summary>
        public static HidDeviceInfo[] GetDevices()
        {
            var list = new List<HidDeviceInfo>();
            if (Directory.Exists(DevicesFolder))
            {
                foreach (string path in Directory.GetFiles(DevicesFolder, "*.hid"))
                {
                    var info = new HidDeviceInfo(path);
                    if (info.Port > 0)
                        list.Add(info);
                }
            }
            list.Sort((a, b) => string.CompareOrdinal(a.Path, b.Path));
            return list.ToArray();
        }
    }

    /// <summary>
    /// Открытое HID-устройство: обмен отчётами FEATURE по 64 байта.
    /// </summary>
    public class HidDevice
    {
        private TcpClient mClient;
        private NetworkStream mStream;
        private readonly object mLock = new object();

        public HidDeviceInfo Info { get; private set; }

        public bool IsOpen
        {
            get { return mStream != null; }
        }

        public bool Open(HidDeviceInfo info, bool exclusive)
        {
            Close();
            Info = info;
            if (info == null || info.Port <= 0)
                return false;
            try
            {
                var client = new TcpClient();
                client.Connect(IPAddress.Loopback, info.Port);
                client.NoDelay = true;
                client.ReceiveTimeout = 2000;
                client.SendTimeout = 2000;
                mClient = client;
                mStream = client.GetStream();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Close()
        {
            lock (mLock)
            {
                if (mStream != null)
                    mStream.Dispose();
                if (mClient != null)
                    mClient.Close();
                mStream = null;
                mClient = null;
            }
        }

        public bool SetFeature(byte[] report)
        {
            byte[] answer;
            return Transfer((byte)'S', report, out answer);
        }

        public bool GetFeature(ref byte[] report)
        {
            byte[] answer;
            if (!Transfer((byte)'G', report, out answer))
                return false;
            Array.Copy(answer, report, Math.Min(report.Length, answer.Length));
            return true;
        }

        private bool Transfer(byte op, byte[] report, out byte[] answer)
        {
            answer = new byte[64];
            lock (mLock)
            {
                if (mStream == null)
                    return false;
                try
                {
                    byte[] packet = new byte[65];
                    packet[0] = op;
                    Array.Copy(report, 0, packet, 1, Math.Min(64, report.Length));
                    mStream.Write(packet, 0, packet.Length);
                    byte[] status = ReadExactly(1);
                    if (op == (byte)'G' && status[0] == 1)
                        answer = ReadExactly(64);
                    return status[0] == 1;
                }
                catch (IOException)
                {
                    // устройство отключено
                    mStream.Dispose();
                    mClient.Close();
                    mStream = null;
                    mClient = null;
                    return false;
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = mStream.Read(buffer, done, count - done);
                if (n <= 0)
                    throw new IOException("HID device closed");
                done += n;
            }
            return buffer;
        }
    }
}
