using System;

namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Метод наименьших квадратов для коэффициентов модуля: давление как полином от кодов
    /// давления и температуры, P = сумма k[i * (tScale + 1) + j] * pcode^i * tcode^j
    /// (i = 0..pScale, j = 0..tScale), в том порядке, в каком калибратор хранит коэффициенты.
    /// </summary>
    public static class LSM
    {
        /// <summary>
        /// Решает нормальные уравнения методом Гаусса. Возвращает null, если точек меньше, чем
        /// коэффициентов, или система вырождена.
        /// </summary>
        public static decimal[] GetCoeffts(byte pScale, byte tScale, decimal[] pcode, decimal[] tcode, decimal[] p)
        {
            // For example, pScale 2 and tScale 1 give 6 coefficients, and pcode*tcode sits at
            // index 1 * 2 + 1 = 3.
            int count = (pScale + 1) * (tScale + 1);
            // Elements beyond the shortest of the three arrays are ignored.
            int n = Math.Min(p.Length, Math.Min(pcode.Length, tcode.Length));
            if (n < count)
            {
                return null;
            }
            try
            {
                // This is the augmented normal-equation matrix: sums of x[k]*x[m], with the
                // right-hand side in the last column.
                decimal[,] a = new decimal[count, count + 1];
                decimal[] x = new decimal[count];
                for (int r = 0; r < n; r++)
                {
                    for (int i = 0; i <= pScale; i++)
                    {
                        for (int j = 0; j <= tScale; j++)
                        {
                            x[i * (tScale + 1) + j] = Power(pcode[r], i) * Power(tcode[r], j);
                        }
                    }
                    for (int k = 0; k < count; k++)
                    {
                        for (int m = 0; m < count; m++)
                        {
                            a[k, m] += x[k] * x[m];
                        }
                        a[k, count] += x[k] * p[r];
                    }
                }
                // Ведущий элемент, меньший этой доли наибольшего диагонального, означает
                // вырожденную систему (например, все точки при одной температуре).
                decimal limit = 0;
                for (int k = 0; k < count; k++)
                {
                    limit = Math.Max(limit, a[k, k]);
                }
                // The singularity threshold is relative. If the largest diagonal is 1e12, pivots
                // up to 1e-6 are rejected. With limit 0, an exact zero pivot is still rejected by
                // the <= test.
                limit *= 1e-18m;
                // Gauss-Jordan elimination with partial pivoting clears entries above and below
                // each pivot. The matrix ends up diagonal, so each coefficient is its right-hand
                // side divided by its diagonal.
                for (int col = 0; col < count; col++)
                {
                    int pivot = col;
                    for (int r = col + 1; r < count; r++)
                    {
                        if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        {
                            pivot = r;
                        }
                    }
                    if (Math.Abs(a[pivot, col]) <= limit)
                    {
                        return null;
                    }
                    for (int m = 0; m <= count; m++)
                    {
                        decimal t = a[col, m];
                        a[col, m] = a[pivot, m];
                        a[pivot, m] = t;
                    }
                    for (int r = 0; r < count; r++)
                    {
                        if (r != col && a[r, col] != 0)
                        {
                            decimal f = a[r, col] / a[col, col];
                            // Columns left of col are already zero in the pivot row, so the loop
                            // starts at col.
                            for (int m = col; m <= count; m++)
                            {
                                a[r, m] -= f * a[col, m];
                            }
                        }
                    }
                }
                decimal[] result = new decimal[count];
                for (int k = 0; k < count; k++)
                {
                    result[k] = a[k, count] / a[k, k];
                }
                return result;
            }
            catch (OverflowException)
            {
                return null;
            }
            catch (DivideByZeroException)
            {
                return null;
            }
        }

        /// <summary>
        /// Power 0 returns 1, even for a zero value, so the constant term is always 1.
        /// </summary>
        private static decimal Power(decimal value, int power)
        {
            decimal result = 1;
            for (int i = 0; i < power; i++)
            {
                result *= value;
            }
            return result;
        }
    }
}
