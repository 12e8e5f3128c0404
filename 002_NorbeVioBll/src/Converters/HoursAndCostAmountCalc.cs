/*
 * Turns a start and stop time into a worked duration, rounded by the salary code's TimerRounding
 * setting. The elapsed time is first truncated to whole minutes. A setting of 0 or 1 means no
 * rounding and 115 means the nearest quarter hour. A negative setting rounds down to a multiple of
 * its absolute value, and any other positive setting rounds up to a multiple of it.
 */
using System;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Converters
{
    public class HoursAndCostAmountCalc
    {
        private readonly SalaryCode _salaryCode;

        private const int RoundToClosesest15Mins = 115;
        private const int RoundToClosesest15MinsOffset = 100;

        public HoursAndCostAmountCalc(SalaryCode salaryCode)
        {
            _salaryCode = salaryCode;
        }

        public TimeSpan CalcTimeDuration(DateTime startTime, DateTime stopTime)
        {
            var totalMinutesWorked = (int)(stopTime - startTime).TotalMinutes;

            if (_salaryCode.TimerRounding == 0 || _salaryCode.TimerRounding == 1) // No rounding
            {
                return TimeSpan.FromMinutes(totalMinutesWorked);
            }

            int minutesOver15;

            if (_salaryCode.TimerRounding == RoundToClosesest15Mins)
            {
                minutesOver15 = totalMinutesWorked % 15;
                var config = _salaryCode.TimerRounding - RoundToClosesest15MinsOffset;
                // config is 15, so a remainder of up to 7 rounds down and 8 or more rounds up: 52
                // minutes becomes 45, and 53 becomes 60.
                return TimeSpan.FromMinutes(minutesOver15 <= config / 2 ? totalMinutesWorked - minutesOver15 : totalMinutesWorked - minutesOver15 + config);
            }

            minutesOver15 = totalMinutesWorked % Math.Abs(_salaryCode.TimerRounding);
            if (minutesOver15 == 0)
            {
                return TimeSpan.FromMinutes(totalMinutesWorked);
            }

            if (_salaryCode.TimerRounding < 0)
            {
                return TimeSpan.FromMinutes(totalMinutesWorked - minutesOver15);
            }

            // Example with TimerRounding 30: 40 minutes has a remainder of 10 and becomes 60; with
            // -30 it would become 30.
            return TimeSpan.FromMinutes(totalMinutesWorked - minutesOver15 + _salaryCode.TimerRounding);
        }
    }
}
