/*
 * Builds the device's four variables, each with its unit, and attaches parameters to their
 * sub-values. Every variable gets LRV, URV and Point sub-values flagged "virtual", plus raw-code
 * sub-values shown as whole numbers. Each variable's existing "Value" sub-value gets a format with
 * up to five decimals. Because the properties have private setters, the set is fixed once
 * construction ends.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.Classes
{
	public class Variables
	{
		public Variables()
		{
			// Pmeas
			Pmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new[] { HartUnits.kilopascals });
			{
				// Pmeas is the only variable that also gets the Pcoeff and Tcoeff sub-values, and
				// they are flagged "virtual" like the limits.
				Pmeas.AddSubValue("LRV").Parameters.Add("virtual", true);
				Pmeas.AddSubValue("URV").Parameters.Add("virtual", true);
				Pmeas.AddSubValue("Point").Parameters.Add("virtual", true);
				// "#,0." rounds to a whole number with group separators; e.g. 12345.6 is shown as
				// 12,346 in an English culture.
				Pmeas.AddSubValue("Pcode").Parameters.Add("format", "#,0.");
				Pmeas.AddSubValue("Tcode").Parameters.Add("format", "#,0.");
				Pmeas.AddSubValue("Pcoeff").Parameters.Add("virtual", true);
				Pmeas.AddSubValue("Tcoeff").Parameters.Add("virtual", true);

				(Pmeas.SubValues["Value"].Parameters).Add("format", "#,0.#####");
			}

			// Imeas
			Imeas = new Variable(Variable.CurrentId, "Imeas", "Ток", new[] { HartUnits.milliamperes });
			{
				// Same pattern as Pmeas, but with an Icode raw value and no coefficient entries.
				Imeas.AddSubValue("LRV").Parameters.Add("virtual", true);
				Imeas.AddSubValue("URV").Parameters.Add("virtual", true);
				Imeas.AddSubValue("Point").Parameters.Add("virtual", true);
				Imeas.AddSubValue("Icode").Parameters.Add("format", "#,0.");
				Imeas.AddSubValue("Tcode").Parameters.Add("format", "#,0.");

				(Imeas.SubValues["Value"].Parameters).Add("format", "#,0.#####");
			}

			// Umeas
			Umeas = new Variable(Variable.VoltageId, "Umeas", "Напряжение", new[] { HartUnits.volts });
			{
				Umeas.AddSubValue("LRV").Parameters.Add("virtual", true);
				Umeas.AddSubValue("URV").Parameters.Add("virtual", true);
				Umeas.AddSubValue("Point").Parameters.Add("virtual", true);
				Umeas.AddSubValue("Ucode").Parameters.Add("format", "#,0.");
				Umeas.AddSubValue("Tcode").Parameters.Add("format", "#,0.");

				(Umeas.SubValues["Value"].Parameters).Add("format", "#,0.#####");
			}

			// Igen
			Igen = new Variable(Variable.CurrentId, "Igen", "Генерация тока", new[] { HartUnits.milliamperes });
			{
				// Igen uses the same CurrentId and unit as Imeas, yet it is a separate Variable
				// with its own sub-values.
				Igen.AddSubValue("LRV").Parameters.Add("virtual", true);
				Igen.AddSubValue("URV").Parameters.Add("virtual", true);
				Igen.AddSubValue("Point").Parameters.Add("virtual", true);
				Igen.AddSubValue("Icode").Parameters.Add("format", "#,0.");
				Igen.AddSubValue("Tcode").Parameters.Add("format", "#,0.");

				(Igen.SubValues["Value"].Parameters).Add("format", "#,0.#####");
			}
		}

		public Variable Pmeas { get; private set; }
		public Variable Imeas { get; private set; }
		public Variable Umeas { get; private set; }
		public Variable Igen { get; private set; }
	}
}
