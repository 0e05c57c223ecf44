namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Current measurement commands take the 0x0400 block.
    /// </summary>
    internal enum CommandsIMeas : ushort
    {
        First = 0x0400,

        //                                  Name    Direction       Arguments
        SetMode = First + 0x01,            // mode          W:     mode:u8                                   AskFor:GetMode
        GetMode = First + 0x02,        // get_mode      R:     mode:u8

        /// <summary>
        /// One past GetMode, giving 0x0403.
        /// </summary>
        Last = First + 0x03,
    }
}
