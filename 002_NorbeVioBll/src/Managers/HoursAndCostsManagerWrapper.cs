/*
 * Exposes the full IHoursAndCostsManager contract without holding any logic of its own. Every
 * member passes its arguments unchanged to the manager reached through the inherited _lazy.Value
 * and returns that manager's result. The instance behind _lazy.Value comes from the base class,
 * which receives the factory delegate given to the constructor. Callers therefore depend only on
 * the interface, and the concrete manager is produced by that factory rather than by this class.
 * Nothing is checked, copied or cached here, so return values, side effects and exceptions are
 * exactly those of the wrapped manager.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Implements the same interface it wraps, so it can be handed out wherever an
    /// IHoursAndCostsManager is expected and callers cannot tell a wrapper sits in between.
    /// </summary>
    public class HoursAndCostsManagerWrapper : ContainerObjectWrapper<IHoursAndCostsManager>, IHoursAndCostsManager
    {
        /// <summary>
        /// searchParams defaults to null and is forwarded as null when omitted; how a missing
        /// filter is treated is decided by the wrapped manager.
        /// </summary>
        public IEnumerable<VHoursAndCostsList> GetHoursAndCostsList(int orderId,
            Enums.SortingFieldId sortingId,
            Enums.SortingOrder sortingOrder,
            HcSearchParameters searchParams = null)
        {
            return _lazy.Value.GetHoursAndCostsList(orderId, sortingId, sortingOrder, searchParams);
        }

        public VHoursAndCostsList GetHoursAndCostsListViewById(int hoursAndCostId)
        {
            return _lazy.Value.GetHoursAndCostsListViewById(hoursAndCostId);
        }

        public void Delete(int hoursAndCostId)
        {
            _lazy.Value.Delete(hoursAndCostId);
        }

        public double GetAllUsersHoursToday()
        {
            return _lazy.Value.GetAllUsersHoursToday();
        }

        public double GetHoursForOrder(int orderId, int salaryCodeId, int employeeId)
        {
            return _lazy.Value.GetHoursForOrder(orderId, salaryCodeId, employeeId);
        }

        public double GetDistanceForOrder(int orderId, int salaryCodeId)
        {
            return _lazy.Value.GetDistanceForOrder(orderId, salaryCodeId);
        }

        public IEnumerable<PickerItemInfo> GetAssignedEmployees(int orderId)
        {
            return  _lazy.Value.GetAssignedEmployees(orderId);
        }

        public IEnumerable<PickerItemInfo> GetAssignedSalaryCodes(int orderId)
        {
            return _lazy.Value.GetAssignedSalaryCodes(orderId);
        }

        public TidAnnet GetHoursAndCostsById(int hoursAndCostsId)
        {
            return _lazy.Value.GetHoursAndCostsById(hoursAndCostsId);
        }

        /// <summary>
        /// forceIncludeIds also defaults to null and reaches the wrapped manager unchanged, so an
        /// omitted set and an explicit null behave the same.
        /// </summary>
        public List<Employee> GetHoursAndCostsEmployees(bool includeSelf, bool includeOthers, HashSet<int> forceIncludeIds = null)
        {
            return _lazy.Value.GetHoursAndCostsEmployees(includeSelf, includeOthers, forceIncludeIds);
        }

        public HoursAndCost GetHoursAndCostById(int id)
        {
            return _lazy.Value.GetHoursAndCostById(id);
        }

        public IEnumerable<HoursAndCost> GetHoursAndCosts()
        {
            return _lazy.Value.GetHoursAndCosts();
        }

        /// <summary>
        /// employeeId, salaryCodeId, date and localId are passed through as given; no range or
        /// format check happens at this layer.
        /// </summary>
        public double GetHoursForDate(long employeeId, long salaryCodeId, DateTime date, string localId)
        {
            return _lazy.Value.GetHoursForDate(employeeId, salaryCodeId, date, localId);
        }

        public double GetHoursForDateSpan(long employeeId, long salaryCodeId, DateTime fromDate, DateTime toDate, string localId)
        {
            return _lazy.Value.GetHoursForDateSpan(employeeId, salaryCodeId, fromDate, toDate, localId);
        }

        public long GetMaxTimesPerSalaryCode(DateTime date, long employeeId, long salaryCodeId, string localId)
        {
            return _lazy.Value.GetMaxTimesPerSalaryCode(date, employeeId, salaryCodeId, localId);
        }

        /// <summary>
        /// The int returned is whatever the wrapped SaveHour returns; the wrapper adds nothing
        /// before or after the save.
        /// </summary>
        public int SaveHour(HoursAndCost model)
        {
            return _lazy.Value.SaveHour(model);
        }

        public void SaveHourTimelist(HoursAndCost model)
        {
            _lazy.Value.SaveHourTimelist(model);
        }

        public void PrepareTimelist(int hoursAndCostId)
        {
            _lazy.Value.PrepareTimelist(hoursAndCostId);
        }

        public bool IsSignable(int categoryId, int salaryCodeId)
        {
            return _lazy.Value.IsSignable(categoryId, salaryCodeId);
        }

        public HoursAndCost MapTidAnnetToHoursAndCost(TidAnnet tidAnnet)
        {
            return _lazy.Value.MapTidAnnetToHoursAndCost(tidAnnet);
        }

        public string GenerateLocalId()
        {
            return _lazy.Value.GenerateLocalId();
        }

        public bool HasUnsyncedEntries(int orderId)
        {
            return _lazy.Value.HasUnsyncedEntries(orderId);
        }

        /// <summary>
        /// The factory is handed to the base class untouched, and every member reaches the manager
        /// only through _lazy.Value.
        /// </summary>
        public HoursAndCostsManagerWrapper(Func<IHoursAndCostsManager> factory)
            : base(factory)
        {
        }
    }
}
