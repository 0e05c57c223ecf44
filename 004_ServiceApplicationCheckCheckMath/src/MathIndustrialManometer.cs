using System;

namespace ServiceApplication.Check.CheckMath
{
    /// <summary>
    /// Математика для технических манометров.
    /// </summary>
    public class MathIndustrialManometer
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
            // Always zero whatever the inputs, so Error for this class gets no temperature term
            // unless the caller supplies one.
            return 0;
        }

        /// <summary>
        /// Погрешность технического манометра
        /// </summary>
        /// <param name="pressure">Текущее значение давления</param>
        /// <param name="temperatureCorrection">Поправка на температуру</param>
        /// <param name="pressureStandart">Атмосферное давление</param>
        /// <param name="urv">Верхний предел измерений</param>
        /// <param name="lrv">Нижний предел измерений</param>
        public static double Error(double pressure,
            double temperatureCorrection,
            double pressureStandart,
            double urv, double lrv)
        {
            double error = 0;
            // Percent of span: reading 10.2, zero correction, reference 10.0, span 0..16 gives
            // +1.25%. The correction is added to the reading before the reference is subtracted.
            error = (pressure + temperatureCorrection - pressureStandart) * 100 / (urv - lrv);
            return error;
        }

        /// <summary>
        /// Absolute difference of up and down readings as percent of span; equal limits give
        /// infinity or NaN.
        /// </summary>
        public static double Variation(double pressureUp,
            double pressureDown,
            double urv, double lrv)
        {
            return Math.Abs((pressureDown - pressureUp) * 100 / (urv - lrv));
        }

        /// <summary>
        /// Погрешность срабатывания контакта.
        /// </summary>
        /// <param name="pressurePoint">Давление уставки по прибору</param>
        /// <param name="pressureCurrent">Текущее значение давления</param>
        /// <param name="urv">Верхний предел измерений реле</param>
        /// <param name="lrv">Нижний предел измерений реле</param>
        public static double ContactsError(double pressurePoint, double pressureCurrent, double urv, double lrv)
        {
            double error = (pressureCurrent - pressurePoint) * 100 / (urv - lrv);
            return error;
        }

        /// <summary>
        /// Вариация срабатывания контакта.
        /// </summary>
        /// <param name="pressureUp">Давление срабатывания при прямом ходе</param>
        /// <param name="pressureDown">Давление срабатывания при обратном ходе</param>
        /// <param name="urv">Верхний предел измерений реле</param>
        /// <param name="lrv">Нижний предел измерений реле</param>
        /// <returns>Вариация срабатывания контакта</returns>
        public static double ContactsVariation(double pressureUp, double pressureDown, double urv, double lrv)
        {
            double variation = (pressureDown - pressureUp) * 100 / (urv - lrv);
            return Math.Abs(variation);
        }

        /// <summary>
        /// Рассчитать допуск и вариацию с учетом запаса точности
        /// </summary>
        /// <param name="specifiedAccuracy">Предел допускаемой основной погрешности поверяемого манометра</param>
        /// <param name="specifiedVariation">Предел допускаемой вариации поверяемого манометра</param>
        /// <param name="gammaK">Рассчитанный коэффициент запаса точности</param>
        /// <param name="resultAccuracyLimit">Рассчитанный предел основной погрешности (допуск)</param>
        /// <param name="resultVariationLimit">Рассчитанный предел вариации</param>
        public static void GetAccuracyAndVariationLimits(double alphaP,
            double specifiedAccuracy,
            double specifiedVariation,
            out double gammaK,
            out double resultAccuracyLimit,
            out double resultVariationLimit)
        {
            // Overwritten on both branches below; kept only as an initial value.
            resultAccuracyLimit = specifiedAccuracy;
            double koef = 0;
            // Each bound is inclusive on the upper side, so 0.25 takes 0.93, not 0.91.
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

            // The factor is applied only from 0.4 upward; below that the table value is chosen but
            // the limit stays at full width and gammaK is 1. At exactly 0.4 the factor is 0.82:
            // limit 1.5 becomes 1.23.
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
            // The variation limit is never reduced by the factor.
            resultVariationLimit = specifiedVariation;        
        }
    }
}
