using System;

namespace ServiceApplication.PneumaticOutputCheck.MetrologyPart
{
    /// <summary>
    /// Метрологический запас поверки: отношение погрешности средств поверки к пределу допускаемой
    /// погрешности поверяемого прибора.
    /// </summary>
    public class MetrologyCalculator
    {
        public double InputMeasurerAccuracy { get; private set; }

        public double OutputMeasurerAccuracy { get; private set; }

        public double DeviceAccuracyLimit { get; private set; }

        public MetrologyCalculator(double inputMeasurerAccuracy, double outputMeasurerAccuracy, double deviceAccuracyLimit)
        {
            InputMeasurerAccuracy = inputMeasurerAccuracy;
            OutputMeasurerAccuracy = outputMeasurerAccuracy;
            DeviceAccuracyLimit = deviceAccuracyLimit;
        }

        /// <summary>
        /// AlphaP: погрешности эталонов входного и выходного сигналов складываются как независимые
        /// (корень из суммы квадратов) и делятся на предел погрешности прибора.
        /// </summary>
        public double ComputeAlphaP()
        {
            return Math.Sqrt(InputMeasurerAccuracy * InputMeasurerAccuracy + OutputMeasurerAccuracy * OutputMeasurerAccuracy) / DeviceAccuracyLimit;
        }
    }
}
