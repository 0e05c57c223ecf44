/*
 * Internal list of ten work modes; Home comes first, so it is the default value 0.
 */
namespace ServiceApplication.Devices.NorviNo.InternalControls {
    internal enum WorkMode {
        Home,
        Information,
        Archive,
        Monitoring,
        Accum,
        SubRanges,
        Relay,
        Hermetic,
        Generation,
        Setup
    }
}
