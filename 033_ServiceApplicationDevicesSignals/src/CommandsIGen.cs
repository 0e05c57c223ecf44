namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Current generation commands take the 0x0600 block. First and Last are bounds, not commands.
    /// </summary>
    internal enum CommandsIGen : ushort
    {
        First = 0x0600,

        //                                  Name    Direction       Arguments
        SetValue = First + 0x01,        // установить выход   W:     Value:f                                   AskFor:Mode
        SetCode = First + 0x02,        // Установить код     W:     Code:u32                                  AskFor:Code
        GetCurrent = First + 0x03,         // Считать величину   R:     Value:f                                   AskFor:Signal
        SetOff = First + 0x04,         // Закрыть выход      W:     (empty)                                   AskFor:Mode

        /// <summary>
        /// Last is one past SetOff (0x0605), so a valid command lies strictly between First and
        /// Last.
        /// </summary>
        Last = First + 0x05,
    }
}
