/*
 * Tests whether two floating-point numbers lie within a tolerance of each other.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver
{
    public class NumbersComparer
    {
        public static Boolean Equals(float a, float b, float epsilon)
        {
            // The test is strict against |epsilon|, so a difference exactly equal to epsilon
            // counts as unequal.
            return Math.Abs(a-b) < Math.Abs(epsilon);
        }

        public static Boolean Equals(double a, double b, double epsilon)
        {
            return Math.Abs(a-b) < Math.Abs(epsilon);
        }
    }
}
