using System;

namespace ServiceApplication.Check.CheckMath
{
    /// <summary>
    /// Математические алгоритмы для реализации поверки измерительных преобразователей давления и разности давлений.
    /// </summary>
    public class MathTransducer
    {
        /// <summary>
        /// Рассчитать основную погрешность при работе с эталонным и выходным значением
        /// </summary>
        /// <param name="pressure">Измеренное образцовым манометром значение давления</param>
        /// <param name="measured">Измеренное выходным значением давление</param>
        /// <param name="pressureMax">Верхний предел измерения давления</param>
        /// <param name="pressureMin">Нижний предел измерения давления</param>
        public static double Error(double pressure, double measured, double pressureMax, double pressureMin)
        {
            double result = 0;
            // Both values are normalised to the same span and subtracted, so the result is percent
            // of span: measured 50.5 vs reference 50 on 0..100 gives +0.5%.
            result = ((measured - pressureMin) / (pressureMax - pressureMin)
                      - (pressure - pressureMin) / (pressureMax - pressureMin))
                     * 100;
            return result;
        }

        /// <summary>
        /// Рассчитать основную погрешность
        /// </summary>
        /// <param name="pressure">Устанавившаяся нагрузка на калибраторе</param>
        /// <param name="current">Ток</param>
        /// <param name="pressureMax">Верхний предел измерения давления</param>
        /// <param name="pressureMin">Нижний предел измерения давления</param>
        /// <param name="currentMax">Верхний предел измерения тока</param>
        /// <param name="currentMin">Нижний предел измерения тока</param>
        /// <returns>Основная погрешность</returns>
        public static double Error(double pressure, double current, double pressureMax, double pressureMin, double currentMax, double currentMin)
        {
            double result = 0;
            // Current and pressure are each normalised to their own range: 12.08 mA on 4..20
            // against 50 on 0..100 gives +0.5%.
            result = ((current - currentMin) / (currentMax - currentMin)
                      - (pressure - pressureMin) / (pressureMax - pressureMin))
                     * 100;
            return result;
        }

        /// <summary>
        /// Рассчитать значение вариации
        /// </summary>
        /// <param name="currentUp">Нагрузка, устанавливающаяся при прямом ходе</param>
        /// <param name="currentDown">Нагрузка, устанавливающаяся при обратном ходе</param>
        /// <param name="currentMax">Верхний предел измерения входного сигнала</param>
        /// <param name="currentMin">Нижний предел измерения входного сигнала</param>
        /// <returns>Вариация</returns>
        public static double Variation(double currentUp, double currentDown, double currentMax, double currentMin)
        {
            // Percent of the given range; sign is dropped so stroke order does not matter.
            return Math.Abs((currentUp - currentDown) * 100 / (currentMax - currentMin));
        }

        /// <summary>
        /// Проверка основной погрешности при Рп. ГОСТ8.401-80. п.2.3
        /// </summary>
        /// <param name="gammaD">Приведенная погрешность измерения образцового средства измерений при проверке измерительного преобразователя.</param>
        /// <param name="gammaY">Приведенная погрешность автоматизированной измерительной системы.</param>
        /// <param name="alphaP">Предельное отклонение показания автоматизированной измерительной системы.</param>
        /// <returns>да - условие выполняется; нет - основная погрешность не может быть определена и АИС должна быть признана непригодной</returns>
        public static bool ErrorControl(double gammaD, double gammaY, double alphaP)
        {
            double koef = 0;
            // Same inclusive-upper bands as MathRadar.ErrorControl, and keep them aligned with it.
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
            else if (alphaP <= 0.5)
            {
                koef = 0.7;
            }
            else
            {
                // Values above 0.5 throw rather than failing the check.
                throw new ArgumentOutOfRangeException("Указанное значение alphaP > 0.5\nКласс точности образцового прибора не имеет запаса по классу поверяемого прибора.");
            }
            // Strict less-than: gammaD exactly at koef times gammaY fails.
            return Math.Abs(gammaD) < koef * gammaY;
        }

        /// <summary>
        /// Перевести значение входного сигнала в давление
        /// </summary>
        /// <param name="signal">Значение входного сигнала, мА.</param>
        /// <param name="signalMax">Верхний предел входного сигнала, мА.</param>
        /// <param name="signalMin">Нижний предел входного сигнала, мА.</param>
        /// <param name="pressureMax">Верхний предел давления, кПа</param>
        /// <param name="pressureMin">Нижний предел давления, кПа</param>
        /// <returns>Давление, кПа</returns>
        public static double Signal2Pressure(double signal, double signalMin, double signalMax, double pressureMin, double pressureMax)
        {
            double pressure = 0;
            // 12 mA on 4..20 mA over 0..100 kPa gives 50 kPa; equal signal limits give infinity or
            // NaN.
            pressure = (pressureMax - pressureMin) * (signal - signalMin) / (signalMax - signalMin) + pressureMin;
            return pressure;
        }

        /// <summary>
        /// Перевести давление в значение входного сигнала
        /// </summary>
        /// <param name="pressure">Давление, кПа.</param>
        /// <param name="signalMax">Верхний предел входного сигнала, мА.</param>
        /// <param name="signalMin">Нижний предел входного сигнала, мА.</param>
        /// <param name="pressureMax">Верхний предел давления, кПа</param>
        /// <param name="pressureMin">Нижний предел давления, кПа</param>
        /// <returns>Значение входного сигнала, мА.</returns>
        public static double Pressure2Signal(double pressure, double signalMin, double signalMax, double pressureMin, double pressureMax)
        {
            double signal = 0;
            // Inverse of Signal2Pressure: 50 kPa on 0..100 gives 12 mA on 4..20.
            signal = (signalMax - signalMin) * (pressure - pressureMin) / (pressureMax - pressureMin) + signalMin;
            return signal;
        }

        /// <summary>
        /// Рассчитать доверительные границы для данного случая
        /// </summary>
        public static void GetAccuracyAndVariationLimits(double alphaP,
            double specifiedAccuracy,
            double specifiedVariation,
            out double gammaK,
            out double resultAccuracyLimit,
            out double resultVariationLimit)
        {
            // Default 0.94 covers alphaP up to 0.2; bands exclude the lower bound and include the
            // upper, as in ErrorControl, so 0.25 gives 0.93, 0.33 gives 0.91 and 0.4 gives 0.82
            // in both.
            double koef = 0.94;

            if (alphaP <= 0.2)
            {
                koef = 0.94;
            }
            else if (alphaP > 0.2 && alphaP <= 0.25)
            {
                koef = 0.93;
            }
            else if (alphaP > 0.25 && alphaP <= 0.33)
            {
                koef = 0.91;
            }
            else if (alphaP > 0.33 && alphaP <= 0.4)
            {
                koef = 0.82;
            }
            else if (alphaP > 0.4)
            {
                koef = 0.7;
            }


            gammaK = koef;
            // Factor always applied to accuracy: 1.0 with alphaP 0.3 gives 0.91. Variation stays
            // unchanged.
            resultAccuracyLimit = koef * specifiedAccuracy;
            resultVariationLimit = specifiedVariation;
        }
    }
}
