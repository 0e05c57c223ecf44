/*
 * Declares a delegate type for parameterless methods that return nothing.
 */
namespace ServiceApplication.Devices.m520.Classes
{
    public delegate void ThreadedMethod();
}
