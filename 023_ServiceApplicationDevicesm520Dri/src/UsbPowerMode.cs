/*
 * USB power modes: 0 is self-powered, and 1 to 3 are rising current limits.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum UsbPowerMode
  {
    SelfPowered = 0,
    Usb100mA = 1,
    Usb250mA = 2,
    Usb400mA = 3,
  }
}
