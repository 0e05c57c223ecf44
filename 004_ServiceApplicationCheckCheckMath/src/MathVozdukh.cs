/*
 * Scales a nominal pressure by a mass ratio and by temperature, barometric and d*h correction
 * factors.
 */
using System;

namespace ServiceApplication.Check.CheckMath
{
    public class MathVozdukh
    {
        public static double Error(double Pnominal, double Gm, double Ga, double alphaT, double temperature, double Pbarometric, double d, double h)
        {
            double error = Pnominal * (Gm / Ga) * (1 - alphaT * (temperature - 20)) * (1 + 0.001 * (Math.Sqrt(Pbarometric / 760) - 1)) * (1 + d * h);
            return error;
        }
    }
}
