/*
 * Converts between the device's pressure text and program values. ParseValue splits a reading such
 * as "2.5 hpaa" into number, unit and gauge letter, then uses ParseUnits to map the unit to a
 * HartUnits value and a scale factor that is applied to the number. Numbers go through
 * ReplaceSeparator before parsing so they read correctly under the current culture.
 * HartUnitsToPaceUnits and PressureModeToString work the other way, producing the unit and mode
 * text the device expects.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.Driver
{
    public static class PaceData
    {
        #region methods

        /// <summary>
        /// заменяет сепаратор дробной части числа
        /// </summary>
        public static string ReplaceSeparator(string value)
        {
            // Both ',' and '.' become the current culture's decimal separator, so double.TryParse
            // reads either form; under a culture using ',', "1.5" becomes "1,5".
            string s = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            return value.Replace(@",", s).Replace(@".", s);
        }

        /// <summary>
        /// All outputs are set to defaults before parsing, so any failure returns false with 0,
        /// Not_Used and GageAuto.
        /// </summary>
        public static bool ParseValue(string parsingString, out double Point, out HartUnits Units, out PressureMode Mode)
        {
            bool success = false;
            Point = 0;
            Units = HartUnits.Not_Used;
            Mode = PressureMode.GageAuto;

            try
            {
                // Units are a lowercase letter then letters, digits or slashes (e.g. mmh2o,
                // kg/cm2), immediately followed by a or g; the last letter is taken as the mode.
                Regex regex = new Regex("(?<value>-?(\\d*\\.?\\d*))\\s?(?<units>[a-z][a-z0-9/]*)(?<gauge>[ag])");
                // Greedy units backtrack by one letter to leave the gauge suffix: in "12.5 kpaa"
                // units is "kpa" and gauge is "a", and in "3 psig" units is "psi" and gauge is
                // "g".
                Match match = regex.Match(parsingString);
                // When nothing matches, Match is not null but its groups are empty, so ParseUnits
                // receives "" and the method returns false.
                if (match != null)
                {
                    double coeff;
                    string strValue = match.Groups["value"].Value;
                    strValue = ReplaceSeparator(strValue);

                    if (!ParseUnits(match.Groups["units"].Value, out Units, out coeff))
                    {
                        success = false;
                    }
                    else
                    {
                        string modeStr = match.Groups["gauge"].Value;
                        if (modeStr == "a")
                        {
                            Mode = PressureMode.Absolute;
                        }
                        else if (modeStr == "g")
                        {
                            Mode = PressureMode.GageAuto;
                        }

                        // Worked case "2.5 hpaa": ParseUnits gives pascals with coeff 100, so
                        // Point becomes 250 and Mode is Absolute. An empty number group fails
                        // TryParse and returns false.
                        if (double.TryParse(ReplaceSeparator(strValue), out Point))
                        {
                            Point = Point * coeff;
                            success = true;
                        }
                        else success = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception is reported only as false, with the outputs left wherever they had
                // got to.
                success = false;
            }

            return success;
        }


        /// <summary>
        /// The input is lowercased and the first substring test that hits wins, giving a unit and a
        /// multiplier into that unit's scale. An unmatched string returns false with Not_Used and
        /// 1. Note that "fth2o4" is recognised but returns Not_Used with success true.
        /// </summary>
        public static bool ParseUnits(string str, out HartUnits units, out double coeff)
        {
            str = str.ToLower();
            bool success = true;
            coeff = 1.0;
            units = HartUnits.Not_Used;

            // Order matters since matching is by substring: mbar before bar, hpa and mpa and kpa
            // before pa, fth2o4 before fth2o, inh2o4 and inh2o60 before inh2o, mmh2o before mh2o.
            if (str.Contains("atm")) units = HartUnits.atmospheres;
            else if (str.Contains("mbar")) units = HartUnits.millibars;
            else if (str.Contains("bar")) units = HartUnits.bars;
            else if (str.Contains("mpa")) units = HartUnits.megapascals;
            else if (str.Contains("kpa")) units = HartUnits.kilopascals;
            else if (str.Contains("hpa"))
            {
                // hPa is stored as pascals scaled by 100, so 3 hPa becomes 300 Pa.
                units = HartUnits.pascals;
                coeff = 100.0;
            }
            else if (str.Contains("pa")) units = HartUnits.pascals;
            else if (str.Contains("cmh2o"))
            {
                // One cmH2O is ten mmH2O, so 4 cmh2o becomes 40 mmH2O.
                units = HartUnits.millimeters_of_water_per_68_degress_F;
                coeff = 10.0;
            }
            else if (str.Contains("cmhg"))
            {
                // Same tenfold step for mercury: 7 cmHg becomes 70 mmHg.
                units = HartUnits.millimeters_of_mercury_per_0_degress_C;
                coeff = 10.0;
            }
            else if (str.Contains("fth2o4")) units = HartUnits.Not_Used;
            else if (str.Contains("fth2o")) units = HartUnits.feet_of_water_per_68_degress_F;
            else if (str.Contains("inh2o4")) units = HartUnits.inches_of_water_per_4_degress_C;
            else if (str.Contains("inh2o60")) units = HartUnits.inches_of_water_per_60_degress_F;
            else if (str.Contains("inh2o")) units = HartUnits.inches_of_water_per_68_degress_F;
            else if (str.Contains("inhg")) units = HartUnits.inches_of_mercury_per_0_degrees_C;
            else if (str.Contains("kg/cm2")) units = HartUnits.kilograms_per_square_centimeter;
            else if (str.Contains("kg/m2"))
            {
                // Maps to Kgcm2: 10000 kg/m2 make 1 kg/cm2.
                units = HartUnits.kilograms_per_square_centimeter;
                // Example: 5000 kg/m2 times 1/10000 gives 0.5 kg/cm2.
                coeff = 1.0 / 10000.0;
            }
            else if (str.Contains("lb/ft2"))
            {
                units = HartUnits.pounds_per_square_inch;
                // 144 square inches make a square foot, so 288 lb/ft2 becomes 2 psi.
                coeff = 1.0 / 144.0;
            }
            else if (str.Contains("mmh2o")) units = HartUnits.millimeters_of_water_per_68_degress_F;
            else if (str.Contains("mmhg")) units = HartUnits.millimeters_of_mercury_per_0_degress_C;
            else if (str.Contains("mh2o"))
            {
                // Checked after "mmh2o" and "cmh2o", so only plain metres reach here; 0.2 mH2O
                // becomes 200 mmH2O.
                units = HartUnits.millimeters_of_water_per_68_degress_F;
                coeff = 1000.0;
            }
            else if (str.Contains("mhg"))
            {
                // Reached only after "mmhg", "cmhg" and "inhg" have missed; 0.1 mHg becomes 100
                // mmHg.
                units = HartUnits.millimeters_of_mercury_per_0_degress_C;
                coeff = 1000.0;
            }
            else if (str.Contains("psi")) units = HartUnits.pounds_per_square_inch;
            else if (str.Contains("torr")) units = HartUnits.torr;
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Splits on single spaces and tries each token, so the last numeric token wins: "P 1.25
        /// kPa 3" yields 3. Empty tokens from double spaces fail TryParse and are skipped.
        /// </summary>
        public static bool ParseValue(string inputString, out double Value)
        {
            bool success = false;
            String[] DataFields = inputString.Split(' ');
            Value = 0;
            foreach (string str in DataFields)
            {
                double res;
                if (double.TryParse(ReplaceSeparator(str), out res))
                {
                    Value = res;
                    success = true;
                }
            }
            return success;
        }

		/// <summary>
		/// Reverse of ParseUnits for the units the device accepts. Pascals always become "pa", and
		/// both millimetre-of-water variants share "mmh2o". Feet of water, inches of water at 4 °C
		/// and any other unit throw, so units parsed from "fth2o" or "inh2o4" cannot be sent back.
		/// </summary>
		public static String HartUnitsToPaceUnits(HartUnits Units) 
		{
			String str = String.Empty;
			switch(Units)
			{
				case HartUnits.atmospheres: str = "atm"; break;
				case HartUnits.bars: str = "bar"; break;
				case HartUnits.kilopascals: str = "kpa"; break;
				case HartUnits.megapascals: str = "mpa"; break;
				case HartUnits.pascals: str = "pa"; break;
				case HartUnits.millibars: str = "mbar"; break;
				case HartUnits.millimeters_of_mercury_per_0_degress_C: str = "mmhg"; break;
				case HartUnits.millimeters_of_water_per_4_degress_C:
				case HartUnits.millimeters_of_water_per_68_degress_F: str = "mmh2o"; break;
				case HartUnits.pounds_per_square_inch: str = "psi"; break;
				case HartUnits.inches_of_mercury_per_0_degrees_C: str = "inhg"; break;
				case HartUnits.inches_of_water_per_68_degress_F: str = "inh2o"; break;
				case HartUnits.kilograms_per_square_centimeter: str = "kg/cm2"; break;
				case HartUnits.torr: str = "torr"; break;

				case HartUnits.feet_of_water_per_68_degress_F:
				case HartUnits.inches_of_water_per_4_degress_C: 
				default:
					throw new Exception("Pace5000: использование единиц, не поддерживаемых прибором");
			}
			return str;
		}


		/// <summary>
		/// Produces the same 'a' and 'g' suffixes that ParseValue reads; any other mode gives an
		/// empty string.
		/// </summary>
		public static string PressureModeToString(PressureMode pressureMode)
		{
			switch(pressureMode)
			{
				case PressureMode.Absolute: return "a";
				case PressureMode.GageAuto: return "g";
				default: return string.Empty;
			}
		}

        #endregion
    }
}
