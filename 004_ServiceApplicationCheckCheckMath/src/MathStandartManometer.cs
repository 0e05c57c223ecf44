/*
 * Computes the figures for certifying a pressure gauge as a reference: a temperature correction,
 * the error against a higher-level reading, the variation between up and down strokes, and the
 * margin-adjusted limits. All methods are static and share no state. Error takes the correction as
 * an input, so TemperatureCorrection's result is added to the pressure there.
 */
using System;

namespace ServiceApplication.Check.CheckMath
{
    /// <summary>
    /// Математических алгоритмов для реализации признания манометра образцовым.
    /// </summary>
    public class MathStandartManometer
    {
        /// <summary>
        /// Вычислить поправку на температуру
        /// </summary>
        /// <param name="temperature">Поверочная температура</param>
        /// <param name="temperatureNormal">Температура, при которой нормируется предел основной погрешности</param>
        /// <param name="accuracy">Класс точности</param>
        /// <param name="urv">Верхний предел измерений</param>
        /// <param name="lrv">Нижний предел измерений</param>
        /// <param name="pressure">Текущее значение давления</param>
        public static double TemperatureCorrection(double temperature,
            double temperatureNormal,
            double accuracy,
            double urv,
            double lrv,
            double pressure)
        {
            double correction = 0;
            double koefXy; // Коэффициент влияния
            double pressureInterval = urv - lrv;
            double koefK = 0;// Температурный градиент

            // Classes below 0.3 use influence factor 400 and split the gradient at an upper limit
            // of 3000; other classes use 250 and split at 150 and 10000.
            if (accuracy < 0.3)
            {
                koefXy = 400;
                if (urv < 3000)
                {
                    koefK = 0.0004;
                }
                else
                {
                    koefK = 0.0003;
                }
            }
            else
            {
                koefXy = 250;
                if (urv < 150)
                {
                    koefK = 0.00035;
                }
                else if (urv < 10000)
                {
                    koefK = 0.0004;
                }
                else
                {
                    koefK = 0.0003;
                }
            }
            // Example: normal 20, temperature 25, accuracy 0.15, range 0 to 1000, pressure 500
            // gives (20-25)*400*0.0004*500/1000 = -0.4. A zero span yields infinity or NaN rather
            // than an exception.
            correction = (temperatureNormal - temperature) * koefXy * koefK * pressure / pressureInterval;
            return correction;
        }

        /// <summary>
        /// Погрешность эталонного манометра
        /// </summary>
        /// <param name="pressure">Текущее значение давления</param>
        /// <param name="temperatureCorrection">Поправка на температуру</param>
        /// <param name="previousValue">Показания вышестоящего образцового средства измерений</param>
        public static double Error(double pressure,
            double temperatureCorrection,
            double previousValue,
            int divisionsCount)
        {
            double error = 0;
            // The reference reading minus the corrected pressure, in percent of divisionsCount:
            // previous 100, pressure 99.5, correction 0.2 and 100 divisions give 0.3.
            error = (previousValue - (pressure + temperatureCorrection)) * 100 / divisionsCount;
            return error;
        }

        public static double Variation(double pressureUp,
            double pressureDown,
            double urv, double lrv)
        {
            // The absolute value makes the order of up and down readings irrelevant. The result is
            // in percent of the span.
            return Math.Abs((pressureDown - pressureUp) * 100 / (urv - lrv));
        }

        /// <summary>
        /// Only alphaP of 0.4 or more shrinks the accuracy limit: 0.4 gives 0.82, so accuracy 1.0
        /// becomes 0.82. At 0.3 the factor 0.91 is chosen but discarded, gammaK is 1 and the limit
        /// is unchanged. Variation always passes through.
        /// </summary>
        public static void GetAccuracyAndVariationLimits(double alphaP,
            double specifiedAccuracy,
            double specifiedVariation,
            out double gammaK,
            out double resultAccuracyLimit,
            out double resultVariationLimit)
        {
            resultAccuracyLimit = specifiedAccuracy;
            double koef = 0;
            if (alphaP <= 0.2)
            {
                koef = 0.94;
            }
            else if (alphaP <= 0.25)
            {
                koef = 0.93;
            }
            else if (alphaP <= 0.33)
            {
                koef = 0.91;
            }
            else if (alphaP <= 0.4)
            {
                koef = 0.82;
            }
            else
            {
                koef = 0.7;
            }

            if (alphaP >= 0.4)
            {
                resultAccuracyLimit = koef * specifiedAccuracy;
                gammaK = koef;
            }
            else
            {
                resultAccuracyLimit = specifiedAccuracy;
                gammaK = 1;
            }
            resultVariationLimit = specifiedVariation;
        }
    }
}
