/*
 * TidAnnet repository. It adds hour and distance totals, per-date limits, local id generation and
 * a lookup of linked records.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Dal.Interfaces
{
    public interface IHoursAndCostsRepository : IBaseRepository<TidAnnet>
    {
        /// <summary>
        /// GetHoursToday is overloaded: one form takes no arguments, the other takes an order id.
        /// </summary>
        double GetHoursToday();
        double GetHoursThisWeek(); 
        double GetHoursUsed(int orderId, int salaryCodeId, int employeeId);
        double GetHoursToday(int orderId);
        double GetDistanceForOrder(int orderId, int salaryCodeId);
        /// <summary>
        /// The employee and salary code ids here are long, while GetHoursUsed takes them as int.
        /// </summary>
        double GetHoursForDate(long employeeId, long salaryCodeId, DateTime date, string localId);
        double GetHoursForDateSpan(long employeeId, long salaryCodeId, DateTime fromDate, DateTime toDate, string localId);
        long GetMaxTimesPerSalaryCode(DateTime date, long employeeId, long salaryCodeId, string localId);
        string GenerateLocalId();
        string GenerateNextLocalId(string localId);
        TidAnnet[] GetLinkedRecords(TidAnnet tidAnnet);
    }
}
