/*
 * Holds the single current variable Imeas, limited to milliamperes, and adds a "Point" sub-value
 * to it on construction.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.StandardResistor.Classes
{
    public class Variables
    {
        public Variables()
        {
            Imeas = new Variable(Variable.CurrentId, "Imeas", "Ток", new HartUnits[] { HartUnits.milliamperes });
            Imeas.AddSubValue("Point");
        }
        public Variable Imeas { get; set; }
    }
}
