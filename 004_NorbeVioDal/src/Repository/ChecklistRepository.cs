/*
 * Reads checklist (SluttReg) data for one order. It returns counters from a view, the checklists
 * available for the order, and the mandatory checklist items that the current rights allow.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;


namespace NorbeVio.Dal.Repository
{
    public class ChecklistRepository : BaseRepositoryAsync<SluttReg>, IChecklistRepository
    {
        public ChecklistsStatus GetChecklistsStatus(int orderId)
        {
            var checklistIndicatorsQuery = $@"SELECT Checklists, Remaning FROM {nameof(ChecklistIndicatorsView)} WHERE IdOrdre = " + orderId;

            var checklistsStatus = GetRows<ChecklistsStatus>(checklistIndicatorsQuery).FirstOrDefault();
            // When the view has no row for the order, a status with Checklists and Remaning both 0
            // is returned, so the result is never null.
            if (checklistsStatus == null)
            {
                checklistsStatus = new ChecklistsStatus();
                checklistsStatus.Checklists = 0;
                checklistsStatus.Remaning = 0;
            }

            return checklistsStatus;
        }

        public List<VOrderChecklistList> GetAvailableChecklistsForOrder(int orderId)
        {
            return GetRows<VOrderChecklistList>($@"SELECT * FROM {nameof(OrderChecklistListView)} WHERE Ordrenummer = ?", orderId);
        }

        public List<UnfinishedMandatoryPoint> GetMandatoryPoints(int orderId)
        {
            // Joins each checklist registered on the order to the items of its type, and joins
            // RettigheterView on 1 = 1. A row is kept when the order's Hovedeier is 1, or
            // Hovedeier is 0 and the checklist's FR_Ansatt equals the view's IdAns, or
            // EndreAlleSjekklister is 1. Only items whose Regler has the 32 bit set pass: Regler
            // 33 gives (33 & 32) / 32 = 1, and Regler 31 gives 0. Checklists marked Slettet are
            // left out.
            return GetRows<UnfinishedMandatoryPoint>(
                $"SELECT {nameof(SluttReg)}.{nameof(SluttReg.Ordrenummer)} As OrderId, {nameof(SluttReg)}.ID_Sluttkontrollreg as ChecklistId, {nameof(Sluttkontroll)}.id as ChecklistItemId " +
                $"FROM {nameof(SluttReg)} JOIN {nameof(SluttkontrollType)} ON {nameof(SluttkontrollType)}.ID_SluttkontrollType = {nameof(SluttReg)}.FR_SluttkontrollType " +
                $"JOIN {nameof(Sluttkontroll)} ON ( {nameof(Sluttkontroll)}.FR_SluttkontrollType = {nameof(SluttReg)}.FR_SluttkontrollType ) " +
                $"JOIN {nameof(Ordre)} ON {nameof(Ordre)}.IdOrdre = {nameof(SluttReg)}.Ordrenummer " +
                $"JOIN RettigheterView ON 1 = 1 " +
                $"WHERE ({nameof(Ordre)}.Hovedeier = 1 OR (({nameof(Ordre)}.Hovedeier = 0 AND {nameof(SluttReg)}.FR_Ansatt = RettigheterView.IdAns) " +
                    $"OR RettigheterView.{nameof(Rettighet.EndreAlleSjekklister)} = 1)) AND (( {nameof(Sluttkontroll)}.{nameof(Sluttkontroll.Regler)} & 32 ) / 32 = 1)" +
                $"AND {nameof(SluttReg)}.{nameof(SluttReg.Slettet)} != 1 AND {nameof(SluttReg)}.Ordrenummer = ?", orderId);
        }
    }
}
