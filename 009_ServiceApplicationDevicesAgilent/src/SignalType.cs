/*
 * Eleven measurement kinds numbered from zero, so VoltageDC is the default value.
 */
namespace ServiceApplication.Devices.Agilent34401A
{
	public enum SignalType
	{
		VoltageDC,
		VoltageDCRatio,
		VoltageAC,
		CurrentDC,
		CurrentAC,
		Resistance,
		FResistance,
		Frequency,
		Period,
		Continuty,
		Diode
	}
}
