/*
 * Wraps the Windows QueryPerformanceCounter and QueryPerformanceFrequency calls: take two
 * GetCounter readings, then pass them to GetDuration, earlier first, to get elapsed seconds.
 * GetCounter returns 0 if the query fails.
 */
using System.Runtime.InteropServices;

namespace ServiceApplication.Devices.m520.Driver
{
  public static class PerformanceCounter
  {
    [DllImport("kernel32.dll")]
    private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

    [DllImport("kernel32.dll")]
    private static extern bool QueryPerformanceFrequency(out long lpFrequency);

    public static long GetCounter()
    {
      long res;
      if (QueryPerformanceCounter(out res))
      {
        return res;
      }
      return 0;
    }

    public static double GetDuration(long value1, long value2)
    {
      double res = double.MaxValue;

      long frequency;
      if (QueryPerformanceFrequency(out frequency))
      {
        // Ticks divided by ticks per second, so 5,000,000 ticks at 10,000,000 per second gives 0.5
        // s; a failed frequency query leaves double.MaxValue.
        res = (double)(value2 - value1) / frequency;
      }

      return res;
    }
  }
}
