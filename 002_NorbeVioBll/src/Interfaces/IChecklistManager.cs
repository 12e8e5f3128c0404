/*
 * Contract for the checklists of an order: listing standard and order-specific checklists, and
 * creating, copying, renaming, deleting, finishing and lock checks. List calls take SortingInfo
 * and ChecklistSearchParameters, and FilterChecklists applies the same search type to a sequence
 * that is already loaded. FinishChecklist and UnfinishChecklist, like the item manager, get the
 * repository from the caller.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IChecklistManager
    {
        /// <summary>
        /// Gets a list with checklist models for an order
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="searchParams"></param>
        /// <param name="sortingInfo"></param>
        /// <returns>List of checklist models</returns>
        List<ChecklistListItemModel> GetStandardChecklistsForOrder(int orderId, SortingInfo sortingInfo,
            ChecklistSearchParameters searchParams);

        /// <summary>
        /// Unlike the standard variant, this also takes a file path string for the order-specific
        /// checklists.
        /// </summary>
        List<ChecklistListItemModel> GetOrderSpecificChecklistsForOrder(int orderId, SortingInfo sortingInfo,
            string orderSpecificChecklistFilePath, ChecklistSearchParameters searchParams);

        ChecklistListItemModel GetChecklistsById(int checklistId);

        List<ChecklistType> GetChecklistTypes();

        List<string> GetChecklistCategoryNames();

        /// <summary>
        /// installationId is nullable here, and each of the three grouping strings is null when
        /// left out.
        /// </summary>
        int CreateNewChecklist(int orderId, int typeId, string name, int? installationId, string grouping1 = null, string grouping2 = null, string grouping3 = null);

        void DeleteChecklist(ChecklistListItemModel model);

        /// <summary>
        /// checklistId and name are both null by default, so a call can pass only orderId and
        /// typeId.
        /// </summary>
        bool ChecklistExists(int orderId, int typeId, int? checklistId = null, string name = null);

        /// <summary>
        /// Takes the existing names as an array together with the name to copy and the order id.
        /// </summary>
        string GenerateCopyName(string nameToCopy, string[] checklistsNames, int orderId);

        string GetCommentForChecklist(int checklistId);

        /// <summary>
        /// Here installationId is a non-nullable int, unlike in CreateNewChecklist and
        /// CopyChecklist.
        /// </summary>
        void SaveChecklistInfo(int checklistId, string name, string comment, int installationId, string grouping1 = null, string grouping2 = null, string grouping3 = null);

        /// <summary>
        /// installationId and the three groupings are optional and null by default; the result is
        /// an int.
        /// </summary>
        int CopyChecklist(int checklistId, string name, int? installationId = null, string grouping1 = null, string grouping2 = null,
            string grouping3 = null);

        string GenerateTimestampName();

        void FinishChecklist(CommonItemContentModel checklistModel, IChecklistRepository checklistRepository);

        void UnfinishChecklist(CommonItemContentModel checklistModel, IChecklistRepository checklistRepository);

        bool OrderHasUnfinishedMandatoryPoints(int orderId);

        bool HasChecklistsToSignLater(int orderId);

        /// <summary>
        /// Takes a list of installation ids and a flag, so one call covers several installations.
        /// </summary>
        void AddChecklistsToOrder(OrderModel orderModel, List<int> installationIds, bool hasBackofficeId);

        /// <summary>
        /// Works on an in-memory sequence, not on a database query, and returns a sequence.
        /// </summary>
        IEnumerable<ChecklistListItemModel> FilterChecklists(IEnumerable<ChecklistListItemModel> historicalDataItems,
            ChecklistSearchParameters searchInfo);
        int GetChecklistTypeId(int checklistId);
        /// <summary>
        /// Returns an OrderChecklistLockedResult object rather than a bool.
        /// </summary>
        OrderChecklistLockedResult IsOrderChecklistLocked(int orderId, ChecklistListItemModel checklistList);
        bool DeclarationOfConformityAvailable(ChecklistListItemModel checklistListItemModel);

        /// <summary>
        /// Gets three caller-supplied flags plus the checklist and answers with a bool.
        /// </summary>
        bool CanAddDeclarationOfConformity(bool isOrderOwner, bool isOrderSpecific, bool isEquipmentHistory,
            ChecklistListItemModel checklistList);

        bool IsChecklistSignedByCustomer(int checklistId);
        /// <summary>
        /// Returns VChecklistList view rows instead of the ChecklistListItemModel used elsewhere in
        /// this interface.
        /// </summary>
        ICollection<VChecklistList> GetAllChecklistsForOrder(int orderId);
    }
}
