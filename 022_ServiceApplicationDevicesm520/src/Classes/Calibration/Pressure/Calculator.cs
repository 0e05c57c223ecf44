/*
 * Declares only two private integer code bounds, a minimum of 500000 and a maximum of 16267216, in
 * a static class that has no other members.
 */
using System.Diagnostics.CodeAnalysis;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.Classes.Calibration.Pressure
{
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    public static class Calculator
    {
        private const int MinimumCode = 500000;
        private const int MaximumCode = 16267216;
    }
}
