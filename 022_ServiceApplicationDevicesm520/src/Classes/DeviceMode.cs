/*
 * Lists the device modes: undefined, pressure calibrator and bootloader.
 */
namespace ServiceApplication.Devices.m520.Classes
{
    public enum DeviceMode
    {
        Undefined,
        PressureCalibrator, Bootloader,
    }
}
