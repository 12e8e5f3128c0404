/*
 * Maps a TimerType to the matching last-used salary code or income category in ISharedPreferences,
 * for both reading and writing. The getter and setter for each kind walk the same if-else chain
 * over the same properties, so each setter writes exactly the property its getter reads. A timer
 * type with no branch throws ArgumentException instead of falling back to a default.
 */
using NorbeVio.Bll.Interfaces;
using System;

namespace NorbeVio.Bll.SharedPreferences
{
    public static class SharedPreferencesExtensions
    {
        /// <summary>
        /// Handles Break, Travel, Mileage and Work. For example, GetLastUsedSalaryCodeId(prefs,
        /// TimerType.Travel) returns LastUsedSalaryCodeForTravelTimer.
        /// </summary>
        public static int GetLastUsedSalaryCodeId(this ISharedPreferences sharedPreferences, TimerType timerType)
        {
            if (timerType == TimerType.Break)
            {
                return sharedPreferences.LastUsedSalaryCodeForBreakTimer;
            }
            else if (timerType == TimerType.Travel)
            {
                return sharedPreferences.LastUsedSalaryCodeForTravelTimer;
            }
            else if (timerType == TimerType.Mileage)
            {
                return sharedPreferences.LasUsedSalaryCodeForMileageTimer;
            }
            else if (timerType == TimerType.Work)
            {
                return sharedPreferences.LastUsedSalaryCodeForWorkTimer;
            }
            else
            {
                // Any other TimerType value, including an undefined integer cast to TimerType,
                // reaches here and throws, so callers may pass only the four handled types.
                throw new ArgumentException($"timerType is worng - {timerType.ToString()}");
            }
        }

        /// <summary>
        /// Must stay in step with GetLastUsedSalaryCodeId: a branch added to one without the other
        /// makes the pair disagree for that timer type.
        /// </summary>
        public static void SetLastUsedSalaryCodeId(this ISharedPreferences sharedPreferences, TimerType timerType, int salaryCodeId)
        {
            if (timerType == TimerType.Break)
            {
                sharedPreferences.LastUsedSalaryCodeForBreakTimer = salaryCodeId;
            }
            else if (timerType == TimerType.Travel)
            {
                sharedPreferences.LastUsedSalaryCodeForTravelTimer = salaryCodeId;
            }
            else if (timerType == TimerType.Mileage)
            {
                sharedPreferences.LasUsedSalaryCodeForMileageTimer = salaryCodeId;
            }
            else if (timerType == TimerType.Work)
            {
                sharedPreferences.LastUsedSalaryCodeForWorkTimer = salaryCodeId;
            }
            else
            {
                throw new ArgumentException($"timerType is worng - {timerType.ToString()}");
            }
        }


        /// <summary>
        /// Unlike the salary-code pair, there is no Mileage branch:
        /// GetLastUsedIncomeCategoryId(prefs, TimerType.Mileage) throws ArgumentException.
        /// </summary>
        public static int GetLastUsedIncomeCategoryId(this ISharedPreferences sharedPreferences, TimerType timerType)
        {
            if (timerType == TimerType.Break)
            {
                return sharedPreferences.LastUsedIncomeCategoryForBreakTimer;
            }
            else if (timerType == TimerType.Travel)
            {
                return sharedPreferences.LastUsedIncomeCategoryForTravelTimer;
            }
            else if (timerType == TimerType.Work)
            {
                return sharedPreferences.LastUsedIncomeCategoryForWorkTimer;
            }
            else
            {
                throw new ArgumentException($"timerType is worng - {timerType.ToString()}");
            }
        }

        /// <summary>
        /// Mirrors the getter's three branches, so an income category for a Mileage timer cannot be
        /// stored either; the call throws.
        /// </summary>
        public static void SetLastUsedIncomeCategoryId(this ISharedPreferences sharedPreferences, TimerType timerType, int IncomeCategoryId)
        {
            if (timerType == TimerType.Break)
            {
                sharedPreferences.LastUsedIncomeCategoryForBreakTimer = IncomeCategoryId;
            }
            else if (timerType == TimerType.Travel)
            {
                sharedPreferences.LastUsedIncomeCategoryForTravelTimer = IncomeCategoryId;
            }
            else if (timerType == TimerType.Work)
            {
                sharedPreferences.LastUsedIncomeCategoryForWorkTimer = IncomeCategoryId;
            }
            else
            {
                throw new ArgumentException($"timerType is worng - {timerType.ToString()}");
            }
        }
    }
}
