/*
 * Keeps a fixed table of Code518 entries with their pressure subranges. For a user's lower and
 * upper values, it picks the subrange from a list that covers them most tightly. The table is
 * built on the first read of Codes, kept in a static field and reused, and SelectCodeByRange scans
 * it in table order. FindRangeFromEeprom and FindRangeFromLoads turn stored Range values or XML
 * child nodes into a Subrange518 array in source order and pass it to FindRangeFromList, so the
 * index they return points into that source's order. The list search returns -1 when the user
 * range does not fit the list's combined span.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml; 
using System.Globalization;

using ServiceApplication.Core;
using ServiceApplication.Types;



#endregion

namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    /// All members are static, so the table held in mCodes is shared by every caller in the
    /// process.
    /// </summary>
    public static class Ranges518
    {
        /// <summary>
        /// Null until Codes is first read; the getter then fills it once and returns the same array
        /// on every later read.
        /// </summary>
        static Code518[] mCodes;
        /// <summary>
        /// Replaces mCodes with a newly built array; it is called only from the Codes getter, while
        /// the field is still null.
        /// </summary>
        static void CreateCodes()
        {
            // Eighteen entries, each a name, a second number and one or more Range518 groups of
            // subranges given as lower limit, upper limit and RangeType. Absolute subranges all
            // start at 0, Vacuum subranges all end at 0, and GageVacuum subranges all span from
            // below 0 to above it. D160K, D1M and D2.5M hold two groups: the first has the vacuum
            // or gauge-vacuum subranges and the second the absolute ones. Every other entry holds
            // one group. Inside a group the subranges are not always sorted, as D160K's 40, 100,
            // 63, 160 shows.
            mCodes = new Code518[] {
                                        new Code518("2.5K",   3.5,    new Range518[] {
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    1.6    , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    2.5    , RangeType.Absolute))
                                                                                     }),
                                        new Code518("6.3K",   8.5,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    4      , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    6.3    , RangeType.Absolute))
                                                                                     }),
                                        new Code518("25K",    35,     new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    10     , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    16     , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    25     , RangeType.Absolute))
                                                                                     }),
                                        new Code518("160K",   220,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    40     , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    63     , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    100    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    160    , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("1M",     1400,   new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    250    , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    400    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    630    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    1000    , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("6M",     8000,   new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    1600    , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    2500    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    4000    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    6000    , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("25M",    35000,  new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    10000    , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    16000    , RangeType.Absolute),
                                                                                                            new Subrange518( 0,    25000    , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("60M",    70000,  new Range518[] { 
                                                                                       new Range518(
                                                                                                            new Subrange518( 0,    40000     , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    60000     , RangeType.Absolute))
                                                                                    }),
                                        new Code518("160M",   180000, new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    100000     , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    160000     , RangeType.Absolute))
                                                                                     }),
                                        new Code518("D0.63K",  2.5,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518( 0,    0.4     , RangeType.Absolute), 
                                                                                                            new Subrange518( 0,    0.63     , RangeType.Absolute),
                                                                                                            new Subrange518(-0.63, 0.63     , RangeType.GageVacuum))
                                                                                     }),
                                        new Code518("D6.3K",   12,     new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(-1.25, 1.25     , RangeType.GageVacuum), 
                                                                                                            new Subrange518(-2,    2     , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-3.15, 3.15     , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-6.3,  6.3      , RangeType.GageVacuum),  
                                                                                                            new Subrange518( 0,    1        , RangeType.Absolute),  
                                                                                                            new Subrange518( 0,    1.6      , RangeType.Absolute),  
                                                                                                            new Subrange518( 0,    2.5      , RangeType.Absolute),  
                                                                                                            new Subrange518( 0,    4        , RangeType.Absolute),  
                                                                                                            new Subrange518( 0,    6.3      , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("D63K",   120,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(-12.5, 12.5     , RangeType.GageVacuum), 
                                                                                                            new Subrange518(-20,   20       , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-31.5, 31.5     , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-63,   63       , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-63,   0        , RangeType.Vacuum),  
                                                                                                            new Subrange518(-40,   0        , RangeType.Vacuum),  
                                                                                                            new Subrange518(-25,   0        , RangeType.Vacuum),  
                                                                                                            new Subrange518(0,     10       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,     16       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,     25       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,     40       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,     63       , RangeType.Absolute)) 
                                                                                     }),
                                        new Code518("D160K",   220,    new Range518[] {
                                                                                        new Range518(
                                                                                                            new Subrange518(-100,   0        , RangeType.Vacuum), 
                                                                                                            new Subrange518(-50,    50       , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-100,   60       , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-100,   150      , RangeType.GageVacuum)),
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      40       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      100      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      63       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      160      , RangeType.Absolute))
                                                                                    }),
                                        new Code518("D1M",     1400,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(-100,   300      , RangeType.GageVacuum), 
                                                                                                            new Subrange518(-100,   530      , RangeType.GageVacuum),  
                                                                                                            new Subrange518(-100,   900      , RangeType.GageVacuum)),
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      250      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      400      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      630      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      1000     , RangeType.Absolute))
                                                                                     }),
                                        new Code518("D2.5M",   3500,    new Range518[] {
                                                                                        new Range518(
                                                                                                            new Subrange518(-100,   1500     , RangeType.GageVacuum), 
                                                                                                            new Subrange518(-100,   2400     , RangeType.GageVacuum)),
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      1600     , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      2500     , RangeType.Absolute))  
                                                                                     }),
                                        new Code518("A160K",   220,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      25       , RangeType.Absolute), 
                                                                                                            new Subrange518(0,      40       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      60       , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      100      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      160      , RangeType.Absolute))  
                                                                                     }),
                                        new Code518("A1M",     1400,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      250      , RangeType.Absolute), 
                                                                                                            new Subrange518(0,      400      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      600      , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      1000     , RangeType.Absolute))  
                                                                                     }),
                                        new Code518("A6M",     8000,    new Range518[] { 
                                                                                        new Range518(
                                                                                                            new Subrange518(0,      1600     , RangeType.Absolute), 
                                                                                                            new Subrange518(0,      2500     , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      4000     , RangeType.Absolute),  
                                                                                                            new Subrange518(0,      6000     , RangeType.Absolute)) 
                                                                                     })
 
                                    };
        }

        /// <summary>
        /// Builds the table on first access and afterwards returns that same array instance, so a
        /// caller that changes its elements changes them for all callers.
        /// </summary>
        public static Code518[] Codes
        {
            get
            {
                if (mCodes == null)
                {
                    CreateCodes(); 
                }
                return mCodes;
            }
        }

        /// <summary>
        /// Returns the first table entry whose Type equals type and whose PressureLow and
        /// PressureHigh match lrv and urv through NumbersComparer.Equals, with 0.001 as its third
        /// argument. Returns null when no entry matches.
        /// </summary>
        public static Code518 SelectCodeByRange(double lrv, double urv, RangeType type)
        {
            Code518 code = null;
            // Any exception raised while building the table or comparing values is caught and
            // turned into a null result, so a caller cannot tell a failure from a missing match.
            try
            {
                // Reading Codes here also triggers the one-time table build if nothing has read it
                // yet.
                foreach (Code518 item in Codes)
                {
                    // type must match exactly; only the two limits go through the comparer.
                    if ((type == item.Type) &&
                         NumbersComparer.Equals(lrv, item.PressureLow, 0.001) && NumbersComparer.Equals(urv, item.PressureHigh, 0.001))
                    {
                        code = item;
                        // The scan stops at the first hit, so if two entries share type and
                        // limits, the one earlier in the table wins.
                        break;
                    }
                }
            }
            catch (Exception)
            {
                code = null;
            }
            return code;
        }

        /// <summary>
        /// Chooses the subrange that covers the user range, preferring first the lowest upper limit
        /// and then the highest lower limit. Edges may be off by a tolerance of 1% of the list's
        /// combined span. It returns that index and copies the subrange's limits into resultLrv and
        /// resultUrv. It returns -1 when the user range lies outside the combined span or is not
        /// wider than the tolerance. It returns 0, with both outputs left at 0, when the range
        /// passes that test but no subrange covers it.
        /// </summary>
        public static int FindRangeFromList(Subrange518[] subranges, double userUrv, double userLrv, int units, out double resultLrv, out double resultUrv)
        {
            // -1 is kept only when the span test below fails; every other path overwrites it.
            int result = -1; 
            // Both outputs stay 0 unless a subrange is chosen, which is also what a caller sees
            // for results -1 and 0 without a match.
            resultLrv = 0;
            resultUrv = 0;
            
            // The two values may arrive in either order; a call with userUrv 0 and userLrv 12 is
            // swapped and then handled as 0..12.
            if (userUrv < userLrv)
            {
                double _t = userLrv;
                userLrv = userUrv;
                userUrv = _t;
            }
            
            // The examples below use the list (-63,63), (0,10), (0,16), (0,25), indices 0 to 3.
            int subrangesCount = subranges.Length;
            // minLimitOfRange ends up as the lowest PressureLow of all subranges, and
            // maxLimitOfRange as the highest PressureHigh. Together they give the combined span
            // of the list.
            double minLimitOfRange = Double.MaxValue;
            // With an empty list both limits keep these starting values, and their difference
            // overflows to negative infinity. delta then becomes negative infinity and the span
            // test fails for any finite user value, so -1 is returned.
            double maxLimitOfRange = Double.MinValue;

            // One pass over all subranges; their order does not matter for the two limits.
            for (int i = 0; i < subrangesCount; i++)
            {
                if (maxLimitOfRange < subranges[i].PressureHigh)
                    maxLimitOfRange = subranges[i].PressureHigh;
                if (minLimitOfRange > subranges[i].PressureLow)
                    minLimitOfRange = subranges[i].PressureLow;
            }

            // One mark per subrange, with the same index: 1 means still a candidate, 0 means ruled
            // out.
            int[] haveData = new int[subrangesCount];
            // Set to 1 as soon as any subrange stays marked; it decides whether the fallback pass
            // runs and whether a choice is made.
            int flag = 0;
            
            // Tolerance equal to 1% of the combined span: for the example list, 0.01 * (63 -
            // (-63)) = 1.26. It widens every edge test below and also sets the smallest accepted
            // user width.
            double delta = 0.01 * (maxLimitOfRange - minLimitOfRange);

            // The user range must fit the combined span widened by delta on each side and be wider
            // than delta. With delta 1.26, 0..64 passes because 64 <= 64.26, while 0..1 fails
            // because its width 1 is not above 1.26.
            if (userLrv >= minLimitOfRange - delta && userUrv <= maxLimitOfRange + delta && (Math.Abs(userUrv - userLrv) > delta))
            {
                // First pass: a subrange stays a candidate only if its upper limit plus delta
                // reaches userUrv and its lower limit minus delta reaches down to userLrv.
                for (int i = 0; i < haveData.Length; i++)
                {
                    haveData[i] = 1;
                    if ((subranges[i].PressureHigh + delta) < userUrv)
                        haveData[i] = 0;
                    if ((subranges[i].PressureLow - delta) > userLrv)
                        haveData[i] = 0;
                    // When the user range starts at or above zero, within delta, subranges
                    // reaching below -delta are ruled out in this pass. For 0..12, (-63,63) is
                    // dropped and (10 being too low) only (0,16) and (0,25) stay.
                    if (userLrv >= 0 - delta && subranges[i].PressureLow < 0 - delta)
                        haveData[i] = 0;
                    if (haveData[i] != 0)
                        flag = 1;
                }
                // Fallback when the first pass left nothing and the user range starts at or above
                // zero. It repeats the coverage tests without the negative-limit rule, so a
                // subrange reaching below zero can still be chosen. For 0..40, no 0-based subrange
                // reaches 40, this pass keeps (-63,63), and index 0 is returned with -63 and 63.
                // When userLrv is below -delta, the first pass had no such exclusion, so no retry
                // is made.
                if (flag == 0 && userLrv >= 0 - delta)
                {
                    for (int i = 0; i < haveData.Length; i++)
                    {
                        haveData[i] = 1;
                        if ((subranges[i].PressureHigh + delta) < userUrv)
                            haveData[i] = 0;
                        if ((subranges[i].PressureLow - delta) > userLrv)
                            haveData[i] = 0;
                        if (haveData[i] != 0)
                            flag = 1;
                    }
                }

                if (flag != 0)
                {   // there was a range
                    // Starts above any limit so that the first marked subrange sets it. It ends as
                    // the smallest PressureHigh among the marked subranges, 16 rather than 25 for
                    // 0..12.
                    double urv_ = Double.MaxValue;
                    for (int i = 0; i < haveData.Length; i++)
                    {
                        if (haveData[i] != 0)
                        {
                            if (subranges[i].PressureHigh <= urv_ && subranges[i].PressureHigh + delta >= userUrv)
                                urv_ = subranges[i].PressureHigh;
                        }
                    }

                    // Unmarks every candidate whose upper limit differs from urv_. The comparison
                    // is exact, and urv_ was copied from one of these fields, so the subrange it
                    // came from stays marked.
                    for (int i = 0; i < haveData.Length; i++)
                    {
                        if (haveData[i] != 0)
                        {
                            if (subranges[i].PressureHigh != urv_)
                                haveData[i] = 0;
                        }
                    }

                    // Starts below any limit so that the first remaining candidate sets it. It
                    // ends as the highest PressureLow among the subranges sharing urv_.
                    double lrv_ = Double.MinValue;

                    for (int i = 0; i < haveData.Length; i++)
                    {
                        if (haveData[i] != 0)
                        {
                            // The >= lets an equal lower limit later in the list replace the
                            // earlier one, so among identical subranges the last index is
                            // returned. Given (0,16) at index 2 and (-16,16) at index 5, index 2
                            // wins because 0 > -16.
                            if (subranges[i].PressureLow >= lrv_ && subranges[i].PressureLow - delta <= userLrv)
                            {
                                lrv_ = subranges[i].PressureLow;
                                // The index is updated together with lrv_, so it always names the
                                // subrange whose lower limit is reported.
                                result = i;
                            }
                        }
                    }
                    if (result < 0)
                        result = 0;

                    // The outputs are the chosen subrange's own limits, not the user's values:
                    // 0..12 in the example yields index 2 with 0 and 16.
                    resultUrv = urv_;
                    resultLrv = lrv_;
                }
                else
                    result = 0;
            }
            else
                result = -1;

            // A caller must check for -1 before using the index. A result of 0 can mean either the
            // first subrange or no covering subrange, and only the outputs differ between the two.
            return result; 
        }

        /// <summary>
        /// Builds the list from the first info.RangesCount of range0 to range4. That is at most
        /// five; a count of zero or less gives an empty list and therefore -1. Each entry gets, as
        /// its third constructor argument, whether (ModuleType)info.ModuleType equals
        /// ModuleType.Absolute, and that same value goes to every entry. The returned index is the
        /// position among range0 to range4.
        /// </summary>
        public static int FindRangeFromEeprom(double userUrv, double userLrv, int units, Range range0, Range range1, Range range2, Range range3, Range range4, ModuleInfo info, out double resultLrv, out double resultUrv)
        {
            int result = -1;
            List<Subrange518> subranges = new List<Subrange518>();

            // The checks run in order and each only adds, so the list keeps the range0..range4
            // order the caller's index depends on. Ranges past the count are never read.
            if (info.RangesCount > 0)
                subranges.Add(new Subrange518(range0.LRV, range0.URV, (ModuleType)info.ModuleType == ModuleType.Absolute));
            if (info.RangesCount > 1)
                subranges.Add(new Subrange518(range1.LRV, range1.URV, (ModuleType)info.ModuleType == ModuleType.Absolute));
            if (info.RangesCount > 2)
                subranges.Add(new Subrange518(range2.LRV, range2.URV, (ModuleType)info.ModuleType == ModuleType.Absolute));
            if (info.RangesCount > 3)
                subranges.Add(new Subrange518(range3.LRV, range3.URV, (ModuleType)info.ModuleType == ModuleType.Absolute));
            if (info.RangesCount > 4)
                subranges.Add(new Subrange518(range4.LRV, range4.URV, (ModuleType)info.ModuleType == ModuleType.Absolute));

            // userUrv and userLrv are passed on unchanged, with the upper value first, matching
            // the list search's parameter order.
            result = FindRangeFromList(subranges.ToArray(), userUrv, userLrv, units, out resultLrv, out resultUrv);

            return result;
        }

        /// <summary>
        /// Builds one subrange per child node of nodeRange from its "lrv" and "urv" attributes,
        /// then runs the same list search, so the returned index follows child order. A node with
        /// no children gives an empty list and -1.
        /// </summary>
        public static int FindRangeFromLoads(double userUrv, double userLrv, int units, XmlNode nodeRange, ModuleInfo info, out double resultLrv, out double resultUrv)
        {
            int result = -1;

            List<Subrange518> subranges = new List<Subrange518>();
       
            // Values are parsed with the invariant culture, so a period is the decimal separator
            // on every machine. Nothing is caught here: a child without attributes, a missing
            // attribute or text that is not a number makes the whole call throw.
            foreach (XmlNode child in nodeRange.ChildNodes)
                subranges.Add(new Subrange518(Convert.ToDouble(child.Attributes["lrv"].Value, CultureInfo.InvariantCulture), Convert.ToDouble(child.Attributes["urv"].Value, CultureInfo.InvariantCulture), (ModuleType)info.ModuleType == ModuleType.Absolute));
            
            // The outputs come straight from the list search, so they hold the limits read from
            // the matching child node.
            result = FindRangeFromList(subranges.ToArray(), userUrv, userLrv, units, out resultLrv, out resultUrv);

            return result;
        }
    }
}
