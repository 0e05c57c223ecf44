/*
 * Builds two measurement variables, each with named sub-values and display parameters, and exposes
 * them both individually and as a pair. The constructor fills in the sub-values, then points
 * Target at Pmeas as the default. TargetVars returns both variables in a fixed order.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes
{
    public class Variables
    {
        public Variables()
        {
            SubValue subValue;

            Pmeas = new Variable(
                Variable.PressureId,
                "Pmeas",
                "Давление",
                new HartUnits[] { HartUnits.inches_of_water_per_4_degress_C });

            // LRV, URV, Point, Pcoeff and Tcoeff get only a "virtual" flag, while Pcode and Tcode
            // get only a format string that shows whole numbers with group separators.
            subValue = Pmeas.AddSubValue("LRV");
            subValue.Parameters.Add("virtual", true);
            subValue = Pmeas.AddSubValue("URV");
            subValue.Parameters.Add("virtual", true);
            subValue = Pmeas.AddSubValue("Point");
            subValue.Parameters.Add("virtual", true);
            subValue = Pmeas.AddSubValue("Pcode");
            subValue.Parameters.Add("format", "#,0.");
            subValue = Pmeas.AddSubValue("Tcode");
            subValue.Parameters.Add("format", "#,0.");
            subValue = Pmeas.AddSubValue("Pcoeff");
            subValue.Parameters.Add("virtual", true);
            subValue = Pmeas.AddSubValue("Tcoeff");
            subValue.Parameters.Add("virtual", true);

                // "Value" is not added in this constructor, so this lookup depends on SubValues
                // already holding that key. The format shows up to five decimals.
                Pmeas.SubValues["Value"].Parameters.Add("format", "#,0.#####");

            Pangle = new Variable(
                Variable.AngleId,
                "Pangle",
                "Давление/угол",
                new HartUnits[] { HartUnits.inches_of_water_per_4_degress_C });

            // Point on Pangle is added with no parameters at all.
            Pangle.AddSubValue("Point");
                Pangle.SubValues["Value"].Parameters.Add("format", "#,0.####");
            // Each raw code shows at most one decimal digit.
            Pangle.AddSubValue("Xcode");
            Pangle.SubValues["Xcode"].Parameters.Add("format", "#,0.#");
            Pangle.AddSubValue("Ycode");
            Pangle.SubValues["Ycode"].Parameters.Add("format", "#,0.#");
            Pangle.AddSubValue("Zcode");
            Pangle.SubValues["Zcode"].Parameters.Add("format", "#,0.#");
            Target = Pmeas;
        }

        public Variable Target { get; set; }
        public Variable Pmeas { get; set; }
        public Variable Pangle { get; set; }

        public Variable[] TargetVars
        {
            // A new array is built on every read, so changing its elements does not change Pmeas
            // or Pangle.
            get { return new Variable[] { Pmeas, Pangle }; }
        }
    }

}
