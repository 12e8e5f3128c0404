/*
 * Reads, filters and creates absence rows for hours-and-costs records. GetAllAbsences pulls rows
 * from the VHoursAndCostsList view, with at most one sort key. ApplySearch then narrows those rows
 * in memory with a predicate built from AbsenceSearchParameters. It maps each remaining row to an
 * AbsenceModel using the local display settings. CreateAbsences walks a date range, skips excluded
 * weekend days and holidays, and writes one TidAnnet per remaining day, then saves a matching
 * timelist entry through the hours-and-costs manager after each write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers {
    public class AbsenceManager : IAbsenceManager {
        private readonly IHoursAndCostsRepository _hoursAndCostsRepository;
        private readonly IHoursAndCostsListViewRepository _hoursAndCostsListViewRepository;
        private readonly IHolidayRepository _holidayRepository;
        private readonly ISettingsLocalRepository _settingsLocalRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        private readonly IOrderManager _orderManager;

        public AbsenceManager(IHoursAndCostsRepository hoursAndCostsRepository,
                              IHoursAndCostsListViewRepository hoursAndCostsListViewRepository,
                              IHolidayRepository holidayRepository,
                              ISettingsLocalRepository settingsLocalRepository,
                              ISettingsManager settingsManager,
                              IHoursAndCostsManager hoursAndCostsManager,
                              IOrderManager orderManager) {
            this._hoursAndCostsRepository = hoursAndCostsRepository;
            this._hoursAndCostsListViewRepository = hoursAndCostsListViewRepository;
            this._holidayRepository = holidayRepository;
            this._settingsLocalRepository = settingsLocalRepository;
            this._settingsManager = settingsManager;
            this._hoursAndCostsManager = hoursAndCostsManager;
            this._orderManager = orderManager;
            
        }

        public List<AbsenceModel> ApplySearch(IEnumerable<VHoursAndCostsList> allAbsenceModel, AbsenceSearchParameters searchParams) {
            // Read once per call and shared by every mapped row; its VisLonnNr and VisAnsNr values
            // are passed to the formatters in BuildModel.
            var settingsLocal = _settingsLocalRepository.FirstOrDefault();

            // Compiled to a delegate because the filter runs over an in-memory IEnumerable through
            // Enumerable.Where.
            var filterMethod = BuildSearchExpression(searchParams).Compile();

            return allAbsenceModel.Where(filterMethod)
                .Select(hcv => BuildModel(hcv, settingsLocal))
                .ToList();
        }

        public IEnumerable<VHoursAndCostsList> GetAllAbsences(SortingFieldId sortingId, SortingOrder sortingOrder) {
            // Stays empty for any sorting field id other than the three handled below, so the
            // repository then receives an empty sort list.
            var sorting = new List<OrderByExpression<VHoursAndCostsList>>();
            var ascending = SortingOrder.Ascending.Equals(sortingOrder);
            switch (sortingId) {
                case SortingFieldId.HoursAndCostsList_Date:
                    sorting.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Dato, ascending));
                    break;

                case SortingFieldId.HoursAndCostsList_CostElementName:
                    sorting.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Beskrivelse, ascending));
                    break;

                case SortingFieldId.HoursAndCostsList_EmployeeName:
                    sorting.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Navn, ascending));
                    break;
            }

            // Only rows that are not Locked, have Enhet equal to 0 and have Hourstype 2 or 3 are
            // returned, ordered by the sort list as built above.
            return _hoursAndCostsListViewRepository.Get(h => !h.Locked && h.Enhet == 0 && (h.Hourstype == 2 || h.Hourstype == 3), 
                                                        sorting);
        }

        private AbsenceModel BuildModel(VHoursAndCostsList entity, SettingsLocal settingsLocal) {
            var model = new AbsenceModel {
                Id = entity.IdTid,
                Date = entity.DatoDate
            };

            // When FormatSalaryCode yields null or an empty string, the localized Unknown text is
            // shown instead.
            var formattedCode = TextFormatters.FormatSalaryCode(entity.LonnsartId, entity.Beskrivelse, settingsLocal.VisLonnNr);

            // Null Idlonn and IdAns become 0, the same value BuildSearchExpression treats as no
            // filter.
            model.CostElementId = entity.Idlonn ?? 0;
            model.FormattedCostElementName = string.IsNullOrEmpty(formattedCode) ? SharedStrings.Unknown : formattedCode;
            // A null Antall stays null instead of being formatted; otherwise
            // GetTimeStringOrQuantity turns the number into display text.
            model.Quantity = entity.Antall == null ? null : DateHelper.GetTimeStringOrQuantity(entity.Antall.Value, true);
            model.EmployeeId = entity.IdAns ?? 0;
            model.FormattedEmployeeName = TextFormatters.EmployeeFormatting(entity.AnsattId, entity.Navn, settingsLocal.VisAnsNr);
            model.EmployeeName = entity.Navn;
            model.CostElementName = entity.Beskrivelse;
            model.OrderId = entity.Ordrenummer;
            model.LocalId = entity.LokalID;
            return model;
        }

        private Expression<Func<VHoursAndCostsList, bool>> BuildSearchExpression(AbsenceSearchParameters searchParams) {

            // Starts from an always-true predicate so each set criterion can be ANDed on; with
            // null parameters or no criteria set, every row passes. Example: EmployeeId 5,
            // SalaryCodeId 0 and ZeroQuantityOnly true give true AND IdAns == 5 AND Antall == 0.
            Expression<Func<VHoursAndCostsList, bool>> expression = h => true;
            if (searchParams != null) {
                // Zero in EmployeeId or SalaryCodeId means that field is not filtered.
                if (searchParams.EmployeeId != 0) {
                    expression = expression.And(h => h.IdAns == searchParams.EmployeeId);
                }
                if (searchParams.SalaryCodeId != 0) {
                    expression = expression.And(h => h.Idlonn == searchParams.SalaryCodeId);
                }
                if (searchParams.ZeroQuantityOnly) {
                    expression = expression.And(h => h.Antall == 0);
                }
            }

            return expression;
        }


        public void CreateAbsences(AbsencesCreationModel model)
        {
            // Loaded once before the loop so each day's holiday check runs against the list in
            // memory.
            var holidays = _holidayRepository.Get().ToList();

            // Fetched once; its order number, customer name and workplace address are copied onto
            // every timelist entry created below.
            var orderModel = _orderManager.GetOrderModel(model.OrderId);

            // Missing start or end times fall back to 08:00 and 16:00, which gives 8 hours per
            // absence day.
            var workDayStart = _settingsManager.GetSettings().WorkDayStartTime?.TimeOfDay ?? new TimeSpan(08, 00, 00);
            var workDayEnd = _settingsManager.GetSettings().WorkDateEndTime?.TimeOfDay ?? new TimeSpan(16, 00, 00);
            // Null for the first created day; afterwards it holds the last generated LokalID so
            // GenerateNextLocalId can derive the next one from it.
            string previousHourAndCostLocalId = null;
            // Taken once before the loop; it is decremented after each created row, so the days
            // get consecutive ids counting down from this value.
            var hourAndCostId = _hoursAndCostsRepository.GetNextId();
            // FromDate and ToDate are both inclusive; if FromDate is later than ToDate nothing is
            // created.
            for (DateTime date = model.FromDate; date <= model.ToDate; date = date.AddDays(1))
            {
                if (!CanCreateAbsenceForDay(model.WeekendOption, date.DayOfWeek))
                    continue;

                // A day is skipped only when a holiday's DateValue equals the loop date exactly,
                // time of day included.
                if (holidays.Any(holiday => holiday.DateValue == date))
                    continue;

                var hourAndCostLocalId = _hoursAndCostsRepository.GenerateNextLocalId(previousHourAndCostLocalId);
                // Antall is the workday length in hours rounded to two decimals; for example 07:30
                // to 15:45 gives 15.75 - 7.5 = 8.25.
                var hoursAndCostEntity = new TidAnnet
                {
                    IdTid = hourAndCostId,
                    Ordrenummer = model.OrderId,
                    IdAns = model.EmployeeId,
                    IdLonn = model.CostElementId,
                    LokalID = hourAndCostLocalId,
                    DatoDate = date,
                    Antall = Math.Round(workDayEnd.TotalHours - workDayStart.TotalHours, 2),
                    Info = model.InfoText,
                    Fase = model.Phase,
                    KB1 = model.Kb1,
                    KB2 = model.Kb2
                };

                // The TidAnnet row is written first; the same entity is then mapped into the
                // timelist model that is saved below.
                _hoursAndCostsRepository.Create(hoursAndCostEntity);

                var hourAndCostModel = _hoursAndCostsManager.MapTidAnnetToHoursAndCost(hoursAndCostEntity);
                hourAndCostModel.TimelistOrderNumber = orderModel.OrderNumber;
                hourAndCostModel.TimelisteWorkplaceAddress = TextFormatters.GetWorkplaceAddress(orderModel, false);
                hourAndCostModel.TimelistCustomerName = orderModel.CustomerName;
                // Absence timelist entries are always saved as not signable.
                hourAndCostModel.TimelisteSignable = false;
                _hoursAndCostsManager.SaveHourTimelist(hourAndCostModel);

                // Both counters move only after a day is saved, so skipped weekend days and
                // holidays use up no id or LokalID.
                hourAndCostId--;
                previousHourAndCostLocalId = hourAndCostLocalId;
            }
        }

        /// <summary>
        /// Weekdays always pass; a Saturday passes only when the Saturdays flag is set, and a
        /// Sunday only when the Sundays flag is set. Example: with only Saturdays set, this returns
        /// true for Saturday and false for Sunday.
        /// </summary>
        private bool CanCreateAbsenceForDay(WeekendOptions weekendOption, DayOfWeek dayOfWeek)
        {
            var isSaturday = dayOfWeek == DayOfWeek.Saturday;

            var isSunday = dayOfWeek == DayOfWeek.Sunday;

            return
                (weekendOption.HasFlag(WeekendOptions.Saturdays) || !isSaturday)
                &&
                (weekendOption.HasFlag(WeekendOptions.Sundays) || !isSunday);
        }
    }
}
