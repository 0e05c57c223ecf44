/*
 * Accelerometer view settings; TimeDisplay starts at 30.
 */
namespace ServiceApplication.Devices.m518module.Classes.Options
{
    public class AdxlOptions
    {
        #region Constructors

        public AdxlOptions()
        {
            TimeDisplay = 30;
        }

        #endregion

        #region Parameters

        public int TimeDisplay { get; set; }

        #endregion
    }
}
