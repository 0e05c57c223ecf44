/*
 * Device modes: Undefined is pinned to 0, and SignalsBoard follows as 1.
 */
namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    public enum DeviceMode
    {
        Undefined = 0,

        SignalsBoard,
    }
}
