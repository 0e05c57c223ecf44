/*
 * Oxygen variant decoded by CGInfo from byte 104; Unknown is the default.
 */
namespace ServiceApplication.Devices.m518module.InternalControls.CG
{
    public enum CGModelOxygen
    {
        Unknown,
        Standard,
        Oxygen
    }
}
