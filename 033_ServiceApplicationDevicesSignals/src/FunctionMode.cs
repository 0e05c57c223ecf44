/*
 * Function modes: None is 0, then Umeas, Imeas, Ugen and Igen take 1 to 4.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public enum FunctionMode
    {
        None = 0x00,
        Umeas,
        Imeas,
        Ugen,
        Igen,
    }
}
