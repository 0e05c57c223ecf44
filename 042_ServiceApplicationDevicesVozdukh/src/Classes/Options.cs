/*
 * Holds two settable options, PAccuracy defaulting to 0.02 and DescriptionFormat defaulting to an
 * empty string.
 */
namespace ServiceApplication.Devices.Vozdukh.Classes
{
    using System;

    /// <summary>
    /// The MarshalByRefObject base means callers in another AppDomain reach this instance through a
    /// proxy.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private double mPaccuracy;
        string mDescriptionFormat;

        public Options()
        {
            mPaccuracy = 0.02;
            mDescriptionFormat = string.Empty;
        }

        public double PAccuracy
        {
            get => mPaccuracy;

            set => mPaccuracy = value;
        }

        public string DescriptionFormat
        {
            get => mDescriptionFormat;

            set => mDescriptionFormat = value;
        }
    }
}
