/*
 * Holds two calculation settings whose defaults, set in the constructor, are skipping enabled and
 * method number 2.
 */
namespace ServiceApplication.Devices.m518module.Classes.Options
{
    public class CalculationOptions
    {
        public CalculationOptions()
        {
            EnableSkippping = true;
            Method = 2;
        }

        public bool EnableSkippping { get; set; }

        public int Method { get; set; }
    }
}
