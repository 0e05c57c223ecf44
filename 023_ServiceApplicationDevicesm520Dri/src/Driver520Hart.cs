/*
 * Defines request and answer pairs for HART commands sent to the device: zeroing the PV, setting
 * the range, and loop-current test, zero and calibration. Every request starts its payload with a
 * five-byte device address taken from the UInt64 argument, then appends its values. The matching
 * answer expects an empty acknowledgement and clears Parsed if any payload comes back.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Devices.m520.Driver
{
    // Установка текущего выходного сигнала, равным pv, как 0%
    public class Driver520HartRequestSetPVZero : Driver520Request
    {
        public Driver520HartRequestSetPVZero(UInt64 hartAddress)
            : base()
        {
            Code = new CommandCode(CommandsHart.SetPVZero);

            // Keeps only the five low-order bytes of the address and sends them most significant
            // first on a little-endian host. For example, 0x1122334455 goes out as 11 22 33 44 55,
            // and any bits above 40 are dropped.
            byte[] address = BitConverter.GetBytes(hartAddress);
            Data.Add(address[4]);
            Data.Add(address[3]);
            Data.Add(address[2]);
            Data.Add(address[1]);
            Data.Add(address[0]);
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520HartAnswerSetPVZero(driver, request, array, length);
        }
    }

    public class Driver520HartAnswerSetPVZero : Driver520Answer
    {
        internal Driver520HartAnswerSetPVZero(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Success is an empty reply; any returned data marks the answer as not parsed.
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    public class Driver520HartRequestSetRange : Driver520Request
    {
        public Driver520HartRequestSetRange(UInt64 hartAddress, float urv, float lrv, UInt32 units)
            : base()
        {
            Code = new CommandCode(CommandsHart.SetRange);

            byte[] address = BitConverter.GetBytes(hartAddress);
            Data.Add(address[4]);
            Data.Add(address[3]);
            Data.Add(address[2]);
            Data.Add(address[1]);
            Data.Add(address[0]);
            // Payload after the address: URV float, LRV float, then one units byte, 14 bytes in
            // all.
            Data.AddRange(BitConverter.GetBytes(urv));
            Data.AddRange(BitConverter.GetBytes(lrv));
            // Convert.ToByte throws OverflowException for units above 255, so the request is never
            // built with a truncated value.
            Data.Add(Convert.ToByte(units));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520HartAnswerSetRange(driver, request, array, length);
        }
    }

    public class Driver520HartAnswerSetRange : Driver520Answer
    {
        internal Driver520HartAnswerSetRange(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Success is an empty reply, as for every HART command here.
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    // Установка ручного режима
    public class Driver520HartRequestSetLoopTest : Driver520Request
    {
        public Driver520HartRequestSetLoopTest(UInt64 hartAddress, float current)
            : base()
        {
            // Payload is the address followed by the four-byte float current, 9 bytes in all; the
            // zero and calibrate requests use the same layout.
            Code = new CommandCode(CommandsHart.SetLoopTest);

            byte[] address = BitConverter.GetBytes(hartAddress);
            Data.Add(address[4]);
            Data.Add(address[3]);
            Data.Add(address[2]);
            Data.Add(address[1]);
            Data.Add(address[0]);
            Data.AddRange(BitConverter.GetBytes(current));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520HartAnswerSetLoopTest(driver, request, array, length);
        }
    }

    public class Driver520HartAnswerSetLoopTest : Driver520Answer
    {
        internal Driver520HartAnswerSetLoopTest(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    // Установка нижнего значения выходного сигнала
    public class Driver520HartRequestSetLoopZero : Driver520Request
    {
        public Driver520HartRequestSetLoopZero(UInt64 hartAddress, float current)
            : base()
        {
            // Same address-plus-current layout as the loop test, under a different command code.
            Code = new CommandCode(CommandsHart.SetLoopZero);

            byte[] address = BitConverter.GetBytes(hartAddress);
            Data.Add(address[4]);
            Data.Add(address[3]);
            Data.Add(address[2]);
            Data.Add(address[1]);
            Data.Add(address[0]);
            Data.AddRange(BitConverter.GetBytes(current));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520HartAnswerSetLoopZero(driver, request, array, length);
        }
    }

    public class Driver520HartAnswerSetLoopZero : Driver520Answer
    {
        internal Driver520HartAnswerSetLoopZero(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }

    // Установка верхнего значения выходного сигнала
    public class Driver520HartRequestSetLoopCalibrate : Driver520Request
    {
        public Driver520HartRequestSetLoopCalibrate(UInt64 hartAddress, float current)
            : base()
        {
            // Same address-plus-current layout, under the calibrate command code.
            Code = new CommandCode(CommandsHart.SetLoopCalibrate);

            byte[] address = BitConverter.GetBytes(hartAddress);
            Data.Add(address[4]);
            Data.Add(address[3]);
            Data.Add(address[2]);
            Data.Add(address[1]);
            Data.Add(address[0]);
            Data.AddRange(BitConverter.GetBytes(current));
        }

        internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520HartAnswerSetLoopCalibrate(driver, request, array, length);
        }
    }

    public class Driver520HartAnswerSetLoopCalibrate : Driver520Answer
    {
        internal Driver520HartAnswerSetLoopCalibrate(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed && Data.Length != 0)
            {
                Parsed = false;
            }
        }
    }
}
