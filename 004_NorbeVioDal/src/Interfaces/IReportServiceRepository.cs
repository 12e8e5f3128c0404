/*
 * Supplies the service task rows of one order for a report.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportServiceRepository
    {
        List<VReportEquipment> GetServiceTasksValues(int orderId);
    }
}
