/*
 * Defines three internal pressure-direction values: None, Up and Down.
 */
namespace ServiceApplication.Devices.Transducer
{
    internal enum PressureDirection
    {
        None,
        Up,
        Down
    }
}
