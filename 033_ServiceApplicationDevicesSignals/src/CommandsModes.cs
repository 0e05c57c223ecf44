namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Mode commands take the 0x0200 block. Both entries list a 1 s timeout.
    /// </summary>
    internal enum CommandsModes : ushort
    {
        First = 0x0200,

        //                                  Name    Direction       Arguments
        Get = First + 0x01,        // get         R:     mode:u8, periodUs:u32, payload_size:u32   AskFor:Mode timeout=1s
        SetOff = First + 0x02,         // off         W:     (empty)                                   AskFor:Mode timeout=1s

        /// <summary>
        /// One past SetOff, giving 0x0203.
        /// </summary>
        Last = First + 0x03,
    }
}
