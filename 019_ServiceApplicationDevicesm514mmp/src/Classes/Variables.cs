/*
 * Builds eight Variable descriptors once, in the constructor; the setters are private. Each
 * descriptor pairs a category id from Variable with a short code, a Russian display name and a
 * single allowed unit. The driver compares these objects by reference, so it must keep using the
 * same instances.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m514mmp.Classes
{
	public class Variables
	{
		public Variable Voltage { get; private set; }

		public Variable Res { get; private set; }

		public Variable Res3 { get; private set; }

		public Variable Current { get; private set; }

		public Variable TCouple { get; private set; }

		public Variable TRes { get; private set; }

		public Variable TRes3 { get; private set; }

		public Variable TCJ { get; private set; }

		public Variables()
		{
			Voltage = new Variable(Variable.VoltageId, "Volt", "Напряжение", new[] { HartUnits.volts });
			Res = new Variable(Variable.ResistanceId, "Res", "Сопротивление", new[] { HartUnits.ohms });
			// Res3 shares ResistanceId with Res, and the four temperature variables share
			// TemperatureId, so their ids alone do not tell them apart.
			Res3 = new Variable(Variable.ResistanceId, "Res3", "Сопротивление по 3-х пр.", new[] { HartUnits.ohms });
			Current = new Variable(Variable.CurrentId, "Curr", "Ток 0-20", new[] { HartUnits.milliamperes });
			TCouple = new Variable(Variable.TemperatureId, "TCouple", "t° термопары", new[] { HartUnits.Celsius });
			TRes = new Variable(Variable.TemperatureId, "TRes", "t° терм.сопр.", new[] { HartUnits.Celsius });
			TRes3 = new Variable(Variable.TemperatureId, "TRes3", "t° терм.сопр. по 3-х пр.", new[] { HartUnits.Celsius });
			TCJ = new Variable(Variable.TemperatureId, "TCJ", "t° холод.спая", new[] { HartUnits.Celsius });
		}
	}
}
