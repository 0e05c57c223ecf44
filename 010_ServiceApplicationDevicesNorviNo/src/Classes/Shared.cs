namespace ServiceApplication.Devices.NorviNo.Classes {
    /// <summary>
    /// Explicit values, likely matching device codes, must not be renumbered.
    /// </summary>
    public enum RPTMode {
        Absolute = 0,
        Gauge = 1,
        NegativeGauge = 2,
        /// <summary>
        /// Sensor with both a gauge and an absolute range (RPTInfo prints both).
        /// </summary>
        Both = 3
    }

    /// <summary>
    /// None is last at 8 while Auto is 0, so the default value is Auto, not None.
    /// </summary>
    public enum RPTLocator {
        Auto = 0,
        IH = 1,
        IuH = 2,
        IL = 3,
        X1H = 4,
        X1L = 5,
        X2H = 6,
        X2L = 7,
        None = 8
    }
}
