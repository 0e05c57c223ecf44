/*
 * Declares a parameterless, void-returning delegate type for the signals-board code.
 */
namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    public delegate void ThreadedMethod();
}
