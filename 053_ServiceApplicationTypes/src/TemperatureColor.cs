using System;
using System.Drawing;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Maps a value in [min, max] to a hue from 0.7 at min (blue side) down to 0 at max (red); e.g.
    /// min 0, max 100, value 50 gives hue 0.35.
    /// </summary>
    public class TemperatureColor
    {
        public static Color Get(double min, double max, double value)
        {
            // min < max already implies min != max; any value outside the range, or a reversed
            // range, yields black.
            if ((value >= min) && (value <= max) && (min != max) && (min < max))
            {
                return hsv2rgb((1 - (value - min) / (max - min)) * 0.7, 1, 1);
            }
            else
            {
                //в случае неправомерных входных данных, возвращем цвет по умолчанию - черный
                return Color.Black;
            }
        }

        /// <summary>
        /// Same mapping with caller-chosen saturation and brightness, both required to lie in [0,
        /// 1].
        /// </summary>
        public static Color Get(double min, double max, double value, double saturation, double brightness)
        {
            if ((value >= min) && (value <= max) && (min != max) && (min < max)
                && (saturation >= 0.0) && (saturation <= 1.0) && (brightness >= 0.0) && (brightness <= 1.0))
            {
                return hsv2rgb((1 - (value - min) / (max - min)) * 0.7, saturation, brightness);
            }
            else
            {
                //в случае неправомерных входных данных, возвращем цвет по умолчанию - черный
                return Color.Black;
            }

        }

        //преобразование цвета из hsv в rgb
        private static Color hsv2rgb(double h, double s, double v)
        {
            int r = 0, g = 0, b = 0;
            if (s == 0)
            {
                // если s == 0, то все три цвета равны v 
                // (т.к. при s==0 теряется цвет, остаётся только яркость)
                r = Convert.ToInt32(v * 255.0);
                g = Convert.ToInt32(v * 255.0);
                b = Convert.ToInt32(v * 255.0);
            }
            else
            {
                // varH of exactly 6 would select no sector, so it wraps to 0, the same hue as red.
                double varH = h * 6;
                if (varH == 6) varH = 0;
                // т.е. h должен быть [0..5]
                // код не чувствителен к выходу h за границы, но формулы в описании не работают
                double i = Math.Floor(varH);
                // целая часть varH
                double lowValue = v * (1 - s);
                double fallingValue = v * (1 - s * (varH - i));
                double risingValue = v * (1 - s * (1 - (varH - i)));

                double varR, varG, varB;
                // Sector i picks which channel is full, which is at the floor and which ramps;
                // e.g. varH 2.1 falls in sector 2 with blue rising.
                if (i == 0) { varR = v; varG = risingValue; varB = lowValue; }
                else if (i == 1) { varR = fallingValue; varG = v; varB = lowValue; }
                else if (i == 2) { varR = lowValue; varG = v; varB = risingValue; }
                else if (i == 3) { varR = lowValue; varG = fallingValue; varB = v; }
                else if (i == 4) { varR = risingValue; varG = lowValue; varB = v; }
                else { varR = v; varG = lowValue; varB = fallingValue; }
                // если i == 5

                r = Convert.ToInt32(varR * 255.0);
                g = Convert.ToInt32(varG * 255.0);
                b = Convert.ToInt32(varB * 255.0);
            }

            return Color.FromArgb(r, g, b);
        }
    }
}
