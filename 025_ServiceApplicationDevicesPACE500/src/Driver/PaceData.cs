using System;
using System.Text.RegularExpressions;
using System.Threading;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.Driver
{
    /// <summary>
    /// Text helpers for device replies: number parsing and unit and mode mapping.
    /// </summary>
    public static class PaceData
    {
        #region methods

        /// <summary>
        /// заменяет сепаратор дробной части числа
        /// </summary>
        public static string ReplaceSeparator(string value)
        {
            // Both comma and dot become the current culture's separator so double.TryParse accepts
            // either.
            string s = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            return value.Replace(@",", s).Replace(@".", s);
        }

        /// <summary>
        /// Reads value, units and a/g suffix, e.g. "1.5kpag" gives 1.5, Kpa, GageAuto; "2hpaa"
        /// gives 200, Pa, Absolute.
        /// </summary>
        public static bool ParseValue(string parsingString, out double Point, out HartUnits Units, out PressureMode Mode)
        {
            bool success = false;
            Point = 0;
            Units = HartUnits.NotUsed;
            Mode = PressureMode.GageAuto;

            try
            {
                // Units are lowercase letters immediately followed by a or g; the last letter is
                // taken as the mode.
                Regex regex = new Regex("(?<value>-?(\\d*\\.?\\d*))\\s?(?<units>[a-z]+)(?<gauge>[ag])");
                Match match = regex.Match(parsingString);
                // Match is never null; a failed match gives empty groups, which fail ParseUnits.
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

                        // The value is multiplied by the unit factor, e.g. 3 cmh2o gives 30 in
                        // Mmh2o68.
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
                success = false;
            }

            return success;
        }


        /// <summary>
        /// Maps a unit name to HartUnits plus a multiplier into that unit; unknown names return
        /// false with NotUsed.
        /// </summary>
        public static bool ParseUnits(string str, out HartUnits units, out double coeff)
        {
            str = str.ToLower();
            bool success = true;
            coeff = 1.0;
            units = HartUnits.NotUsed;

            // Order matters since matching is by substring: mbar before bar, hpa and mpa and kpa
            // before pa, mmh2o before mh2o.
            if (str.Contains("atm")) units = HartUnits.Atm;
            else if (str.Contains("mbar")) units = HartUnits.Mbar;
            else if (str.Contains("bar")) units = HartUnits.Bar;
            else if (str.Contains("mpa")) units = HartUnits.UserMpa;
            else if (str.Contains("kpa")) units = HartUnits.Kpa;
            else if (str.Contains("hpa"))
            {
                units = HartUnits.Pa;
                coeff = 100.0;
            }
            else if (str.Contains("pa")) units = HartUnits.Pa;
            else if (str.Contains("cmh2o"))
            {
                units = HartUnits.Mmh2o68;
                coeff = 10.0;
            }
            else if (str.Contains("cmhg"))
            {
                units = HartUnits.Mmhg;
                coeff = 10.0;
            }
            else if (str.Contains("fth2o")) units = HartUnits.FtH2O68;
            else if (str.Contains("fth2o4")) units = HartUnits.NotUsed;
            else if (str.Contains("inh2o")) units = HartUnits.InchesH2O68;
            else if (str.Contains("inh2o4")) units = HartUnits.UserInchH2O;
            else if (str.Contains("inh2o60")) units = HartUnits.UserInchH2Osign;
            else if (str.Contains("inhg")) units = HartUnits.InchesHg;
            else if (str.Contains("kg/cm2")) units = HartUnits.Kgcm2;
            else if (str.Contains("kg/m2"))
            {
                // Maps to Kgcm2 with the factor 10000 as written.
                units = HartUnits.Kgcm2;
                coeff = 10000.0;
            }
            else if (str.Contains("lb/ft2"))
            {
                units = HartUnits.Psi;
                coeff = 144.0;
            }
            else if (str.Contains("mmh2o")) units = HartUnits.Mmh2o68;
            else if (str.Contains("mmhg")) units = HartUnits.Mmhg;
            else if (str.Contains("mh2o"))
            {
                units = HartUnits.Mmh2o68;
                coeff = 1000.0;
            }
            else if (str.Contains("mhg"))
            {
                units = HartUnits.Mmhg;
                coeff = 1000.0;
            }
            else if (str.Contains("psi")) units = HartUnits.Psi;
            else if (str.Contains("torr")) units = HartUnits.Torr;
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns the last space-separated token that parses as a number, e.g. "P 12.5 kpa" gives
        /// 12.5.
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
		/// Builds the device unit token; unsupported units throw instead of returning an empty
		/// string.
		/// </summary>
		public static String HartUnitsToPaceUnits(HartUnits Units) 
		{
			String str = String.Empty;
			switch(Units)
			{
				case HartUnits.Atm: str = "atm"; break;
				case HartUnits.Bar: str = "bar"; break;
				case HartUnits.Kpa: str = "kpa"; break;
				case HartUnits.UserMpa: str = "mpa"; break;
				case HartUnits.Pa: str = "pa"; break;
				case HartUnits.Mbar: str = "mbar"; break;
				case HartUnits.Mmhg: str = "mmhg"; break;
				case HartUnits.MmH2o:
				case HartUnits.Mmh2o68: str = "mmh2o"; break;
				case HartUnits.Psi: str = "psi"; break;
				case HartUnits.InchesHg: str = "inhg"; break;
				case HartUnits.InchesH2O68: str = "inh2o"; break;
				case HartUnits.Kgcm2: str = "kcm2"; break;
				case HartUnits.Torr: str = "torr"; break;

				case HartUnits.FtH2O68:
				case HartUnits.UserInchH2O: 
				default:
					throw new Exception("Pace5000: использование единиц, не поддерживаемых прибором");
			}
			return str;
		}


		/// <summary>
		/// Inverse of the a/g suffix; other modes yield an empty string.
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
