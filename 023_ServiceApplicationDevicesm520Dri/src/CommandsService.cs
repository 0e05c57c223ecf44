namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsService : ushort
  {
    /// <summary>
    /// Service command block from 0x0C00 to 0x0C12. The Get and Set codes come in adjacent pairs,
    /// each Set following its Get.
    /// </summary>
    First = 3072, // 0x0C00
    GetDateTime = 3073, // 0x0C01
    SetDateTime = 3074, // 0x0C02
    GetDateTimeTicks = 3075, // 0x0C03
    SetDateTimeTicks = 3076, // 0x0C04
    GetSound = 3077, // 0x0C05
    SetSound = 3078, // 0x0C06
    GetBright = 3079, // 0x0C07
    SetBright = 3080, // 0x0C08
    GetContrast = 3081, // 0x0C09
    SetContrast = 3082, // 0x0C0A
    GetLanguage = 3083, // 0x0C0B
    SetLanguage = 3084, // 0x0C0C
    GetEepromPage = 3085, // 0x0C0D
    SetEepromPage = 3086, // 0x0C0E
    GetAdcScale = 3087, // 0x0C0F
    GetRtcCalibration = 3088, // 0x0C10
    SetRtcCalibration = 3089, // 0x0C11
    Last = 3090, // 0x0C12
  }
}
