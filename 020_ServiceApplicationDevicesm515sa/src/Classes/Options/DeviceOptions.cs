namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    /// <summary>
    /// Settings of the device section; the code keeps none yet.
    /// </summary>
    public class DeviceOptions
    {
    }
}
