/*
 * Implements the checklist manager interface by forwarding every call, with its arguments in the
 * same order, to the manager reached through _lazy.Value, which the base class supplies from the
 * factory given to the constructor. No method adds logic of its own, so results, exceptions and
 * side effects are those of the wrapped manager. Callers can hold this wrapper wherever the
 * interface is expected while the real manager comes from the factory.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class ChecklistManagerWrapper :
        ContainerObjectWrapper<IChecklistManager>, IChecklistManager
    {
        /// <summary>
        /// Each call reads _lazy.Value again, so the base class decides whether the same manager
        /// instance serves every call; the wrapper keeps no state of its own.
        /// </summary>
        public List<ChecklistListItemModel> GetStandardChecklistsForOrder(int orderId, SortingInfo sortingInfo, ChecklistSearchParameters searchParams)
        {
            return _lazy.Value.GetStandardChecklistsForOrder(orderId, sortingInfo, searchParams);
        }

        public ChecklistListItemModel GetChecklistsById(int checklistId)
        {
             return _lazy.Value.GetChecklistsById(checklistId);
        }

        public List<ChecklistListItemModel> GetOrderSpecificChecklistsForOrder(int orderId, SortingInfo sortingInfo, string orderSpecificChecklistFilePath, ChecklistSearchParameters searchParams)
        {
            return _lazy.Value.GetOrderSpecificChecklistsForOrder(orderId, sortingInfo, orderSpecificChecklistFilePath, searchParams);
        }

        public List<ChecklistType> GetChecklistTypes()
        {
            return _lazy.Value.GetChecklistTypes();
        }

        public List<string> GetChecklistCategoryNames()
        {
            return _lazy.Value.GetChecklistCategoryNames();
        }

        public int CreateNewChecklist(int orderId, int typeId, string name, int? installationId, string grouping1, string grouping2, string grouping3)
        {
            return _lazy.Value.CreateNewChecklist(orderId, typeId, name, installationId, grouping1, grouping2, grouping3);
        }

        public void DeleteChecklist(ChecklistListItemModel model)
        {
            _lazy.Value.DeleteChecklist(model);
        }

        /// <summary>
        /// The optional checklistId and name default to null here and are passed on explicitly, so
        /// a caller that omits them reaches the wrapped manager with nulls, not with any defaults
        /// that manager declares.
        /// </summary>
        public bool ChecklistExists(int orderId, int typeId, int? checklistId = null, string name = null)
        {
            return _lazy.Value.ChecklistExists(orderId, typeId, checklistId, name);
        }

        public string GenerateCopyName(string nameToCopy, string[] checklistsNames, int orderId)
        {
            return _lazy.Value.GenerateCopyName(nameToCopy, checklistsNames, orderId);
        }

        public string GetCommentForChecklist(int checklistId)
        {
            return _lazy.Value.GetCommentForChecklist(checklistId);
        }

        /// <summary>
        /// Here installationId is a plain int, while CreateNewChecklist and CopyChecklist take a
        /// nullable one; the value goes through unchanged.
        /// </summary>
        public void SaveChecklistInfo(int checklistId, string name, string comment, int installationId, string grouping1, string grouping2, string grouping3)
        {
            _lazy.Value.SaveChecklistInfo(checklistId, name, comment, installationId, grouping1, grouping2, grouping3);
        }

        public int CopyChecklist(int checklistId, string name, int? installationId, string grouping1, string grouping2, string grouping3)
        {
            return _lazy.Value.CopyChecklist(checklistId, name, installationId, grouping1, grouping2, grouping3);
        }

        /// <summary>
        /// Takes no input, so whatever naming rule applies lives entirely in the wrapped manager.
        /// </summary>
        public string GenerateTimestampName()
        {
            return _lazy.Value.GenerateTimestampName();
        }

        /// <summary>
        /// The caller's repository instance is handed on as is; the wrapper neither creates nor
        /// disposes it.
        /// </summary>
        public void FinishChecklist(CommonItemContentModel checklistModel, IChecklistRepository checklistRepository)
        {
            _lazy.Value.FinishChecklist(checklistModel, checklistRepository);
        }

        public void UnfinishChecklist(CommonItemContentModel checklistModel, IChecklistRepository checklistRepository)
        {
            _lazy.Value.UnfinishChecklist(checklistModel, checklistRepository);
        }

        public bool OrderHasUnfinishedMandatoryPoints(int orderId)
        {
            return _lazy.Value.OrderHasUnfinishedMandatoryPoints(orderId);
        }

        public bool HasChecklistsToSignLater(int orderId)
        {
            return _lazy.Value.HasChecklistsToSignLater(orderId);
        }

        public void AddChecklistsToOrder(OrderModel orderModel, List<int> installationIds, bool hasBackofficeId)
        {
            _lazy.Value.AddChecklistsToOrder(orderModel, installationIds, hasBackofficeId);
        }

        /// <summary>
        /// Returns the wrapped manager's sequence itself; if that sequence is lazily evaluated, the
        /// filtering runs when the caller enumerates it, not inside this call.
        /// </summary>
        public IEnumerable<ChecklistListItemModel> FilterChecklists(IEnumerable<ChecklistListItemModel> historicalDataItems,
            ChecklistSearchParameters searchInfo)
        {
            return _lazy.Value.FilterChecklists(historicalDataItems, searchInfo);
        }

        public int GetChecklistTypeId(int checklistId)
        {
            return _lazy.Value.GetChecklistTypeId(checklistId);
        }

        public OrderChecklistLockedResult IsOrderChecklistLocked(int orderId, ChecklistListItemModel checklistList)
        {
            return _lazy.Value.IsOrderChecklistLocked(orderId, checklistList);
        }

        public bool DeclarationOfConformityAvailable(ChecklistListItemModel checklistListItemModel)
        {
            return _lazy.Value.DeclarationOfConformityAvailable(checklistListItemModel);
        }

        /// <summary>
        /// The three flags and the list item are forwarded in the declared order; swapping the bool
        /// arguments would still compile and would silently change the answer.
        /// </summary>
        public bool CanAddDeclarationOfConformity(bool isOrderOwner, bool isOrderSpecific, bool isEquipmentHistory, ChecklistListItemModel checklistList)
        {
            return _lazy.Value.CanAddDeclarationOfConformity(isOrderOwner, isOrderSpecific, isEquipmentHistory,
                checklistList);
        }

        public bool IsChecklistSignedByCustomer(int checklistId)
        {
            return _lazy.Value.IsChecklistSignedByCustomer(checklistId);
        }

        public ICollection<VChecklistList> GetAllChecklistsForOrder(int orderId)
        {
            return _lazy.Value.GetAllChecklistsForOrder(orderId);
        }

        /// <summary>
        /// The factory is handed only to the base class; the wrapper itself never calls it.
        /// </summary>
        public ChecklistManagerWrapper(Func<IChecklistManager> factory) : base(factory)
        {
        }
    }
}
