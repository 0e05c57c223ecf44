/*
 * Model kind decoded by CGInfo from byte 104; Unknown is the default.
 */
namespace ServiceApplication.Devices.m518module.InternalControls.CG
{
    public enum CGModel
    {
        Unknown,
        Standard,
        Custom
    }
}
