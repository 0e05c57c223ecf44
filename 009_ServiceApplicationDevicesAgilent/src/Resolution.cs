/*
 * Resolution choices MIN, MAX and DEF, numbered 0 to 2 in that order.
 */
namespace ServiceApplication.Devices.Agilent34401A
{
	public enum Resolution
	{
		MIN,
		MAX,
		DEF
	}
}
