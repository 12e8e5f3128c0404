/*
 * Declares salary code lookups. These go by id or by an external id string, by order and selected
 * employees under a filtering type, and by absence cost elements, along with existence checks for
 * codes that allow each timer kind, the travel log or the odometer.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISalaryCodeManager
    {
        SalaryCode GetSalaryCodeById(int id);
        int GetSalaryCodeIdByIdBaksystem(string idBaksystem);
        bool IsIncludeOthersAtLeastOnce();
        bool IsIncludeSelfAtLeastOnce();
        /// <summary>
        /// Shares its filtering type, employee list and machine owner id with GetSalaryCodes, but
        /// takes an order id where GetSalaryCodes takes the Ordre entity.
        /// </summary>
        OrderEmployeesSalaryCodes GetOrderEmployeesSalaryCodes(int orderId, SalaryCodeFilteringType filteringType, List<int> selectedEmployees,
            int machineOwnerId);
        IEnumerable<SalaryCode> GetSalaryCodes(Ordre order, SalaryCodeFilteringType filteringType, List<int> selectedEmployees,
            int alwaysDisplayedSalaryCodeId, int machineOwnerId);
        List<SalaryCode> GetAbsenceCostElements(int orderId, int employeeId, int machineOwnerId);

        bool SalaryCodeExistsWithTravelLog();
        bool SalaryCodeExistsWithTravelTimerAllowed();
        bool SalaryCodeExistsWithWorkTimerAllowed();
        bool SalaryCodeExistsWithBreakTimerAllowed();
        bool SalaryCodeExistsWithOdometerAllowed();
        bool AllSalaryCodesHaveOnlyOneTimerAllowed();
    }
}
