namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Voltage measurement commands take the 0x0300 block and mirror CommandsIMeas.
    /// </summary>
    internal enum CommandsUMeas : ushort
    {
        First = 0x0300,

        //                                  Name    Direction       Arguments
        SetMode = First + 0x01,            // mode          W:     mode:u8                          AskFor:GetMode
        GetMode = First + 0x02,        // get_mode      R:     mode:u8

        /// <summary>
        /// One past GetMode, giving 0x0303.
        /// </summary>
        Last = First + 0x03,
    }
}
