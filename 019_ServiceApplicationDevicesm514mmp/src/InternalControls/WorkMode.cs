namespace ServiceApplication.Devices.m514mmp.InternalControls
{
    /// <summary>
    /// Work mode
    /// </summary>
    internal enum WorkMode
    {
        /// <summary>
        /// Home page
        /// </summary>
        Home,
        /// <summary>
        /// Info page
        /// </summary>
        Information,
        /// <summary>
        /// Archive
        /// </summary>
        Archive,
        /// <summary>
        /// Monitoring
        /// </summary>
        Monitoring,
        /// <summary>
        /// Accumulators
        /// </summary>
        Accum,
        /// <summary>
        /// Sub range
        /// </summary>
        SubRanges,
        /// <summary>
        /// Relays
        /// </summary>
        Relay,
        /// <summary>
        /// Hermetic code
        /// </summary>
        Hermetic,
        /// <summary>
        /// Generators
        /// </summary>
        Generation,
        /// <summary>
        /// Setup
        /// </summary>
        Setup
    }

}
