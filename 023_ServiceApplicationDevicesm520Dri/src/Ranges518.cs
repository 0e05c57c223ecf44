/*
 * Holds a built-in table of sensor codes, each with groups of pressure subranges, and picks the
 * subrange that best fits a requested LRV/URV pair. Codes builds the table from CreateCodes on
 * first read and reuses it afterwards; SelectCodeByRange searches it by type and limits.
 * FindRangeFromList carries the selection rule. FindRangeFromEeprom and FindRangeFromLoads only
 * assemble a Subrange518 array, from up to five module ranges or from XML child nodes, and
 * delegate to it. The returned index refers to that assembled array, and -1 means the request was
 * rejected.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver
{
    public static class Ranges518
    {
		/// <summary>
		/// Null until the first read of Codes; CreateCodes then replaces it with the full table.
		/// </summary>
		private static Code518[] mCodes = null;

		private static void CreateCodes()
		{
			// Each entry is a Code518 built from a name, a numeric value and one or more Range518
			// groups, each listing Subrange518 limits (low, high) with a RangeType. D160K, D1M and
			// D2.5M are split into a group with negative lows and a Gage-only group.
			mCodes = new Code518[] {
				// Default file, trained for level-sensor
				//
				new Code518("2.5K", 3.5, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 1.6, RangeType.Gage ),
							new Subrange518( 0, 2.5, RangeType.Gage )
						})
					}),
				new Code518("6.3K", 8.5, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 4.0, RangeType.Gage ),
							new Subrange518( 0, 6.3, RangeType.Gage )
						})
					}),
				new Code518("25K", 35, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 10, RangeType.Gage ),
							new Subrange518( 0, 16, RangeType.Gage ),
							new Subrange518( 0, 25, RangeType.Gage )
						})
					}),
				new Code518("160K", 220, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 40, RangeType.Gage ),
							new Subrange518( 0, 63, RangeType.Gage ),
							new Subrange518( 0, 100, RangeType.Gage ),
							new Subrange518( 0, 160, RangeType.Gage )
						})
					}),
				new Code518("1M", 1400, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 250, RangeType.Gage ),
							new Subrange518( 0, 400, RangeType.Gage ),
							new Subrange518( 0, 630, RangeType.Gage ),
							new Subrange518( 0, 1000, RangeType.Gage )
						})
					}),
				new Code518("6M", 8000, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 1600, RangeType.Gage ),
							new Subrange518( 0, 2500, RangeType.Gage ),
							new Subrange518( 0, 4000, RangeType.Gage ),
							new Subrange518( 0, 6000, RangeType.Gage )
						})
					}),
				new Code518("25M", 35000, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 10000, RangeType.Gage ),
							new Subrange518( 0, 16000, RangeType.Gage ),
							new Subrange518( 0, 25000, RangeType.Gage )
						})
					}),
				new Code518("60M", 70000, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 40000, RangeType.Gage ),
							new Subrange518( 0, 60000, RangeType.Gage )
						})
					}),
				new Code518("160M", 180000, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 100000, RangeType.Gage ),
							new Subrange518( 0, 160000, RangeType.Gage )
						})
					}),

				// DIFF
				//
				new Code518("D0.63K", 2.5, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 0.40, RangeType.Gage ),
							new Subrange518( 0, 0.63, RangeType.Gage ),
							new Subrange518( -0.63, 0.63, RangeType.GageVacuum )
						})
					}),
				new Code518("D6.3K", 12, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( -1.25, 1.25, RangeType.GageVacuum ),
							new Subrange518( -2.0, 2.0, RangeType.GageVacuum ),
							new Subrange518( -3.15, 3.15, RangeType.GageVacuum ),
							new Subrange518( -6.3, 6.3, RangeType.GageVacuum ),
							new Subrange518( 0, 1.0, RangeType.Gage ),
							new Subrange518( 0, 1.6, RangeType.Gage ),
							new Subrange518( 0, 2.5, RangeType.Gage ),
							new Subrange518( 0, 4.0, RangeType.Gage ),
							new Subrange518( 0, 6.3, RangeType.Gage )
						})
					}),
				new Code518("D63K", 120, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( -12.5, 12.5, RangeType.GageVacuum ),
							new Subrange518( -20, 20, RangeType.GageVacuum ),
							new Subrange518( -31.5, 31.5, RangeType.GageVacuum ),
							new Subrange518( -63, 63, RangeType.GageVacuum ),
							new Subrange518( -63, 0, RangeType.Vacuum ),
							new Subrange518( -40, 0, RangeType.Vacuum ),
							new Subrange518( -25, 0, RangeType.Vacuum ),
							new Subrange518( 0, 10, RangeType.Gage ),
							new Subrange518( 0, 16, RangeType.Gage ),
							new Subrange518( 0, 25, RangeType.Gage ),
							new Subrange518( 0, 40, RangeType.Gage ),
							new Subrange518( 0, 63, RangeType.Gage )
						})
					}),
				new Code518("D160K", 220, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( -100, 0, RangeType.Vacuum ),

							new Subrange518( -50, 50, RangeType.GageVacuum ),

							new Subrange518( -100, 60, RangeType.GageVacuum ),

							new Subrange518( -100, 150, RangeType.GageVacuum )
						}),
						new Range518(new Subrange518[] {
							new Subrange518( 0, 40, RangeType.Gage ),
							new Subrange518( 0, 100, RangeType.Gage ),
							new Subrange518( 0, 63, RangeType.Gage ),
							new Subrange518( 0, 160, RangeType.Gage )
						})
					}),
				new Code518("D1M", 1400, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( -100, 300, RangeType.GageVacuum ),
							new Subrange518( -100, 530, RangeType.GageVacuum ),
							new Subrange518( -100, 900, RangeType.GageVacuum )
						}),
						new Range518(new Subrange518[] {
							new Subrange518( 0, 250, RangeType.Gage ),
							new Subrange518( 0, 400, RangeType.Gage ),
							new Subrange518( 0, 630, RangeType.Gage ),
							new Subrange518( 0, 1000, RangeType.Gage )
						})
					}),
				new Code518("D2.5M", 3500, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( -100, 1500, RangeType.GageVacuum ),
							new Subrange518( -100, 2400, RangeType.GageVacuum )
						}),
						new Range518(new Subrange518[] {
							new Subrange518( 0, 1600, RangeType.Gage ),
							new Subrange518( 0, 2500, RangeType.Gage )
						})
					}),

				// ABS
				//
				new Code518("A160K", 220, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 25, RangeType.Absolute ),
							new Subrange518( 0, 40, RangeType.Absolute ),
							new Subrange518( 0, 60, RangeType.Absolute ),
							new Subrange518( 0, 100, RangeType.Absolute ),
							new Subrange518( 0, 160, RangeType.Absolute )
						})
					}),
				new Code518("A1M", 1400, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 250, RangeType.Absolute ),
							new Subrange518( 0, 400, RangeType.Absolute ),
							new Subrange518( 0, 600, RangeType.Absolute ),
							new Subrange518( 0, 1000, RangeType.Absolute )
						})
					}),
				new Code518("A6M", 8000, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 1600, RangeType.Absolute ),
							new Subrange518( 0, 2500, RangeType.Absolute ),
							new Subrange518( 0, 4000, RangeType.Absolute ),
							new Subrange518( 0, 6000, RangeType.Absolute )
						})
					}),

				// Barometrical
				//
				new Code518("B", 200, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 80, 120, RangeType.Absolute )
						})
					}),

				// For Gaz Oil
				//
				new Code518("A250K", 350, new Range518[] {
						new Range518(new Subrange518[] {
							new Subrange518( 0, 250, RangeType.Absolute )
						})
					})
			};
		}

		public static Code518[] Codes
		{
			get
			{
				// The table is built on the first access only; later reads return the same array
				// instance.
				if (mCodes == null)
                {
                    CreateCodes();
                }
                return mCodes;
			}
		}

        /// <summary>
        /// Returns the first code whose Type equals the requested type and whose PressureLow and
        /// PressureHigh match lrv and urv through NumbersComparer.Equals with 0.001, or null when
        /// none matches.
        /// </summary>
        public static Code518 SelectCodeByRange(double lrv, double urv, RangeType type)
        {
            Code518 res = null;

            try
            {
                foreach (Code518 cd in Codes)
                {
                    if ((type == cd.Type) &&
                        NumbersComparer.Equals(lrv, cd.PressureLow, 0.001) &&
                        NumbersComparer.Equals(urv, cd.PressureHigh, 0.001))
                    {
                        res = cd;
                        break;
                    }
                }
            }
            catch
            {
                // Any exception during the search is swallowed and reported as null, the same as
                // no match.
                res = null;
            }

            return res;
        }

		/// <summary>
		/// Returns the index of the chosen subrange and writes its limits to resultLrv and
		/// resultUrv; returns -1 when the request is outside the supported span or too narrow, and
		/// 0 with both outputs 0 when no subrange qualifies.
		/// </summary>
		public static int FindRangeFromList(Subrange518[] subranges,
            double userUrv, double userLrv, int units,
            out double resultLrv, out double resultUrv)
		{
			int resultIndex = -1;
			resultLrv = 0;
			resultUrv = 0;

			// Inverted input is swapped first, so userUrv 0 with userLrv 20 is handled as 0..20.
			if (userUrv < userLrv)
            {
                double value = userLrv;
                userLrv = userUrv;
                userUrv = value;
            }
			
			int subrangesCount = subranges.Length;
			// Starting from the extremes means an empty array leaves min above max; tolerance then
			// becomes negative infinity, the span check below fails, and -1 is returned.
			double min = Double.MaxValue;
			double max = Double.MinValue;
			int subrange;

            // Find the full span of supported ranges
            for (subrange = 0; subrange < subrangesCount; subrange++)
            {
                if (max < subranges[subrange].PressureHigh)
                {
                    max = subranges[subrange].PressureHigh;
                }
                if (min > subranges[subrange].PressureLow)
                {
                    min = subranges[subrange].PressureLow;
                }
            }

            // Find best suitable ranges
            int[] suit = new int[subrangesCount];
            int allZeros = 0;
            // Tolerance is 1% of the full span; e.g. subranges from -63 to 63 give 1.26, and every
            // comparison below uses it.
            double tolerance = (max - min) * 0.01;
            // Accept only a request inside the span widened by the tolerance and wider than the
            // tolerance itself; anything else returns -1.
            if ((userLrv >= min - tolerance) && (userUrv <= max + tolerance) && (Math.Abs(userUrv - userLrv) > tolerance))
            {
                for (subrange = 0; subrange < suit.Length; subrange++)
                {
                    // First pass: a subrange qualifies if its high covers userUrv and its low does
                    // not exceed userLrv, each within tolerance; when userLrv is non-negative,
                    // subranges reaching below zero are excluded too.
                    suit[subrange] = 1;
                    if (subranges[subrange].PressureHigh + tolerance < userUrv)
                    {
                        suit[subrange] = 0;
                    }
                    if (subranges[subrange].PressureLow - tolerance > userLrv)
                    {
                        suit[subrange] = 0;
                    }
                    if (userLrv >= 0 - tolerance && subranges[subrange].PressureLow < 0 - tolerance)
                    {
                        suit[subrange] = 0;
                    }

                    if (suit[subrange] != 0)
                    {
                        // allZeros becomes 1 as soon as any subrange qualifies.
                        allZeros = 1;
                    }
                }

                // For a non-negative request with no match, repeat without excluding subranges
                // below zero. E.g. D160K's first group (-100..0, -50..50, -100..60, -100..150) and
                // request 0..100 give tolerance 2.5; the first pass rejects all, here only
                // -100..150 covers 100, so index 3 returns with -100 and 150.
                if (allZeros == 0 && userLrv >= 0 - tolerance)
                {
                    for (subrange = 0; subrange < suit.Length; subrange++)
                    {
                        suit[subrange] = 1;
                        if (subranges[subrange].PressureHigh + tolerance < userUrv)
                        {
                            suit[subrange] = 0;
                        }
                        if (subranges[subrange].PressureLow - tolerance > userLrv)
                        {
                            suit[subrange] = 0;
                        }

                        if (suit[subrange] != 0)
                        {
                            allZeros = 1;
                        }
                    }
                }
                if (allZeros != 0)
                {
                    // Among all best suitable ranges find the smallest URV
                    double limit = Double.MaxValue;
                    // limit becomes the smallest qualifying high that still covers userUrv within
                    // tolerance.
                    for (subrange = 0; subrange < suit.Length; subrange++)
                    {
                        if ((suit[subrange] != 0) &&
                            (subranges[subrange].PressureHigh <= limit) &&
                            (subranges[subrange].PressureHigh + tolerance >= userUrv))
                        {
                            limit = subranges[subrange].PressureHigh;
                        }
                    }

                    for (subrange = 0; subrange < suit.Length; subrange++)
                    {
                        // Qualifying subranges with any other high are dropped; the comparison is
                        // exact, so only highs identical to limit remain.
                        if ((suit[subrange] != 0) &&
                            (subranges[subrange].PressureHigh != limit))
                        {
                            suit[subrange] = 0;
                        }
                    }

                    // Among the remaining ranges
                    // we only need the one with the largest
                    // LRV that does not exceed the user LRV
                    double val = Double.MinValue;
                    for (subrange = 0; subrange < suit.Length; subrange++)
                    {
                        // Because of >=, the later index wins among equal lows. With the D63K list
                        // and request 0..20: tolerance 1.26, negative lows are dropped, 0..10 and
                        // 0..16 are too short, 0..25, 0..40 and 0..63 qualify, limit is 25, so
                        // index 9 returns with lrv 0 and urv 25.
                        if ((suit[subrange] != 0) &&
                            (subranges[subrange].PressureLow >= val) &&
                            (subranges[subrange].PressureLow - tolerance <= userLrv))
                        {
                            val = subranges[subrange].PressureLow;
                            resultIndex = subrange;
                        }
                    }

                    // If no remaining subrange had a low within tolerance of userLrv, index 0 is
                    // used and val, still Double.MinValue, is written to resultLrv.
                    if (resultIndex < 0)
                    {
                        resultIndex = 0;
                    }
                    resultUrv = limit;
                    resultLrv = val;
                }
                else
                {
                    // Nothing qualified even after the second pass: index 0 is returned while both
                    // outputs stay 0.
                    resultIndex = 0;
                }
            }
            else // Incorrect values in function arguments
            {
                // Reached for a request outside the span, one no wider than the tolerance, or an
                // empty list.
                resultIndex = -1;
            }

            return resultIndex;
		}

        /// <summary>
        /// Builds candidates from the first RangesCount of the five module ranges, never more than
        /// five; a RangesCount of zero or less gives an empty list and therefore -1.
        /// </summary>
        public static int FindRangeFromEeprom(double userUrv, double userLrv, int units,
		    ModuleRange range0, ModuleRange range1, ModuleRange range2, ModuleRange range3, ModuleRange range4, ModuleInfo info,
            out double resultLrv, out double resultUrv)
		{
            int resultIndex = -1;

            System.Collections.Generic.List<Subrange518> list = new System.Collections.Generic.List<Subrange518>();
            // The third argument is true exactly when ModuleType as a byte equals 1, and the same
            // flag goes to every entry.
            if (info.RangesCount > 0) list.Add(new Subrange518(range0.LRV, range0.URV, (byte)(info.ModuleType) == 1));
            if (info.RangesCount > 1) list.Add(new Subrange518(range1.LRV, range1.URV, (byte)(info.ModuleType) == 1));
            if (info.RangesCount > 2) list.Add(new Subrange518(range2.LRV, range2.URV, (byte)(info.ModuleType) == 1));
            if (info.RangesCount > 3) list.Add(new Subrange518(range3.LRV, range3.URV, (byte)(info.ModuleType) == 1));
            if (info.RangesCount > 4) list.Add(new Subrange518(range4.LRV, range4.URV, (byte)(info.ModuleType) == 1));

            // Entries are added only from range0 onward, so the returned index matches
            // range0..range4 order.
            resultIndex = FindRangeFromList(list.ToArray(), userUrv, userLrv, units, out resultLrv, out resultUrv);
            return resultIndex;
		}

        /// <summary>
        /// Each child node of nodeRange becomes one subrange in document order; lrv and urv are
        /// parsed with the invariant culture, so a decimal point is expected.
        /// </summary>
        public static int FindRangeFromLoads(double userUrv, double userLrv, int units, System.Xml.XmlNode nodeRange, ModuleInfo info,
            out double resultLrv, out double resultUrv)
        {
            int resultIndex = -1;

            System.Collections.Generic.List<Subrange518> list = new System.Collections.Generic.List<Subrange518>();
            foreach (System.Xml.XmlNode node in nodeRange.ChildNodes)
            {
                // A child without lrv or urv, or one with no attributes at all, throws
                // NullReferenceException; a value that is not a number throws FormatException.
                list.Add(new Subrange518(
                    System.Convert.ToDouble(node.Attributes["lrv"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    System.Convert.ToDouble(node.Attributes["urv"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    ((byte)(info.ModuleType) == 1)));
            }

            // A node with no children yields an empty list, which FindRangeFromList answers with
            // -1.
            resultIndex = FindRangeFromList(list.ToArray(), userUrv, userLrv, units, out resultLrv, out resultUrv);
            return resultIndex;
        }
    }
}
