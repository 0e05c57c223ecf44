/*
 * Keeps a process-wide registry of open serial ports keyed by integer ids, and offers static
 * helpers for listing and parsing port names. Open creates and opens a PortUsbUart and registers
 * it under the next id. Exchange, Send, Close and the timeout setters then find the port by that
 * id. Every instance method holds the same lock, so an Exchange blocks other calls for its whole
 * read. Before opening a port, any registered open port with the same name is closed but kept
 * registered, and its id reopens the port on its next Exchange or Send.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using System.Text.RegularExpressions;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Types
{
    public class SerialPorts
    {
        /// <summary>
        /// Returns the one instance held by SerialPortCreator. The constructor is protected, so
        /// outside code goes through here.
        /// </summary>
        public static SerialPorts Instance
        {
            get { return SerialPortCreator.Instance; }
        }

        protected SerialPorts()
        {
            mLocker = new Object();

            mPortsList = new Dictionary<int, PortUsbUart>();
            mLastId = 0;
        }

        public bool Open(out int portid, string portname, int baudrate, int databits, System.IO.Ports.Parity parity, System.IO.Ports.StopBits stopbits)
        {
            bool result = false;
            // The id stays -1 unless the port really opens.
            portid = -1;
            lock (mLocker)
            {
                // Other ids on this name are closed but stay in the dictionary, so IsOpen still
                // reports them.
                foreach (var pair in mPortsList)
                {
                    PortUsbUart port = pair.Value;
                    if (port.PortName == portname && port.IsOpen)
                        port.Close();
                }
                PortUsbUart serialPort = new PortUsbUart(portname, baudrate, parity, databits, stopbits);
                // These 500 ms defaults last until SetReadTimeOut, SetWriteTimeOut or Exchange
                // change them.
                serialPort.ReadTimeout = 500;
                serialPort.WriteTimeout = 500;
                try
                {
                    // IO and access errors are swallowed and other errors are logged. In every
                    // case, a failure shows up only as IsOpen being false below.
                    serialPort.Open();
                }
                catch (System.IO.IOException)
                {
                   
                }
                catch (System.UnauthorizedAccessException)
                {
                    
                }
                catch (Exception exc)
                {
                        EventLogger.Instance.Log(exc);
                }

                
                // Ids only grow and are never reused. Example: the first Open gets 1, and after
                // Close(1) the next Open gets 2.
                if (serialPort.IsOpen)
                {
                    mLastId++;
                    mPortsList.Add(mLastId, serialPort);
                    portid = mLastId;
                    result = true;
                }

            }
            return result;
        }

        public bool Close(int portid)
        {
            bool result = false;
            lock (mLocker)
            {
                // Returns false for an unknown id, and also when the port is still open after
                // Close, in which case it stays registered.
                if (mPortsList.ContainsKey(portid))
                {
                    PortUsbUart port = mPortsList[portid];
                    port.Close();
                    if (!port.IsOpen)
                    {
                        mPortsList.Remove(portid);
                        port.Dispose();
                        result = true;
                    }

                }

            }
            return result;
        }

        /// <summary>
        /// Reports registration only. A port closed by a later Open on the same name still gives
        /// true.
        /// </summary>
        public bool IsOpen(int portid)
        {
            bool result = false;
            lock (mLocker)
            {
                if (mPortsList.ContainsKey(portid))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Gives the reply one second to start.
        /// </summary>
        public bool Exchange(int portId, byte[] sendBuffer, int timewait, ref byte[] recvBuffer, out int received)
        {
            return Exchange(portId, sendBuffer, 1000, timewait, ref recvBuffer, out received);
        }

        /// <summary>
        /// Purges pending data, writes sendBuffer, then waits waitingForStart ms for the first
        /// byte. It then reads 16-byte chunks until no byte arrives within waitForEnd ms. The
        /// caller's recvBuffer must hold the whole reply.
        /// </summary>
        public bool Exchange(int portId, byte[] sendBuffer, int waitingForStart, int waitForEnd, ref byte[] recvBuffer, out int received)
        {

            bool result = false;
            received = -1;
            lock (mLocker)
            {
                try
                {
                    // An unknown id returns false with received still -1.
                    if (mPortsList.ContainsKey(portId))
                    {
                        PortUsbUart serialPort = mPortsList[portId];
                        bool isOpen = serialPort.IsOpen;
                        // Reopening first closes any other registered port holding the same name,
                        // as Open does.
                        if (!isOpen)
                        {
                            foreach (var pair in mPortsList)
                            {
                                PortUsbUart port = pair.Value;
                                if (port.PortName == serialPort.PortName && port.IsOpen)
                                    port.Close();
                            }
                            serialPort.Open();
                            isOpen = serialPort.IsOpen;
                        }
                        if (isOpen)
                        {
                            // Emptying both buffers and reading leftovers means the reply holds
                            // only bytes that arrive after the write.
                            serialPort.DiscardInBuffer();
                            serialPort.DiscardOutBuffer();
                            if (serialPort.BytesToRead > 0)
                                serialPort.ReadExisting();
                            // This timeout stays on the port after return. It is waitForEnd if a
                            // first byte came, else waitingForStart.
                            serialPort.ReadTimeout = waitingForStart;
                            serialPort.Write(sendBuffer, 0, sendBuffer.Length);
                            int rb = 0;
                            try
                            {
                                // If no byte arrives within waitingForStart, the TimeoutException
                                // is caught below, leaving received at -1 and the result false.
                                int b = serialPort.ReadByte();
                                serialPort.ReadTimeout = waitForEnd;
                                recvBuffer[rb++] = Convert.ToByte(b);
                                try
                                {
                                    
                                        byte[] buffer = new Byte[16];
                                    // The loop ends only by an exception, normally a
                                    // TimeoutException after a gap of waitForEnd ms.
                                    while (true)
                                    {
                                        int number = serialPort.Read(buffer, 0, 16);
                                        for (int i = 0; i < number; i++)
                                        {
                                            recvBuffer[rb++] = buffer[i];
                                        }
                                    }
                                }
                                catch (TimeoutException)
                                {
                                }
                                finally
                                {
                                    // Runs for every exit from the loop. If recvBuffer overflows,
                                    // the error still reaches the outer catch, so received keeps
                                    // the stored count but the result becomes false.
                                    received = rb;
                                    result = rb > 0;
                                }
                            }
                            catch (TimeoutException)
                            {
                            }
                        }
                    }
                }
                catch
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Purges and reopens like Exchange, but only writes and reads nothing back. It returns
        /// true once Write completes.
        /// </summary>
        public bool Send(int portId, byte[] sendBuffer)
        {
            bool result = false;
            lock (mLocker)
            {
                try
                {
                    if (mPortsList.ContainsKey(portId))
                    {
                        PortUsbUart serialPort = mPortsList[portId];
                        bool isOpen = serialPort.IsOpen;
                        if (!isOpen)
                        {
                            foreach (var pair in mPortsList)
                            {
                                PortUsbUart port = pair.Value;
                                if (port.PortName == serialPort.PortName && port.IsOpen)
                                    port.Close();
                            }
                            serialPort.Open();
                            isOpen = serialPort.IsOpen;
                        }
                        if (isOpen)
                        {
                            serialPort.DiscardInBuffer();
                            serialPort.DiscardOutBuffer();
                            if (serialPort.BytesToRead > 0)
                                serialPort.ReadExisting();
                            serialPort.Write(sendBuffer, 0, sendBuffer.Length);
                            result = true;
                        }
                    }
                }
                catch 
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true only for a registered id. Exchange overwrites ReadTimeout on each call
        /// anyway.
        /// </summary>
        public bool SetReadTimeOut(int portid, int ms)
        {
            bool result = false;
            lock (mLocker)
            {
                if (mPortsList.ContainsKey(portid))
                {
                    mPortsList[portid].ReadTimeout = ms;
                    result = true;
                }
            }
            return result;
        }

        public bool SetWriteTimeOut(int portid, int ms)
        {
            bool result = false;
            lock (mLocker)
            {
                if (mPortsList.ContainsKey(portid))
                {
                    mPortsList[portid].WriteTimeout = ms;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// On Unix, returns the raw names. On Windows, it lists Plug and Play entities of one
        /// device class through WMI. It keeps a display name only when its bracketed text matches a
        /// port reported by SerialPort.GetPortNames.
        /// </summary>
        public static string[] GetSerialPortNames()
        {
            List<string> portNames = new List<string>();
            try
            {
            if (AppOptions.IsUnix)
                portNames.AddRange(SerialPort.GetPortNames());
            else
            {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where ClassGuid = '{4D36E978-E325-11CE-BFC1-08002BE10318}'");
                ManagementObjectCollection coll = searcher.Get();
                List<string> keysPorts = new List<string>();
                keysPorts.AddRange(SerialPort.GetPortNames());
                // Rewrites any name containing "com" plus digits as "COM" plus those digits, e.g.
                // "com12" becomes "COM12". Other names stay as they are.
                Regex portNumberRegex = new Regex(@"(?<=com)\d*", RegexOptions.IgnoreCase);
                for (int i = 0; i < keysPorts.Count; i++)
                    if (portNumberRegex.IsMatch(keysPorts[i]))
                        keysPorts[i] = "COM" + portNumberRegex.Match(keysPorts[i]).Value;

                foreach (object obj in coll)
                    if (obj is ManagementObject)
                    {
                        ManagementObject mobj = (ManagementObject)obj;
                        string strName = Convert.ToString(mobj["Name"]);
                        // Takes the text between the first '(' and the next ')', e.g. "USB Serial
                        // Port (COM4)" gives "COM4", which must be among the normalized names.
                        if (strName.Contains("(") && strName.Contains(")"))
                        {
                            int index1 = strName.IndexOf('(');
                            int index2 = strName.IndexOf(')', index1);
                            string portNumber = strName.Substring(index1 + 1, index2 - index1 - 1);
                            if (keysPorts.Contains(portNumber))
                                portNames.Add(strName);
                        }
                    }
                }
                catch
                {
                    // If WMI fails, it falls back to the raw names wrapped in a fixed label with
                    // the name in brackets, so ExtractComPortName can still recover them.
                    portNames.Clear();
                    portNames.AddRange(System.IO.Ports.SerialPort.GetPortNames());
                    for (int i = 0; i < portNames.Count; i++)
                        portNames[i] = String.Format("Последовательный порт ({0})", portNames[i]);
                }
            }
            }
            catch(Exception e)
            {
                // Logs the error and returns whatever was collected, possibly an empty array.
                EventLogger.Instance.Log(e);
            }
            return portNames.ToArray();
        }  

        public static string ExtractComPortName(string portName)
        {
            // Example: "Port (COM7)" gives "COM7". A string without a bracketed COM name is
            // returned unchanged.
            Regex portRegex = new Regex(@"(?<=\()com\d*(?=\))", RegexOptions.IgnoreCase);
            if (portRegex.IsMatch(portName))
            {
                Match match = portRegex.Match(portName);
                portName = match.Value;
            }
            return portName;
        }

        public static string ExtractFromBrackets(string value)
        {
            // The greedy match runs from the first '(' to the last ')', so "A (b) (c)" gives "b)
            // (c".
            Regex portRegex = new Regex(@"(?<=\().*(?=\))", RegexOptions.IgnoreCase);
            if (portRegex.IsMatch(value))
            {
                Match match = portRegex.Match(value);
                value = match.Value;
            }
            return value;
        }

        public static uint ExtractPortNumber(string portNameLine)
        {
            // Example: "Port (COM12)" gives 12. A string without "com" followed by digits gives 0.
            Regex portRegex = new Regex(@"(?<=com)\d+", RegexOptions.IgnoreCase);
            uint portNumber = 0;
            if (portRegex.IsMatch(portNameLine))
            {
                portNumber = uint.Parse(portRegex.Match(portNameLine).Value);
            }
            return portNumber;
        }        
       
        /// <summary>
        /// True when either the full string or the COM name pulled from its brackets is listed
        /// exactly.
        /// </summary>
        public static bool IsSerialPortPresent(string portName)
        {
            List<string> portNames = new List<string>();
            portNames.AddRange(SerialPort.GetPortNames());

            return portNames.Contains(portName) || portNames.Contains(ExtractComPortName(portName));
        }

        /// <summary>
        /// Example: "COM5 : 3" gives switchPort "COM5", channel 3 and true. With a non-numeric
        /// channel, switchPort already holds the prefix, while channel stays 0 and the result is
        /// false.
        /// </summary>
        public static bool ExtractSwitchAndChannel(string portName, out string switchPort, out int channel)
        {
            bool result = false;
            switchPort = portName;
            channel = 0;
            try
            {
                if (portName.Contains(" : "))
                {
                    switchPort = portName.Substring(0, portName.IndexOf(" : "));
                    channel = Convert.ToInt32(portName.Substring(portName.IndexOf(" : ") + 3));
                    result = true;
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Private class. Mechanism of ThreadSafe Singleton with instance initialization constructor.
        /// </summary>
        private sealed class SerialPortCreator
        {
            /// <summary>
            /// A static readonly field of a nested class is created once by the runtime's type
            /// initializer, the first time Instance is read.
            /// </summary>
            private static readonly SerialPorts mInstance = new SerialPorts();

            public static SerialPorts Instance
            {
                get { return mInstance; }
            }
        }

        private Object mLocker;
        private Dictionary<int, PortUsbUart> mPortsList;
        /// <summary>
        /// The last id handed out. It only increases.
        /// </summary>
        private int mLastId;

    }
}
