/*
 * Checklist contract over SluttReg rows. Each member takes an order id and returns a status, the
 * mandatory points, or the available checklists.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IChecklistRepository : IBaseRepository<SluttReg>
    {
        ChecklistsStatus GetChecklistsStatus(int orderId);
        List<UnfinishedMandatoryPoint> GetMandatoryPoints(int orderId);
        List<VOrderChecklistList> GetAvailableChecklistsForOrder(int orderId);
    }
}
