using System;

namespace ServiceApplication.Check.CheckMath
{
    /// <summary>
    /// Математические алгоритмы для реализации поверки уровнемера радарного.
    /// </summary>
    public class MathRadar
    {
        /// <summary>
        /// Рассчитать основную погрешность
        /// </summary>
        /// <param name="distance">Расстояние</param>
        /// <param name="current">Ток</param>
        /// <param name="distanceMax">Верхний предел измерения расстояния</param>
        /// <param name="distanceMin">Нижний предел измерения расстояния</param>
        /// <param name="currentMax">Верхний предел измерения тока</param>
        /// <param name="currentMin">Нижний предел измерения тока</param>
        /// <returns>Основная погрешность</returns>
        public static double Error(double distance, double current, double distanceMax, double distanceMin, double currentMax, double currentMin)
        {
            double result = 0;
            // Maps current linearly onto the distance range: 12 mA on 4..20 mA over 0..10 m gives
            // 5 m. The result is in distance units, not percent.
            double instrumentDistance = (current - currentMin) / (currentMax - currentMin) * (distanceMax - distanceMin) + distanceMin;
            result = instrumentDistance - distance;
            return result;
        }

        /// <summary>
        /// Рассчитать значение вариации
        /// </summary>
        /// <param name="currentUp">Ток, устанавливающийся при прямом ходе</param>
        /// <param name="currentDown">Ток, устанавливающийся при обратном ходе</param>
        /// <param name="currentMax">Верхний предел измерения тока</param>
        /// <param name="currentMin">Нижний предел измерения тока</param>
        /// <returns>Вариация</returns>
        public static double Variation(double currentUp, double currentDown, double currentMax, double currentMin)
        {
            // Raw current difference in mA; the current limits are accepted but unused, so no
            // percent scaling is done.
            return Math.Abs(currentUp - currentDown);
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
            // Bands have inclusive upper bounds: 0.2 and below is 0.94, up to 0.5 is 0.7.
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
                // Any alphaP above 0.5 throws instead of returning false, so callers must catch or
                // prevalidate.
                throw new ArgumentOutOfRangeException("Указанное значение alphaP > 0.5\nКласс точности образцового прибора не имеет запаса по классу поверяемого прибора.");
            }
            // Strict comparison: gammaD equal to the reduced limit fails. Example: gammaY 0.5,
            // alphaP 0.3 gives limit 0.455.
            return Math.Abs(gammaD) < koef * gammaY;
        }

        /// <summary>
        /// Перевести значение входного сигнала в расстояние
        /// </summary>
        /// <param name="signal">Значение входного сигнала, мА.</param>
        /// <param name="signalMax">Верхний предел входного сигнала, мА.</param>
        /// <param name="signalMin">Нижний предел входного сигнала, мА.</param>
        /// <param name="distanceMax">Верхний предел расстояния, м</param>
        /// <param name="distanceMin">Нижний предел расстояния, м</param>
        /// <returns>Расстояние, м</returns>
        public static double Signal2Distance(double signal, double signalMin, double signalMax, double distanceMin, double distanceMax)
        {
            double distance = 0;
            // 12 mA on 4..20 mA over 0..10 m gives 5 m; equal signal limits divide by zero.
            distance = (distanceMax - distanceMin) * (signal - signalMin) / (signalMax - signalMin) + distanceMin;
            return distance;
        }

        /// <summary>
        /// Перевести расстояние в значение входного сигнала
        /// </summary>
        /// <param name="distance">Расстояние, м</param>
        /// <param name="signalMax">Верхний предел входного сигнала, мА.</param>
        /// <param name="signalMin">Нижний предел входного сигнала, мА.</param>
        /// <param name="distanceMax">Верхний предел расстояния, м</param>
        /// <param name="distanceMin">Нижний предел расстояния, м</param>
        /// <returns>Значение входного сигнала, мА.</returns>
        public static double Distance2Signal(double distance, double signalMin, double signalMax, double distanceMin, double distanceMax)
        {
            double signal = 0;
            // Inverse of Signal2Distance: 5 m on 0..10 m gives 12 mA on 4..20 mA.
            signal = (signalMax - signalMin) * (distance - distanceMin) / (distanceMax - distanceMin) + signalMin;
            return signal;
        }

        /// <summary>
        /// Bands exclude the lower bound and include the upper, as in ErrorControl, but values
        /// above 0.5 never throw: up to 0.2 gives 0.94, above 0.4 gives 0.7.
        /// So 0.25 gives 0.93, 0.33 gives 0.91 and 0.4 gives 0.82 in both.
        /// </summary>
        public static void GetAccuracyLimits(double alphaP, double specifiedAccuracy, out double gammaK, out double resultAccuracyLimit)
        {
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
            // Factor is always applied: accuracy 0.5 with alphaP 0.45 gives 0.35.
            resultAccuracyLimit = koef * specifiedAccuracy;
        }
    }
}
