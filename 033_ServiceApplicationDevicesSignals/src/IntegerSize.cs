/*
 * Integer sizes whose values are their bit widths, 8 and 16.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public enum IntegerSize
    {
        uint8_t = 8,
        uint16_t = 16,
    }
}
