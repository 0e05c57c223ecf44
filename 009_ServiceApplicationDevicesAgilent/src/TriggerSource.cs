/*
 * Trigger source options BUS, IMM and EXT, holding the values 0, 1 and 2.
 */
namespace ServiceApplication.Devices.Agilent34401A
{
	public enum TriggerSource
	{
		BUS,
		IMM,
		EXT
	}
}
