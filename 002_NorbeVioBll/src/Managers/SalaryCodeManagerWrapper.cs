/*
 * Implements ISalaryCodeManager by forwarding every member, with its arguments unchanged, to the
 * instance reached through the inherited _lazy field, and returning that instance's result. The
 * factory given to the constructor is handed to the ContainerObjectWrapper base, which supplies
 * _lazy. This class adds no state, checks or logic of its own, so any behaviour callers see comes
 * from the wrapped manager.
 */
using System;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class SalaryCodeManagerWrapper : ContainerObjectWrapper<ISalaryCodeManager>, ISalaryCodeManager
    {
        public SalaryCode GetSalaryCodeById(int id) => _lazy.Value.GetSalaryCodeById(id);

        public int GetSalaryCodeIdByIdBaksystem(string idBaksystem) => _lazy.Value.GetSalaryCodeIdByIdBaksystem(idBaksystem);

        public bool IsIncludeOthersAtLeastOnce() => _lazy.Value.IsIncludeOthersAtLeastOnce();

        public bool IsIncludeSelfAtLeastOnce() => _lazy.Value.IsIncludeSelfAtLeastOnce();

        /// <summary>
        /// Arguments are passed through as the same references, so any change the inner manager
        /// makes to selectedEmployees is visible to the caller.
        /// </summary>
        public OrderEmployeesSalaryCodes GetOrderEmployeesSalaryCodes(int orderId, SalaryCodeFilteringType filteringType, System.Collections.Generic.List<int> selectedEmployees, int machineOwnerId)
            => _lazy.Value.GetOrderEmployeesSalaryCodes(orderId, filteringType, selectedEmployees, machineOwnerId);

        public System.Collections.Generic.IEnumerable<SalaryCode> GetSalaryCodes(Dal.Models.Ordre order, SalaryCodeFilteringType filteringType, System.Collections.Generic.List<int> selectedEmployees, int alwaysDisplayedSalaryCodeId, int machineOwnerId)
            => _lazy.Value.GetSalaryCodes(order, filteringType, selectedEmployees, alwaysDisplayedSalaryCodeId, machineOwnerId);

        public System.Collections.Generic.List<SalaryCode> GetAbsenceCostElements(int orderId, int employeeId, int machineOwnerId)
            => _lazy.Value.GetAbsenceCostElements(orderId, employeeId, machineOwnerId);

        public bool SalaryCodeExistsWithTravelLog() => _lazy.Value.SalaryCodeExistsWithTravelLog();

        public bool SalaryCodeExistsWithTravelTimerAllowed() => _lazy.Value.SalaryCodeExistsWithTravelTimerAllowed();

        public bool SalaryCodeExistsWithWorkTimerAllowed() => _lazy.Value.SalaryCodeExistsWithWorkTimerAllowed();

        public bool SalaryCodeExistsWithBreakTimerAllowed() => _lazy.Value.SalaryCodeExistsWithBreakTimerAllowed();

        public bool SalaryCodeExistsWithOdometerAllowed() => _lazy.Value.SalaryCodeExistsWithOdometerAllowed();

        public bool AllSalaryCodesHaveOnlyOneTimerAllowed() => _lazy.Value.AllSalaryCodesHaveOnlyOneTimerAllowed();

        /// <summary>
        /// This constructor only passes the factory to the base, and each forwarding member reads
        /// _lazy.Value when it is called.
        /// </summary>
        public SalaryCodeManagerWrapper(Func<ISalaryCodeManager> factory) : base(factory)
        {
        }
    }
}
