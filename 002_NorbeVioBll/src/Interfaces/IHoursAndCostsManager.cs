/*
 * Contract for hour and cost entries: sorted list views per order with optional search, lookups by
 * id, totals of hours or distance, assigned employees and salary codes, and saving. An entry can
 * be read as TidAnnet, HoursAndCost or a VHoursAndCostsList view row, and
 * MapTidAnnetToHoursAndCost converts between the first two.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;

namespace NorbeVio.Bll.Interfaces
{
    public interface IHoursAndCostsManager
    {
        /// <summary>
        /// searchParams is optional and null by default.
        /// </summary>
        IEnumerable<VHoursAndCostsList> GetHoursAndCostsList(int orderId, SortingFieldId sortingId,
            SortingOrder sortingOrder, HcSearchParameters searchParams = null);

        VHoursAndCostsList GetHoursAndCostsListViewById(int hoursAndCostId);

        void Delete(int hoursAndCostId);

        double GetAllUsersHoursToday();

        /// <summary>
        /// Hours are filtered by order, salary code and employee, while distance is filtered by
        /// order and salary code only.
        /// </summary>
        double GetHoursForOrder(int orderId, int salaryCodeId, int employeeId);

        double GetDistanceForOrder(int orderId, int salaryCodeId);

        IEnumerable<PickerItemInfo> GetAssignedEmployees(int orderId);

        IEnumerable<PickerItemInfo> GetAssignedSalaryCodes(int orderId);

        TidAnnet GetHoursAndCostsById(int hoursAndCostsId);

        /// <summary>
        /// forceIncludeIds is optional, so ids outside the two flags can still be added.
        /// </summary>
        List<Employee> GetHoursAndCostsEmployees(bool includeSelf, bool includeOthers, HashSet<int> forceIncludeIds = null);

        HoursAndCost GetHoursAndCostById(int id);

        IEnumerable<HoursAndCost> GetHoursAndCosts();

        /// <summary>
        /// Employee and salary code ids are long here, unlike the int ids elsewhere, and a localId
        /// string is also passed.
        /// </summary>
        double GetHoursForDate(long employeeId, long salaryCodeId, DateTime date, string localId);

        /// <summary>
        /// Same as GetHoursForDate, but summed over a range from fromDate to toDate.
        /// </summary>
        double GetHoursForDateSpan(long employeeId, long salaryCodeId, DateTime fromDate, DateTime toDate, string localId);

        long GetMaxTimesPerSalaryCode(DateTime date, long employeeId, long salaryCodeId, string localId);

        /// <summary>
        /// SaveHour returns an int, whereas SaveHourTimelist returns nothing.
        /// </summary>
        int SaveHour(HoursAndCost model);

        void SaveHourTimelist(HoursAndCost model);

        void PrepareTimelist(int hoursAndCostId);

        bool IsSignable(int categoryId, int salaryCodeId);

        HoursAndCost MapTidAnnetToHoursAndCost(TidAnnet tidAnnet);

        /// <summary>
        /// Produces a local id string of the kind that the date-based hour queries take as localId.
        /// </summary>
        string GenerateLocalId();

        bool HasUnsyncedEntries(int orderId);
    }
}
