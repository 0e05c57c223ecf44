using System;

namespace ServiceApplication.Check.CheckMath
{
    /// <summary>
    /// Математические алгоритмы для реализации поверки реле давления.
    /// </summary>
    public class MathPressureRelay
    {
        /// <summary>
        /// Погрешность срабатывания контакта.
        /// </summary>
        /// <param name="pressurePoint">Давление уставки по прибору</param>
        /// <param name="pressureCurrent">Текущее значение давления</param>
        /// <param name="urv">Верхний предел измерений реле</param>
        /// <param name="lrv">Нижний предел измерений реле</param>
        public static double ContactsError(double pressurePoint, double pressureCurrent, double urv, double lrv)
        {
            // Result is percent of span: setpoint 1.0, trip at 1.05, span 0..2.5 gives +2%.
            // Positive means the contact tripped above the setpoint; urv equal to lrv gives
            // infinity or NaN, not an exception.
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
            // Percent of span like the trip error; the sign is dropped, so swapping up and down
            // strokes gives the same result.
            double variation = (pressureDown - pressureUp) * 100 / (urv - lrv);
            return Math.Abs(variation);
        }

        /// <summary>
        /// Рассчитать допуск и вариацию с учетом запаса точности
        /// </summary>
        /// <param name="specifiedAccuracy">Предел допускаемой основной погрешности поверяемого реле</param>
        /// <param name="specifiedVariation">Предел допускаемой вариации поверяемого реле</param>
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
            // Limits pass through unchanged and gammaK is always 1, so alphaP has no effect here,
            // unlike the manometer and transducer versions.
            resultAccuracyLimit = specifiedAccuracy;
            resultVariationLimit = specifiedVariation;
            gammaK = 1;
        }
    }
}
