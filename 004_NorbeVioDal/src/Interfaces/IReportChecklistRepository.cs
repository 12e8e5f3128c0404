/*
 * Supplies report data for one checklist of one order: item values, header values, pictures and
 * the checklist's type id. It does not extend IBaseRepository.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportChecklistRepository
    {
        List<VReportChecklistItem> GetChecklistItemsValues(int orderId, int checklistId);
        VReportChecklist GetChecklistValues(int orderId, int checklistId);
        List<VReportPicture> GetDocumentListValues(int orderId, int checklistId);
        int GetChecklistTypeId(int checklistId);
    }
}
