/*
 * Ten work modes; with no access modifier, only this assembly can use them.
 */
namespace ServiceApplication.Devices.Agilent34401A
{
	enum WorkMode
	{
		Home,
		Information,
		Archive,
		Monitoring,
		Accum,
		SubRanges,
		Relay,
		Hermetic,
		Generation,
		Setup
	}
}
