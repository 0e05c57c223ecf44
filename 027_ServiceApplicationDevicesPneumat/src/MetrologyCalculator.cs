/*
 * Maps an input reading linearly from the input range onto the output range and compares that
 * expected value with the stored output reading, giving absolute and percent error. All six values
 * are fixed in the constructor and read by the instance methods. The static helpers pick a factor
 * by alphaP and scale an accuracy by it.
 */
namespace ServiceApplication.Devices.PneumaticOutputTransduser.MetrologyPart
{
    public class MetrologyCalculator
    {
        public double StandartInputSignalValue { get; private set; }

        public double StandartOutputSignalValue { get; private set; }

        public double InputUrv { get; private set; }

        public double InputLrv { get; private set; }

        public double OutputUrv { get; private set; }

        public double OutputLrv { get; private set; }

        public double OutputRange 
        { 
            get 
            { 
                return OutputUrv - OutputLrv;
            }
        }

        public double InputRange
        {
            get
            {
                return InputUrv - InputLrv;
            }
        }


        /// <summary>
        /// Every argument defaults to zero, so with the defaults InputRange is zero and the
        /// computed expected output is not a finite number.
        /// </summary>
        public MetrologyCalculator(double standartInputSignalValue = 0, double standartOutputSignalValue = 0, double inputUrv = 0, double inputLrv = 0, double outputUrv = 0, double outputLrv = 0)
        {
            StandartInputSignalValue = standartInputSignalValue;
            StandartOutputSignalValue = standartOutputSignalValue;
            InputUrv = inputUrv;
            InputLrv = inputLrv;
            OutputUrv = outputUrv;
            OutputLrv = outputLrv;
        }

        public double ComputeAbsoluteAccuracy()
        {
            // Positive when the scaled expected value is above the stored output value.
            return ComputeStandartOutputSignalValue() - StandartOutputSignalValue;
        }

        public double ComputeRelativeAccuracy()
        {
            // Percent of the output span: an error of 0.08 over a range of 16 gives 0.5.
            return ComputeAbsoluteAccuracy() / OutputRange * 100.0;
        }

        public static double ComputeGammaK(double alphaP)
        {
            // Bands are closed below and open above; anything under 0.20, or NaN, reaches the
            // final 0.89.
            if (alphaP >= 0.20 && alphaP < 0.25)
            {
                return 0.89;
            }
            else if (alphaP >= 0.25 && alphaP < 0.33)
            {
                return 0.88;
            }
            else if (alphaP >= 0.33 && alphaP < 0.40)
            {
                return 0.86;
            }
            else if (alphaP >= 0.40 && alphaP < 0.50)
            {
                return 0.77;
            }
            else if (alphaP >= 0.50)
            {
                return 0.65;
            }
            return 0.89;
        }

        public double ComputeStandartOutputSignalValue()
        {
            // With input 0–100, output 4–20 and input 50: 50 × 16 / 100 + 4 = 12.
            return ((StandartInputSignalValue - InputLrv) * OutputRange / InputRange) + OutputLrv;
        }

        public static double ComputeAccuracyLimitUsingGammaK(double accuracy, double gammaK)
        {
            // For example, accuracy 0.5 with factor 0.86 gives 0.43.
            return accuracy * gammaK;
        }
    }
}
