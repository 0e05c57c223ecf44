/*
 * Holds three integer settings, for decimal digits, damping and window seconds, which the
 * constructor sets to 3, 1 and 1.
 */
using ServiceApplication.Types;


namespace ServiceApplication.Devices.m520.Classes.Options {
    public class GenerationOptions {
        public GenerationOptions() {
            DecimalDigits = 3;
            Damping = 1;
            WindowSeconds = 1;
        }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }
        public int WindowSeconds { get; set; }
    }
}
