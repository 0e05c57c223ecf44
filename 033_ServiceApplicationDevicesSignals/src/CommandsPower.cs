namespace ServiceApplication.Devices.SignalsBoard
{
    internal enum CommandsPower : ushort
    {
        /// <summary>
        /// 0x700 is the same value as 0x0700, which follows the other blocks.
        /// </summary>
        First = 0x700,

        /// <summary>
        /// The table gives this reading as taking 60 s, so it needs a wait far longer than the
        /// other commands.
        /// </summary>
        GetChargeLevel = First + 0x01, //GetChargeLevel R:     Value:f    Операция занимает 60s.                 

        Last = First + 0x02,
    }
}
