/*
 * Declares two layers of a link to the device. IDriver520 works at command level: it opens a path,
 * turns a Driver520Request into a Driver520Answer, and raises events for a lost connection, a
 * caught exception and a failed exchange. ITransportProtocol works at byte level and is
 * disposable. It has Send, WaitAnswer with a timeout, Receive with an out buffer, and Ping, and
 * each of these reports success as a bool.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver.Classes
{
    public interface IDriver520
    {
        event EventHandler OnConnectionLost;

        event EventHandler<ExceptionCatchedEventArgs> ExceptionOccured;
        event EventHandler<ExchangeFailedEventArgs> ExchangeFailed;

        bool Open(string path);
        void Close();
        Driver520Answer Exchange(Driver520Request command);

        bool IsOpen { get; }
    }

    public interface ITransportProtocol : IDisposable
    {
        bool Open(string path);
        void Close();

        bool IsOpen { get; }

        bool Send(byte[] data);
        bool WaitAnswer(int timeout);
        bool Receive(out byte[] data);

        bool Ping();
    }
}
