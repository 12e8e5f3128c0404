/*
 * Read contract for the VHoursAndCostsList rows of an order id. It also returns PickerItemInfo
 * lists of the employees and salary codes assigned to that order.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;
using NorbeVio.Dal.Models.Results;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IHoursAndCostsListViewRepository : IBaseRepository<VHoursAndCostsList>
    {
        IEnumerable<VHoursAndCostsList> GetHoursAndCostsList(int orderId);
        IEnumerable<PickerItemInfo> GetAssignedEmployees(int orderId);
        IEnumerable<PickerItemInfo> GetAssignedSalaryCodes(int orderId);
    }
}
