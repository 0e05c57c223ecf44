/*
 * Holds one file name setting, which starts as an empty string rather than null.
 */
using ServiceApplication.Core;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.Classes.Options
{
    public class BootloaderOptions
    {
        public BootloaderOptions()
        {
            Filename = string.Empty;
        }

        public string Filename
        {
            get;
            set;
        }
    }
}
