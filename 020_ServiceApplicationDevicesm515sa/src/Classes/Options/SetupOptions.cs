/*
 * Holds display and timing settings. Their defaults match the same-named values in
 * MonitoringOptions, but the two sections are separate objects and change independently.
 */
using ServiceApplication.Core;


namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    /// <summary>
    /// Represents options for module testing screen
    /// </summary>
    public class SetupOptions
    {
        public int TimeDisplay { get; set; }
        public int TimeInterval { get; set; }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }

        public SetupOptions()
        {
            TimeDisplay = 30;
            TimeInterval = 1;
            DecimalDigits = 3;
            Damping = 1;
        }
    }
}
