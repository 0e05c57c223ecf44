/*
 * Exposes one SerialPort through a read-only Port property; the type is marked Obsolete, so each
 * use of it draws a warning.
 */
using System.IO.Ports;
using System;

namespace ServiceApplication.Types
{
    [Obsolete("Интерфейс ServiceApplication.Types.ISerialPort устарел. Реализован синглетон в классе SerialPorts для обмена по последовательному порту с возможностью одновременного доступа.")]
    public interface ISerialPort
    {
        SerialPort Port { get; }
    }
}
