/*
 * Wraps Stopwatch so timing starts with one call and Stop returns the elapsed whole milliseconds.
 */
using Xamarin.Forms;
using System.Diagnostics;

namespace NorbeVio.Core.Helpers
{
    public static class StopWatchHelper
    {
        public static Stopwatch Start()
        {
            var sw = new Stopwatch();
            sw.Start();

            return sw;
        }

        public static long Stop(Stopwatch sw, string comment = "", bool output = true)
        {
            sw.Stop();

            return sw.ElapsedMilliseconds;
        }
    }
}
