/*
 * Scans a sequence of doubles once through its enumerator and keeps the largest or smallest value
 * seen.
 */
using System.Collections.Generic;

namespace ServiceApplication.Types
{
    public static class Arrays
    {
        public static double Max(IEnumerable<double> array)
        {
            // Starting at double.MinValue means a null or empty input returns double.MinValue. For
            // {3, 7, 5} the result is 7. NaN elements never pass the comparison, so they are
            // skipped.
            double res = double.MinValue;

            if (array != null)
            {
                IEnumerator<double> tmp = array.GetEnumerator();
                while (tmp.MoveNext())
                {
                    if (tmp.Current > res) res = tmp.Current;
                }
            }

            return res;
        }

        public static double Min(IEnumerable<double> array)
        {
            // Mirrors Max: a null or empty input returns double.MaxValue.
            double res = double.MaxValue;

            if (array != null)
            {
                IEnumerator<double> tmp = array.GetEnumerator();

                while (tmp.MoveNext())
                {
                    if (tmp.Current < res) res = tmp.Current;
                }
            }

            return res;
        }
    }
}
