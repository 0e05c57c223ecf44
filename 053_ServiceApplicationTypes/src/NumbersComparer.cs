/*
 * Treats two floats or doubles as equal when their difference is strictly under the epsilon's
 * magnitude.
 */
using System;

namespace ServiceApplication.Types
{
	public class NumbersComparer
	{
		public static bool Equals(float a, float b, float epsilon)
		{
			return Math.Abs(a - b) < Math.Abs(epsilon);
		}

        public static bool Equals(double a, double b, double epsilon)
		{
			return Math.Abs(a - b) < Math.Abs(epsilon);
		}
	}
}
