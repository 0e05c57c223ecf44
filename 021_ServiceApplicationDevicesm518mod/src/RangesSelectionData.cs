/*
 * Holds range and sub-range selection data as plain properties. The constructor creates empty
 * lists and zeroes the overall limits, so callers can add items without null checks.
 */
using System.Collections.Generic;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module
{
    public class RangesSelectionData
    {
        public RangesSelectionData()
        {
            RangesPaths = new List<string>();
            SubrangesLrv = new List<double>();
            SubrangesUrv = new List<double>();
            RangeLrv = 0;
            RangeUrv = 0;
            // The list properties have private setters, so callers fill these lists rather than
            // replace them.
            CoeffsP = new List<int>();
        }

        public List<string> RangesPaths { get; private set; }
        public double RangeUrv { get; set; }
        public double RangeLrv { get; set; }
        public List<double> SubrangesUrv { get; private set; }
        public List<double> SubrangesLrv { get; private set; }
        public HartUnits Units { get; set; }
        public List<int> CoeffsP { get; private set; }
    }
}
