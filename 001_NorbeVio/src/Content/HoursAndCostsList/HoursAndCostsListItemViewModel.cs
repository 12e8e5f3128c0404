/*
 * Turns one row of the hours-and-costs list into display-ready text and visibility flags. The two
 * constructors fill it from different sources. A VHoursAndCostsList record sets dates, times,
 * icons, employee, cost and equipment. A quote-order model sets only id, quantity, order link and
 * a label, looked up through the income category or salary code managers.
 * IsQuoteHoursAndCostsModel records which path ran, and properties the other path skips keep their
 * default values. Taps are forwarded to the parent list's ItemTappedCommand with this item as the
 * argument.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.HoursAndCostsList
{
    public class HoursAndCostsListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        private readonly HoursAndCostsListViewModel _parent;

        public HoursAndCostsListItemViewModel(VHoursAndCostsList model, HoursAndCostsListViewModel parent, ISettingsManager settingsManager) : base(parent)
        {
            _parent = parent;

            IsQuoteHoursAndCostsModel = false;

            Id = model.IdTid;
            // A row counts as locked when the record itself is locked, or when TMS and continuous
            // timers are in use and the record has a non-empty ReellslutttId.
            IsLocked = model.Locked || (settingsManager.GetSettings().TmsAndContinuousTimersInUse && !string.IsNullOrEmpty(model.ReellslutttId));
            Date = Bll.Converters.DateHelper.GetDateStringWithOptionalYear(model.DatoDate);
            DateAsDateTime = model.DatoDate;
            IsExternalVoucherVisible = model.Bilagfinnes ?? false;
            IsSignedVisible = model.FrSignedhours != null && model.FrSignedhours != 0;
            FromTimer = model.Fromtimer;
            IsTravelLogVisible = !string.IsNullOrEmpty(model.Formal);
            // The info icon is suppressed only when both the voucher and travel log icons are
            // shown; with either one hidden, any non-empty Info makes it visible.
            IsInfoVisible = !string.IsNullOrEmpty(model.Info) && (!IsExternalVoucherVisible || !IsTravelLogVisible);
            IsSignableVisible = model.Signable != null && (model.Signable != 0);
            IsTimeInfoVisible = DateHelper.IsValueSet(model.StartDateTime) || DateHelper.IsValueSet(model.StopDateTime);
            IncomeCategory = TextFormatters.FormatIncomeCategory(model.IncomeCategoryId, model.IncomeCategoryName);
            IsIncomeCategoryVisible = !string.IsNullOrEmpty(model.IncomeCategoryId);
            IsEquipmentVisible = model.FR_Installation != 0;
            Employee = TextFormatters.EmployeeFormatting(model.AnsattId, model.Navn, settingsManager.GetSettingsLocal().VisAnsNr);
            // The employee is shown only on rows whose IdAns differs from the current user's IdAns
            // in settings.
            IsEmployeeVisible = !(settingsManager.GetSettings().IdAns == model.IdAns);

            // A null Antall gives an empty quantity instead of a formatted zero.
            Quantity = !model.Antall.HasValue ? string.Empty : TextFormatters.FormatHoursAmount(model.Antall.Value, model.Enhet, model.Hourstype, settingsManager.GetSettings().HoursMinutesInput);
            Rate = model.Sats.ToString();
            IsRateVisible = model.SatsKreves ?? false;
            OrderNumber = model.Ordrenummer;

            // When a date part comes back, a newline separates it from the short "t" time.
            // Otherwise only the time remains, and if both parts are empty, IsStartDateVisible is
            // false.
            var startDateString = DateHelper.FormatDateWithOptionalYearAndDay(model.StartDateTime, model.DatoDate);
            if (!string.IsNullOrEmpty(startDateString)) // Have start date
                startDateString += Environment.NewLine;
            startDateString += model.StartDateTime.ToStringOrEmpty("t");
            StartDate = startDateString;

            // Same layout as the start text, built from StopDateTime and driving
            // IsStopDateVisible.
            var finishDateString = DateHelper.FormatDateWithOptionalYearAndDay(model.StopDateTime, model.DatoDate);
            if (!string.IsNullOrEmpty(finishDateString)) // Have finish date
                finishDateString += Environment.NewLine;
            finishDateString += model.StopDateTime.ToStringOrEmpty("t");
            FinishDate = finishDateString;

            var costSalaryCode = TextFormatters.FormatSalaryCode(model.LonnsartId, model.Beskrivelse, settingsManager.GetSettingsLocal().VisLonnNr);
            // An empty salary code text falls back to the localized Unknown string.
            Cost = string.IsNullOrEmpty(costSalaryCode)
                ? SharedStrings.Unknown
                : costSalaryCode;

            // The backoffice id is preferred. Without one, the absolute value of FR_Installation
            // is used, so -42 becomes "42".
            var installationCode = !string.IsNullOrEmpty(model.Installation_IdBaksystem)
                ? model.Installation_IdBaksystem
                : Math.Abs(model.FR_Installation).ToString();
            // With DisplayEquipmentNumber on, the text reads "code - name". Otherwise only the
            // installation name is shown.
            Equipment = settingsManager.GetSettings().DisplayEquipmentNumber ? $"{installationCode} - {model.Installation_InstallationName}" : model.Installation_InstallationName;

            CostElementId = model.LonnsartId;
            CostElementName = model.Beskrivelse;
            EmployeeId = model.AnsattId;
            EmployeeName = model.Navn;
        }

        public HoursAndCostsListItemViewModel(Bll.Models.QuoteOrderHoursAndCostsModel model, HoursAndCostsListViewModel parent, ISettingsManager settingsManager, IIncomeCategoryManager incomeCategoryManager, ISalaryCodeManager salaryCodeManager) : base(parent)
        {
            _parent = parent;

            IsQuoteHoursAndCostsModel = true;

            Id = model.Id;
            QuoteOrderId = model.QuoteOrderId;
            IsAddedToOrder = model.IsAddedToOrder;

            // The salary code is looked up only for positive ids. Otherwise it stays null, and
            // Quantity is formatted with a null unit and hours type.
            Bll.Models.SalaryCode salaryCode = null;
            if (model.SalaryCodeId > 0)
            {
                salaryCode = salaryCodeManager.GetSalaryCodeById(model.SalaryCodeId);
            }

            Quantity = TextFormatters.FormatHoursAmount(model.Quantity, salaryCode?.Unit, salaryCode?.HoursType, settingsManager.GetSettings().HoursMinutesInput);

            // The label prefers the income category when its id is positive, then the salary code.
            // When neither applies, Label stays null. A failed category lookup yields Unknown, and
            // a category with IdBaksystem reads "IdBaksystem - Name".
            if (model.IncomeCategoryId > 0)
            {
                var incomeCategory = incomeCategoryManager.GetIncomeCategoryById(model.IncomeCategoryId);
                Label = !string.IsNullOrEmpty(incomeCategory?.IdBaksystem)
                    ? $"{incomeCategory.IdBaksystem} - {incomeCategory.Name}"
                    : incomeCategory?.Name ?? SharedStrings.Unknown;
            }
            else if (salaryCode != null)
            {
                Label = TextFormatters.FormatSalaryCode(salaryCode.BackofficeId, salaryCode.Description, settingsManager.GetSettingsLocal().VisLonnNr);
            }
        }

        #region Properties

        public bool IsQuoteHoursAndCostsModel { get; }
        public int Id { get; }
        public string Quantity { get; }
        public bool IsLocked { get; }
        /// <summary>
        /// The lock icon is hidden while the move-to-order failure indicator is showing.
        /// </summary>
        public bool IsLockedIconVisible => IsLocked && !IsMoveToOrderFailedVisible;
        public string Date { get; }
        public DateTime DateAsDateTime { get; }
        public bool IsInfoVisible { get; }
        public bool IsExternalVoucherVisible { get; }
        public bool IsSignedVisible { get; }
        public bool FromTimer { get; }
        public bool IsTravelLogVisible { get; }
        public bool IsSignableVisible { get; }
        public bool IsMoveToOrderFailedVisible { get; set; }
        public bool IsTimeInfoVisible { get; }
        public string StartDate { get; }
        public string FinishDate { get; }
        public bool IsStartDateVisible => !string.IsNullOrEmpty(StartDate);
        public bool IsStopDateVisible => !string.IsNullOrEmpty(FinishDate);
        public string Cost { get; }
        public string IncomeCategory { get; }
        public bool IsIncomeCategoryVisible { get; }
        public string Equipment { get; }
        public bool IsEquipmentVisible { get; }
        public string Employee { get; }
        public bool IsEmployeeVisible { get; }
        public string Rate { get; }
        public bool IsRateVisible { get; }
        public int OrderNumber { get; }
        public string Label { get; }
        public int QuoteOrderId { get; }
        public bool IsAddedToOrder { get; }
        public string CostElementId { get; }
        public string CostElementName { get; }
        public string EmployeeId { get; }
        public string EmployeeName { get; }

        #endregion

        protected override async Task ProcessTappedAsync()
        {
            // If the parent has no command, a tap does nothing.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

        #region IListItemWithKey implementation

        /// <summary>
        /// Key mirrors Id, so on the quote path it is the quote model's Id.
        /// </summary>
        public int Key => Id;

        #endregion
    }
}
