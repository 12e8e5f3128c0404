/*
 * Adds service task rows, given as equipment report values, to the order report data.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Reporting
{
    public interface IServiceOrderReportDataProvider : IOrderReportDataProvider
    {
        IEnumerable<VReportEquipment> GetServiceTasksValues();
    }
}
