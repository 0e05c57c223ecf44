/*
 * Two plain option holders whose parameterless constructors fill every property with a default, so
 * a new instance is usable without further setup. They hold no logic and share no state, and
 * callers read and overwrite the properties directly. Both carry DecimalDigits, Damping and
 * TimeDisplay. VerifyOptions adds Temperature, while HermTestOptions adds Limit and TestLength.
 */
namespace ServiceApplication.Devices.m518module.Classes.Options
{
    //==============================================================================
    public class VerifyOptions
    {
        public VerifyOptions()
        {
            DecimalDigits = 3;
            Damping = 1;
            Temperature = 20;
            TimeDisplay = 30;
        }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }
        public double Temperature { get; set; }
        public int TimeDisplay { get; set; }
    }
    //==============================================================================
    public class HermTestOptions
    {
        public HermTestOptions()
        {
            Limit = 0.001;
            DecimalDigits = 3;
            Damping = 1;
            TimeDisplay = 30;
            TestLength = 120;
        }
        public double Limit { get; set; }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }
        public int TimeDisplay { get; set; }
        public int TestLength { get; set; }
    }
    //==============================================================================
}
