using System;
using System.Text;



namespace ServiceApplication.Report.Rtf
{
	internal class RtfDataConverter
	{
		/// <summary>
		/// Millimetres per point (25.4 / 72); 20 twips make one point.
		/// </summary>
		const double k = 0.35277777777777775;

		public static double twip2mm(double twip)
		{
			// Example: 1440 twips / 20 × 0.35277… gives 25.4 mm.
			return Math.Round(twip / 20.0 * k, 3);
		}

		public static double mm2twip(double mm)
		{
			return Math.Round(mm * 20 / k, 0);
		}
					
		/// <summary>
		/// Encodes the text as windows-1251 and writes bytes from 128 up as RTF \'hh escapes,
		/// leaving lower characters literal. Text and bytes are matched by index, which assumes one
		/// byte per character. '\', '{' and '}' are preceded by a backslash so they appear as
		/// literal text.
		/// </summary>
		public static string String2Ascii(string text)
		{
			Encoding unicode = Encoding.GetEncoding("windows-1251");
			StringBuilder ascii= new StringBuilder();
			byte[] unicodeBytes = unicode.GetBytes(text);
			for (int i = 0; i < text.Length; i++)
			{
				if (unicodeBytes[i] < 128) 
				{
					ascii.Append(text[i] == '\\' || text[i] == '{' || text[i] == '}' ? "\\" + text[i] : text[i].ToString());
				}	 
				else 
				{
					ascii.AppendFormat("\\'{0:x2}", unicodeBytes[i]);
				}
			}
			return ascii.ToString();
		}

		public static string GetSymbolCode(char c)
		{
			string monogram = "абвгдежзийклмнопрстуфхцчшщъыьэюя";
			byte[] unicode = Encoding.Unicode.GetBytes(monogram);

			return string.Empty;
		}
	}
}
