/*
 * Setup view settings: TimeDisplay 30, DecimalDigits 3, Damping 1 by default.
 */
namespace ServiceApplication.Devices.m518module.Classes.Options {
    public class SetupOptions {
        public SetupOptions() {
            TimeDisplay = 30;
            DecimalDigits = 3;
            Damping = 1;
        }

        public int TimeDisplay { get; set; }

        public int DecimalDigits { get; set; }

        public int Damping { get; set; }
    }
}
