// Stand-in for: the SerialPort.DataReceived event under Mono.
//
// Mono's System.IO.Ports.SerialPort accepts DataReceived handlers but never raises the event
// (nothing calls its internal OnDataReceived), so drivers that collect replies in that handler
// (009 AgilentDriver, 010 NORVINOdriver, 019 M514Driver) wait for ever. Start(port), called right
// after port.Open(), runs one background thread per open port that does what the .NET event
// thread does: when bytes are waiting it calls the port's own OnDataReceived, which runs the
// handlers the driver attached. The thread ends when the port is closed. On .NET Framework the
// event works and Start does nothing.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace MonoSerialEvents
{
    public static class DataReceivedPump
    {
        private static readonly bool sIsMono = Type.GetType("Mono.Runtime") != null;
        private static readonly MethodInfo sRaise = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
        private static readonly Dictionary<SerialPort, Thread> sPumps = new Dictionary<SerialPort, Thread>();

        public static void Start(SerialPort port)
        {
            if (!sIsMono || sRaise == null)
                return;
            lock (sPumps)
            {
                Thread pump;
                // A pump of an earlier open of the same port may still be finishing; it goes on
                // serving the port, so a quick close and re-open never runs two.
                if (sPumps.TryGetValue(port, out pump) && pump.IsAlive)
                    return;
                pump = new Thread(() => Run(port)) { IsBackground = true, Name = "DataReceived " + port.PortName };
                sPumps[port] = pump;
                pump.Start();
            }
        }

        private static void Run(SerialPort port)
        {
            var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { SerialData.Chars }, null);
            int leftOver = 0;
            try
            {
                while (port.IsOpen)
                {
                    int waiting = port.BytesToRead;
                    // Raised again only when more bytes came than a handler left unread.
                    if (waiting > 0 && waiting != leftOver)
                    {
                        try
                        {
                            sRaise.Invoke(port, new object[] { args });
                        }
                        catch (TargetInvocationException)
                        {
                        }
                        leftOver = port.IsOpen ? port.BytesToRead : 0;
                    }
                    else
                    {
                        if (waiting == 0)
                            leftOver = 0;
                        Thread.Sleep(5);
                    }
                }
            }
            catch (Exception)
            {
                // The port was closed under the pump (BytesToRead throws then).
            }
            finally
            {
                lock (sPumps)
                {
                    Thread pump;
                    if (sPumps.TryGetValue(port, out pump) && pump == Thread.CurrentThread)
                        sPumps.Remove(port);
                }
                // Re-opened while this pump was leaving: Start saw it alive and left the port to it.
                if (port.IsOpen)
                    Start(port);
            }
        }
    }
}
