namespace ServiceApplication.PneumaticOutputCheck
{ // HermeticThreadMode
    /// <summary>
    /// Режим потока теста герметичности
    /// </summary>
    public enum HermeticThreadMode
    { // HermeticThreadMode
        /// <summary>
        /// Explicit values; keep them if the mode is stored or compared as a number.
        /// </summary>
        Stopped = 0,
        Monitoring = 1,
        Running = 2
    } // HermeticThreadMode
} // HermeticThreadMode
