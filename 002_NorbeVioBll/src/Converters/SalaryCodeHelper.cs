using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Converters
{
    public static class SalaryCodeHelper
    {
        /// <summary>
        /// When hours_minutes_input setting is enabled for hour salary codes, this method decides if the entry when 
        /// changing amounts for given salary code should be validated/formatted as time value (or as quantity).
        /// </summary>
        /// <remarks>
        /// Having HoursType configured (eg. normaltime/overtime) indicates the salary code is 'part of list for hours' (regardless of its unit).
        /// Salary codes with HoursType inactive configured, are meant for analytic purposes in different salary lists.
        /// </remarks>
        public static bool IsTimeInput(
            int? salaryCodeUnit,
            int? salaryCodeHoursType,
            bool hoursMinutesInput)
        {
            // With time input enabled, a salary code with no unit is also treated as time.
            return hoursMinutesInput && (IsTimeForAmount(salaryCodeUnit, salaryCodeHoursType) || !salaryCodeUnit.HasValue);
        }

        /// <summary>
        /// Decides if the amount for given salary code is a time value, i.e. the unit is hours and an hours type is configured.
        /// </summary>
        public static bool IsTimeForAmount(
            int? salaryCodeUnit,
            int? salaryCodeHoursType)
        {
            // Unit 0 is hours. A null hours type compares as false, so a code that has no hours
            // type is not a time value.
            return salaryCodeUnit == 0 && salaryCodeHoursType < 5;
        }

        /// <summary>
        /// Income category must be included in the saved entry if the unit is hours and the hours type is one of the first two hours types.
        /// </summary>
        public static bool IsIncomeCategoryRequired(int? salaryCodeUnit, int? salaryCodeHoursType)
        {
            return salaryCodeUnit == 0 && salaryCodeHoursType < 2;
        }

        /// <summary>
        /// Amount field has little space and has to be shortened
        /// </summary>
        public static string GetAmountText(int? salaryCodeUnit, int? salaryCodeHoursType, Settings settings)
        {
            var amountText = string.Empty;
            // A null unit and any unit not listed both fall back to the generic amount label.
            if (salaryCodeUnit != null)
            {
                switch (salaryCodeUnit)
                {
                    case 0:
                        amountText = IsTimeForAmount(salaryCodeUnit, salaryCodeHoursType) ? SharedStrings.Common_Time : SharedStrings.Common_Quantity;
                        break;
                    case 2:
                        amountText = SharedStrings.Common_Days;
                        break;
                    case 3:
                        // A MileageUnit of 0 selects kilometres, and any other value selects
                        // miles.
                        amountText = settings.MileageUnit == 0 ? SharedStrings.Common_Kilometres : SharedStrings.Common_Miles;
                        break;
                    default:
                        amountText = SharedStrings.Common_Amount;
                        break;
                }
            }
            else
            {
                amountText = SharedStrings.Common_Amount;
            }

            return amountText;
        }
    }
}
