/*
 * Reads the data for one checklist report of one order. Each method runs its own query on a report
 * view, or on the SluttReg table, through the base repository's GetRows or ExecuteScalar.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportChecklistRepository : BaseRepositoryAsync<VReportEquipment>, IReportChecklistRepository
    {
        public List<VReportChecklistItem> GetChecklistItemsValues(int orderId, int checklistId)
        {
            return GetRows<VReportChecklistItem>($"SELECT * FROM ReportChecklistView WHERE HandymanNo = {orderId} and HSChecklistID = {checklistId}");
        }

        public VReportChecklist GetChecklistValues(int orderId, int checklistId)
        {
            // Expects at least one heading row; with none, indexing the empty list throws.
            return GetRows<VReportChecklist>($"SELECT * FROM ReportChecklistHeadingView WHERE HandymanNo = {orderId} and HSChecklistID = {checklistId}")[0];
        }

        public List<VReportPicture> GetDocumentListValues(int orderId, int checklistId)
        {
            return GetRows<VReportPicture>(
                $"SELECT * FROM ReportPictureView WHERE FR_Ordre = {orderId} and FR_Sluttkontroll = {checklistId}"
                );
        }

        public int GetChecklistTypeId(int checklistId)
        {
            // Unlike the queries above, this passes the id as the argument for the ? placeholder
            // instead of writing it into the SQL text.
            return ExecuteScalar<int>("SELECT FR_SluttkontrollType FROM SluttReg WHERE ID_Sluttkontrollreg = ?",
                checklistId);
        }
    }
}
