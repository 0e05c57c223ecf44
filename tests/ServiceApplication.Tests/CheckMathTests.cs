using ServiceApplication.Check.CheckMath;
using Xunit;

namespace ServiceApplication.Tests.CheckMath
{
    public class CheckMathTests
    {
        [Fact]
        public void TransducerError_IsPercentOfSpanBetweenSignalAndPressure()
        {
            // 0..100 kPa on 4..20 mA: 50 kPa should give 12 mA, 12.08 mA is +0.5 %.
            Assert.Equal(0.5, MathTransducer.Error(50, 12.08, 100, 0, 20, 4), 9);
            Assert.Equal(12, MathTransducer.Pressure2Signal(50, 4, 20, 0, 100), 9);
            Assert.Equal(0.5, MathTransducer.Variation(12.08, 12.0, 20, 4), 9);
        }

        [Fact]
        public void ManometerErrors_HaveOppositeSigns()
        {
            // Industrial: reading minus reference; standard: reference minus reading, per division count.
            Assert.Equal(1.25, MathIndustrialManometer.Error(10.2, 0, 10.0, 16, 0), 9);
            Assert.Equal(-1.25, MathStandartManometer.Error(10.2, 0, 10.0, 16), 9);
            Assert.Equal(2.5, MathIndustrialManometer.ContactsVariation(5.2, 4.8, 16, 0), 9);
        }

        [Fact]
        public void AccuracyMarginFactor_DependsOnAlphaPBands()
        {
            double gammaK, acc, var;
            // Transducers: always applied, bands include their upper bound, as in ErrorControl.
            MathTransducer.GetAccuracyAndVariationLimits(0.3, 1.0, 0.5, out gammaK, out acc, out var);
            Assert.Equal(0.91, gammaK, 9);
            Assert.Equal(0.91, acc, 9);
            Assert.Equal(0.5, var, 9);

            // Manometers: applied only from alphaP 0.4 on.
            MathIndustrialManometer.GetAccuracyAndVariationLimits(0.3, 1.5, 1.5, out gammaK, out acc, out var);
            Assert.Equal(1, gammaK);
            Assert.Equal(1.5, acc, 9);
            MathStandartManometer.GetAccuracyAndVariationLimits(0.4, 1.5, 1.5, out gammaK, out acc, out var);
            Assert.Equal(1.23, acc, 9);
        }

        [Fact]
        public void RadarAccuracyMargin_UsesTheBandsOfErrorControl()
        {
            // alphaP 0.3 lies in ErrorControl's 0.91 band: 0.5 % becomes 0.455 %.
            double gammaK, acc;
            MathRadar.GetAccuracyLimits(0.3, 0.5, out gammaK, out acc);
            Assert.Equal(0.455, acc, 9);
        }

        [Fact]
        public void StandardManometerTemperatureCorrection_FollowsClassAndLimit()
        {
            // Class 0.15 (< 0.3), urv 1000 (< 3000): (20 - 25) * 400 * 0.0004 * 500 / 1000 = -0.4.
            Assert.Equal(-0.4, MathStandartManometer.TemperatureCorrection(25, 20, 0.15, 1000, 0, 500), 9);
            Assert.Equal(0, MathStandartManometer.TemperatureCorrection(20, 20, 0.6, 1000, 0, 500), 9);
        }

        [Fact]
        public void RadarError_IsDistanceFromCurrentMinusDistance()
        {
            // 0..10 m on 4..20 mA: 12 mA means 5 m, so 4.9 m reads +0.1 m.
            Assert.Equal(0.1, MathRadar.Error(4.9, 12, 10, 0, 20, 4), 9);
        }
    }
}
