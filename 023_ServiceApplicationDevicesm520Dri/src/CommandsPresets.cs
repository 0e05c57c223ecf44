/*
 * Command codes 768 to 775 (0x0300 to 0x0307), with the First and Last markers at either end.
 */
namespace ServiceApplication.Devices.m520.Driver
{
    internal enum CommandsPresets : ushort
    {
        First = 768,
        GetMap = 769,
        GetShortInfo = 770,
        GetPage = 771,
        SetPage = 772,
        ClearPage = 773,
        ClearAll = 774,
        Last = 775
    }
}
