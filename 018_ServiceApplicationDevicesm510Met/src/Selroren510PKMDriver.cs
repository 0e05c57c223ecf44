/*
 * Declares the native calibrator API and the result codes it returns. Selroren510PKM creates one
 * handle with CreateDeviceManagerHandle, passes it to the setter, port and measurement functions,
 * and frees it with ReleaseDeviceManagerHandle. The other functions report their outcome as a
 * FunctionResultTypes value, which MethodResponse turns into flags and a description.
 */
using System;
using System.Runtime.InteropServices;

namespace ServiceApplication.Devices.m510.MetrologyPart
{
    /// <summary>
    /// Members have no explicit values, so they marshal as 0 through 6 in declaration order, with
    /// Success as 0; inserting or reordering members changes which native code maps to which
    /// member. Every member needs a Description, because MethodResponse converts each result to
    /// text.
    /// </summary>
    internal enum FunctionResultTypes : uint
    {
        [System.ComponentModel.Description("Операция выполнена успешно.")]
        Success,
        [System.ComponentModel.Description("Некорректное значение дескриптора объекта, управляющего калибратором.")]
        InvalidHandle,
        [System.ComponentModel.Description("Невозможно открыть указанный порт.")]
        ComPortError,
        [System.ComponentModel.Description("С калибратором отсутствует соединение.")]
        ConnectionError,
        [System.ComponentModel.Description("Cерийный ключ программного обеспечения калибратора не найден или указан неверно.")]
        IncorrectSerialKey,
        [System.ComponentModel.Description("Не выполнена инициализация блока измерения или воспроизведения.")]
        ModuleNotConfigured,
        [System.ComponentModel.Description("Некорректное значение одного из агрументов функции.")]
        InvalidArgument
    }

    /// <summary>
    /// Platform Invoke declarations for Selroren510PKM.dll. Every call except create and release
    /// takes the handle from CreateDeviceManagerHandle.
    /// </summary>
    internal static class Selroren510PKMDriver
    {
        public const UInt32 SELROREN_510_PKM_SOFTWARE_SERIAL_LENGTH = 25;
        

        /// <summary>
        /// Returns a raw pointer and no result code, so creation cannot report a
        /// FunctionResultTypes value.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "CreateSelroren510PKM")]
        public static extern IntPtr CreateDeviceManagerHandle();
        
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMSetComPortNo")]
        public static extern FunctionResultTypes SetComPortNumber(
            IntPtr deviceManagerHandle,
            UInt32 comPortNumber);

        /// <summary>
        /// With CharSet.Ansi the string is marshalled as a null-terminated ANSI string; the wrapper
        /// passes the key after stripping it to letters and digits.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMSetSerialNo")]
        public static extern FunctionResultTypes SetSerialNumber(
            IntPtr deviceManagerHandle,
            String serialNumber);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMOpenPort")]
        public static extern FunctionResultTypes OpenPort(
            IntPtr deviceManagerHandle);

        /// <summary>
        /// Selroren510PKM.Connect decides success from this call, not from OpenPort.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMCheckConnection")]
        public static extern FunctionResultTypes CheckConnection(
            IntPtr deviceManagerHandle);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMClosePort")]
        public static extern FunctionResultTypes ClosePort(
            IntPtr deviceManagerHandle);

        /// <summary>
        /// Returns void, so a release reports nothing, and the handle must not be passed to any
        /// call afterwards.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "ReleaseSelroren510PKM")]
        public static extern void ReleaseDeviceManagerHandle(
            IntPtr deviceManagerHandle);

        /// <summary>
        /// A bool out parameter marshals by default as a four-byte Win32 BOOL, so the native side
        /// writes a 32-bit value.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMGetIsPortOpen")]
        public static extern FunctionResultTypes GetIsPortOpen(
            IntPtr deviceManagerHandle,
            out bool isPortOpen);

        /// <summary>
        /// The three measure functions share one shape: a self-calibration flag, a subrange passed
        /// as its uint value, then the reading and an overload flag written back. The wrapper keeps
        /// only the reading and the result code.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMMeasureCurrent")]
        public static extern FunctionResultTypes MeasureCurrent(
            IntPtr deviceManagerHandle,
            bool isSelfCalibrate,
            CurrentSubrangeTypes currentSubrange,
            out double current,
            out bool isOverload);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMMeasureVoltage")]
        public static extern FunctionResultTypes MeasureVoltage(
            IntPtr deviceManagerHandle,
            bool isSelfCalibrate,
            VoltageSubrangeTypes voltageSubrange,
            out double voltage,
            out bool isOverload);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMMeasureResistance")]
        public static extern FunctionResultTypes MeasureResistance(
            IntPtr deviceManagerHandle,
            bool isSelfCalibrate,
            ResistanceSubrangeTypes resistanceSubrange,
            out double resistance,
            out bool isOverload);

        /// <summary>
        /// Reports how many fractional digits the given subrange supports; the wrapper passes this
        /// count to Math.Round.
        /// </summary>
        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMGetCurrentMeasureDecimalCount")]
        public static extern FunctionResultTypes GetCurrentMeasureDecimalCount(
            IntPtr deviceManagerHandle,
            CurrentSubrangeTypes currentSubrange,
            out UInt32 value);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMGetVoltageMeasureDecimalCount")]
        public static extern FunctionResultTypes GetVoltageMeasureDecimalCount(
            IntPtr deviceManagerHandle,
            VoltageSubrangeTypes voltageSubrange,
            out UInt32 value);

        [DllImport("Selroren510PKM.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "PKMGetResistanceMeasureDecimalCount")]
        public static extern FunctionResultTypes GetResistanceMeasureDecimalCount(
            IntPtr deviceManagerHandle,
            ResistanceSubrangeTypes resistanceSubrange,
            out UInt32 value);
    }
}
