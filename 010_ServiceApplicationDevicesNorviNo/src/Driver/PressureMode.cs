/*
 * Four pressure modes; None is 0, so a default value means no mode.
 */
namespace ServiceApplication.Devices.NorviNo.Driver {
    public enum PressureMode {
        None, Absolute, Gage, NegGage
    }
}
