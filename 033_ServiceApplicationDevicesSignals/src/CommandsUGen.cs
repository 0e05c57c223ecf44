namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Voltage generation commands take the 0x0500 block and mirror the layout of CommandsIGen.
    /// </summary>
    internal enum CommandsUGen : ushort
    {
        First = 0x0500,

        //                                  Name    Direction       Arguments
        SetValue = First + 0x01,        // установить выход   W:     Value:f                                  AskFor:Mode
        SetCode = First + 0x02,        // Установить код     W:     Code:u32                                 AskFor:Code
        GetCurrent = First + 0x03,         // Считать величину   R:     Value:f                                  AskFor:Signal
        SetOff = First + 0x04,         // Закрыть выход      W:     (empty)                                  AskFor:Mode

        /// <summary>
        /// One past SetOff, giving 0x0505.
        /// </summary>
        Last = First + 0x05,
    }
}
