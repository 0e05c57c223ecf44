using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.Classes
{
    /// <summary>
    /// Control settings interface
    /// </summary>
    public interface ISettingsControl
    {
        /// <summary>
        /// Channel
        /// </summary>
        int Channel { get;set; }
        /// <summary>
        /// Signal
        /// </summary>
        SignalType Signal { get; }
        /// <summary>
        /// Parameter 1
        /// </summary>
        object Parameter1 { get;set; }
        /// <summary>
        /// Parameter 2
        /// </summary>
        object Parameter2 { get;set; }
    }
}
