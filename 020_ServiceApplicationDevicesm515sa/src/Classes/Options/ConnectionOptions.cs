/*
 * Holds the serial port name used for connecting, with COM1 as the default.
 */
namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    public class ConnectionOptions
    {
        public string PortName { get; set; }

        public ConnectionOptions()
        {
            PortName = "COM1";
        }
    }
}
