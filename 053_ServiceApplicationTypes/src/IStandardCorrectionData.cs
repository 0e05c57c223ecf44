/*
 * Gives read-write access to a PressureStandardData object holding standard correction data.
 */
namespace ServiceApplication.Types
{
    public interface IStandardCorrectionData
    {
        PressureStandardData StandardCorrectionData { get; set; }
    }
}
