using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Information commands take the 0x0100 block. Codes run from 0x0101 to 0x010A, then jump to
    /// 0x0120.
    /// </summary>
    internal enum CommandsInfo : ushort
    {
        First = 0x0100,

        //                                  Name    Direction       Arguments
        Unlock = First + 0x01,     // unlock   W:     Password                                              AskFor:Code

        Lock = First + 0x02,         // lock     W:     (empty)                                               AskFor:Code

        /// <summary>
        /// Per the table, the reply holds an unused u32 followed by five u32 words of chip id.
        /// </summary>
        GetChipId = First + 0x03,        //GetChipId      R:     [Unused] fu32, [ChipId] 5 * u32                   AskFor:Code
        GetModel = First + 0x04,       //GetModel       R:     ModelId:u32                                       AskFor:Chip
        GetProgrDate = First + 0x05,     //GetProgrDate   R:     [Programmed] u8, [Date] ASCII 12 LR.s             AskFor:Code
        GetChecksum = First + 0x06,      //GetChecksum    R:     [Programmed] u8, [AppChecksum] u32, [AppImageDate] u32 AskFor:Chip

        /// <summary>
        /// The reply carries a programmed flag, a 12-character build time, a 3-character revision
        /// and u32 flags.
        /// </summary>
        GetSoftVersion = First + 0x07,     //GetSoftVersion R:     [Programmed] u8, [BuildTime] ASCII 12 LR.s,
        //                                                      [BuildRev] ASCAII 3 LR.s, [Flags] u32            AskFor:Chip

        GetSerialNumber = First + 0x08,    //GetSerialNumbe R:     SerialNumber u32                                 AskFor:Code
        SetSerialNumber = First + 0x09,    //SetSerialNumbe W:     SerialNumber u32                                 AskFor:Code

        /// <summary>
        /// The two lines below list sample replies for particular device families.
        /// </summary>
        GetFirmwareInfo = First + 0x0A,       //GetFirmwareInf R:     [DeviceId] s8, [FirmwareId] u32                  AskFor:Code   

        //                                                      R:     [none], 0xFF                                 AskFor:Электрон-3св
        //                                                      R:     0x41, 2000, 400005 - Firmware; 1000, 100014 - Artist;

        GetAccuracyCode = First + 0x20,    //GetAccuracyCode R:     [AccuracyCode] 4*3 хара                          AskFor:Code
        /// <summary>
        /// Write counterpart of GetAccuracyCode, with the same 4*3 character layout.
        /// </summary>
        SetAccuracyCode = First + 0x21,    //SetAccuracyCode W:     [AccuracyCode] 4*3 хара                          AskFor:Code

        GetModifications = First + 0x22,      //GetModification R:     [Modifications] 12 char                         AskFor:Code
        SetModifications = First + 0x23,      //SetModification W:     [Modifications] 12 char                         AskFor:Code

        GetInfoUpdateDate = First + 0x24,     //GetInfoUpdateDa R:     [Date] 12 char                                  AskFor:Code
        SetInfoUpdateDate = First + 0x25,     //SetInfoUpdateDa W:     [Date] 12 char                                  AskFor:Code

        /// <summary>
        /// Last is 0x0126, one past SetInfoUpdateDate (0x0125). Any code from the gap 0x010B to
        /// 0x011F falls within the First to Last range but has no member.
        /// </summary>
        Last = First + 0x26,
    }
}
