/*
 * Root settings object for the m518 module that gathers one settings object for each area
 * (monitoring, connection, hermeticity test, verification, calculation, ADC, accelerometer, setup)
 * and a description format string. The constructor creates every part, so none of them starts out
 * null.
 */
using System;

namespace ServiceApplication.Devices.m518module.Classes.Options {
    /// <summary>
    /// Deriving from MarshalByRefObject means that a caller in another application domain works
    /// with this instance through a proxy instead of receiving a copy.
    /// </summary>
    public class Options : MarshalByRefObject {
        #region Constructors

        public Options() {
            Monitoring = new MonitoringOptions();
            Connection = new ConnectionOptions();
            HermTest = new HermTestOptions();
            Verify = new VerifyOptions();
            Calculation = new CalculationOptions();
            Adc = new AdcOptions();
            Adxl = new AdxlOptions();
            Setup = new SetupOptions();
            DescriptionFormat = string.Empty;
        }

        #endregion

        #region Properties

        public MonitoringOptions Monitoring { get; set; }
        public ConnectionOptions Connection { get; set; }
        public HermTestOptions HermTest { get; set; }
        public VerifyOptions Verify { get; set; }
        public CalculationOptions Calculation { get; set; }
        public AdcOptions Adc { get; set; }
        public AdxlOptions Adxl { get; set; }
        public SetupOptions Setup { get; set; }
        public string DescriptionFormat { get; set; }

        #endregion
    }
}
