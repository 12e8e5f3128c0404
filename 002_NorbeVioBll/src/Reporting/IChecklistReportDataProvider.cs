/*
 * Extends the order report data with checklist values, checklist item values, document list
 * pictures and the checklist type id.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    public interface IChecklistReportDataProvider : IOrderReportDataProvider
    {
        List<VReportChecklistItem> GetChecklistItemsValues();
        VReportChecklist GetChecklistValues();
        List<VReportPicture> GetDocumentListValues();

        int GetChecklistTypeId();
    }
}
