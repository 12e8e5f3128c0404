/*
 * Decides whether a new hours-or-costs entry for one employee, salary code and date stays within
 * that code's limits. It checks how many times the code may be used per day, then the quantity
 * limits per day, week and month. Already-registered totals come from the hours-and-costs manager,
 * scoped by LocalId. The first failure becomes ErrorMessage and, unless disabled, is shown in a
 * single OK dialog.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class AmountRestrictionsBasedOnSalaryCode
    {
        private readonly IHoursAndCostsManager _hoursAndCostManager;
        private readonly ISettingsManager _settingsManager;
        private readonly string LocalId;
        /// <summary>
        /// When false, failures are only recorded in ErrorMessage and no dialog is opened.
        /// </summary>
        private readonly bool _canShowMessage;

        /// <summary>
        /// Set while a dialog is open so later failures do not stack more dialogs; the dialog's
        /// close callback clears it.
        /// </summary>
        private bool AmountRestrictionErrorShown { get; set; }

        /// <summary>
        /// Holds only the first failure message from the latest ValidateAmountRestriction call, or
        /// empty when it passed.
        /// </summary>
        public string ErrorMessage { get; private set; }

        private enum QuantityRestrictionType
        {
            Day,
            Week,
            Month
        }
        private readonly IDialogService _dialogService;

        public AmountRestrictionsBasedOnSalaryCode(IHoursAndCostsManager hoursAndCostManager, ISettingsManager settingsManager, IDialogService dialogService, string localId, bool canShowMessage = true)
        {
            _hoursAndCostManager = hoursAndCostManager;
            _settingsManager = settingsManager;
            _dialogService = dialogService;
            LocalId = localId;
            _canShowMessage = canShowMessage;
        }

        /// <summary>
        /// Checks run in a fixed order: times per day, then day, week and month quantities. The
        /// &amp;&amp; operators stop at the first failure, so at most one message is produced per
        /// call. ErrorMessage is cleared first so a passing call leaves it empty.
        /// </summary>
        public bool ValidateAmountRestriction(int employeeId, SalaryCode salaryCode, DateTime date, double amount, bool skipMaxTimePerDayValidation = false)
        {
            ErrorMessage = string.Empty;

            return (skipMaxTimePerDayValidation || IsMaxTimePerDaysValid(employeeId, salaryCode, date)) && 
                   (!IsAnyQuantityRestriction(salaryCode) || IsAnyQuantityRestriction(salaryCode) && IsQuantityRetrictionsValid(QuantityRestrictionType.Day, employeeId, salaryCode, date, amount) &&
                    IsQuantityRetrictionsValid(QuantityRestrictionType.Week, employeeId, salaryCode, date, amount) &&
                    IsQuantityRetrictionsValid(QuantityRestrictionType.Month, employeeId, salaryCode, date, amount));
        }

        /// <summary>
        /// Quantity checks are skipped entirely when the three limits sum to zero, e.g. 0 + 0 + 0
        /// means the code has no quantity limits.
        /// </summary>
        private bool IsAnyQuantityRestriction(SalaryCode salaryCode)
        {
            return !(salaryCode.MaxQuantityPerDay + salaryCode.MaxQuantityPerWeek + salaryCode.MaxQuantityPerMonth == 0d);
        }

        private bool IsMaxTimePerDaysValid(int employeeId, SalaryCode salaryCode, DateTime date)
        {
            // A limit of zero disables this check. The existing count for that day plus the new
            // entry must not exceed the limit: with a limit of 2 and 2 existing entries, 2 + 1 > 2
            // fails.
            if (salaryCode.MaxTimesPerDay > 0 && _hoursAndCostManager.GetMaxTimesPerSalaryCode(date.Date, employeeId, salaryCode.Id, LocalId) + 1 > salaryCode.MaxTimesPerDay)
            {
                // Today gets a wording without a date; any other day names the short date.
                if (DateTime.Now.IsSameDay(date))
                {
                    ShowAmountRestrictionErrorMessage(SharedStrings.HoursAndCost_Error_MaxTimesPerDayToday);
                }
                else
                {
                    ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxTimesPerDay, DateHelper.GetShortDateString(date)));
                }
                return false;
            }

            return true;
        }

        private bool IsQuantityRetrictionsValid(QuantityRestrictionType type, int employeeId, SalaryCode salaryCode, DateTime date, double amount)
        {
            var previouslyUsed = GetAlreadyRegisteredHours(type, employeeId, salaryCode, date);
            var maximumRetriction = GetMaximumHours(type, salaryCode);
            
            // A limit of zero disables that period, and reaching the limit exactly is allowed.
            // With a limit of 8, 6 already used and 3 requested, 6 + 3 = 9 > 8 fails, and 8 - 6 =
            // 2 is reported as remaining.
            var thresholdReached = 0 < maximumRetriction && maximumRetriction < previouslyUsed + amount;
            if (thresholdReached)
            {
                ShowTresholdReachedErrorMessage(type, maximumRetriction - previouslyUsed, date);
            }

            return !thresholdReached;
        }

        private double GetAlreadyRegisteredHours(QuantityRestrictionType type, int employeeId, SalaryCode salaryCode, DateTime date)
        {
            switch (type)
            {
                // Month and week totals cover the whole calendar period containing the date. Day,
                // the default case, sums only the date itself.
                case QuantityRestrictionType.Month: return _hoursAndCostManager.GetHoursForDateSpan(employeeId, salaryCode.Id, date.GetFirstDayOfMonth(), date.GetLastDayOfMonth(), LocalId);
                case QuantityRestrictionType.Week: return _hoursAndCostManager.GetHoursForDateSpan(employeeId, salaryCode.Id, date.GetFirstDayOfWeek(), date.GetLastDayOfWeek(), LocalId);
                default: return _hoursAndCostManager.GetHoursForDate(employeeId, salaryCode.Id, date, LocalId);
            }
        }

        private double GetMaximumHours(QuantityRestrictionType type, SalaryCode salaryCode)
        {
            switch (type)
            {
                case QuantityRestrictionType.Month: return salaryCode.MaxQuantityPerMonth;
                case QuantityRestrictionType.Week: return salaryCode.MaxQuantityPerWeek;
                default: return salaryCode.MaxQuantityPerDay;
            }
        }

        #region Notify user
        private void ShowTresholdReachedErrorMessage(QuantityRestrictionType type, double remaining, DateTime date)
        {
            switch (type)
            {
                case QuantityRestrictionType.Month:
                    ShowMonthlyTresholdErrorMessage(remaining, date);
                    break;
                case QuantityRestrictionType.Week:
                    ShowWeeklyTresholdErrorMessage(remaining, date);
                    break;
                default:
                    ShowDailyTresholdErrorMessage(remaining, date);
                    break;
            }
        }

        private void ShowMonthlyTresholdErrorMessage(double remaining, DateTime date)
        {
            // The remaining amount is shown as a time or as a quantity, depending on the
            // HoursMinutesInput setting.
            var formatedRemaining = DateHelper.GetTimeStringOrQuantity(remaining, _settingsManager.GetSettings().HoursMinutesInput);

            // When the date falls in the current month, the "this month" wording is used;
            // otherwise the general one.
            if (DateTime.Now.IsSameMonth(date))
            {
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerMonthThisMonth, formatedRemaining));
            }
            else
            {
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerMonth, formatedRemaining));
            }
        }

        private void ShowWeeklyTresholdErrorMessage(double remaining, DateTime date)
        {
            var formatedRemaining = DateHelper.GetTimeStringOrQuantity(remaining, _settingsManager.GetSettings().HoursMinutesInput);

            if (DateTime.Now.IsSameWeek(date))
            {
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerWeekThisWeek, formatedRemaining));
            }
            else
            {
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerWeek, formatedRemaining));
            }
        }

        private void ShowDailyTresholdErrorMessage(double remaining, DateTime date)
        {
            var formatedRemaining = DateHelper.GetTimeStringOrQuantity(remaining, _settingsManager.GetSettings().HoursMinutesInput);

            if (DateTime.Now.IsSameDay(date))
            {
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerDayToday, formatedRemaining));
            }
            else
            {
                // For a day other than today, the message takes the formatted date as well as the
                // remaining amount.
                ShowAmountRestrictionErrorMessage(string.Format(SharedStrings.HoursAndCost_Error_MaxQuantityPerDay, DateHelper.GetDateStringWithOptionalYear(date, false, true, false), formatedRemaining));
            }
        }

        private void ShowAmountRestrictionErrorMessage(string message)
        {
            // An earlier message is kept, so ErrorMessage reflects the first failure.
            if (string.IsNullOrEmpty(ErrorMessage))
            {
                ErrorMessage = message;
            }
            // No dialog is shown when messages are disabled or one is already open. Dismissing the
            // dialog resets the flag so the next failure can show again.
            if (_canShowMessage && !AmountRestrictionErrorShown)
            {
                AmountRestrictionErrorShown = true;
                _dialogService.ShowMessage(message, string.Empty, SharedStrings.Common_OK, () =>
                {
                    AmountRestrictionErrorShown = false;
                    return Task.FromResult(false);
                });
            }
        }
        #endregion
    }
}
