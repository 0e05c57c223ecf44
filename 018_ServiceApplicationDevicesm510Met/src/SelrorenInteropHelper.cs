/*
 * Subranges go to the native measure and decimal-count calls as uint values starting at 0, and
 * each Description holds the label MetrologyPartEnumConverter reads.
 */
using System.ComponentModel;

namespace ServiceApplication.Devices.m510.MetrologyPart
{
    public enum CurrentSubrangeTypes : uint
    {
        [DescriptionAttribute("20")]
        mA20
    }

    public enum VoltageSubrangeTypes : uint
    {
        [DescriptionAttribute("0,1")]
        mV01,

        [DescriptionAttribute("1")]
        V1,

        [DescriptionAttribute("10")]
        V10
    }

    public enum ResistanceSubrangeTypes : uint
    {
        [DescriptionAttribute("400")]
        Ohm400,

        [DescriptionAttribute("2000")]
        Ohm2000
    }
}
