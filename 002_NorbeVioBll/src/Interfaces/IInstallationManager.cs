/*
 * Declares the business-layer contract for installations: lookup, search, creation and deletion,
 * links between installations and orders, equipment types and service levels, pictures and
 * equipment comments. Most members take plain int ids and return Bll models. The comment members
 * return the Dal types VEquipmentCommentList directly. Some members come as matching read and
 * write pairs over the same data, such as GetEquipmentLastSyncDateTime and
 * SetEquipmentLastSyncDateTime.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IInstallationManager
    {
        /// <summary>
        /// Only a getter is declared, so code that holds an IInstallationManager can read the
        /// prefix but cannot set it.
        /// </summary>
        string FilePathPrefix { get; }
        List<EquipmentPickerItemModel> GetInstallationLinkedToOrder(int orderId, int selectedInstallationId);
        int GetOrderInstallationId(int orderId);
        InstallationModel GetInstallationById(int installationId);
        IEnumerable<InstallationServiceLevelModel> GetServiceLevelsForEquipmentContract(int equipmentId, int contractId);
        InstallationServiceLevelModel GetServiceLevel(int fkInstallationServiceLevel);
        bool CustomerHasInstallations(int customerId);
        /// <summary>
        /// The three CustomerHasInstallations overloads share the name and take progressively more
        /// arguments: customer id only, then with the onlyEquipmtent flag, then also with an
        /// InstallationStatus.
        /// </summary>
        bool CustomerHasInstallations(int customerId, bool onlyEquipmtent, InstallationStatus status);
        bool CustomerHasInstallations(int customerId, bool onlyEquipmtent);
        /// <summary>
        /// customerId, orderId and parentInstallationId are nullable, so each can be passed as
        /// null. The two trailing flags default to false, so a caller that omits them gets both
        /// ignoreMyEquipmentFilter and calculateServiceTasksStatistics switched off.
        /// </summary>
        IEnumerable<InstallationItemModel> GetInstallations(int? customerId,
            int? orderId,
            int? parentInstallationId,
            SortingInfo sortingInfo,
            InstallationSearchParameters searchParams,
            InstallationStatus[] statuses,
            bool forNewOrder,
            bool ignoreMyEquipmentFilter = false,
            bool calculateServiceTasksStatistics = false);
        bool HasOrderRelatedEntries(int installationId);

        void DeleteInstallation(int installationId);
        List<EquipmentTypeModel> GetInstallationTypes();
        /// <summary>
        /// The same list of EquipmentTypeModel is offered both synchronously above and as a Task
        /// here, so async callers need not block.
        /// </summary>
        Task<List<EquipmentTypeModel>> GetInstallationTypesAsync();
        /// <summary>
        /// The types at the top of the type tree: those that point to no other type.
        /// </summary>
        Task<List<EquipmentTypeModel>> GetTopInstallationTypesAsync();
        bool EquipmentTypesAreAvailable();
        void SaveInstallation(InstallationModel installationModel);
        bool InstallationNameExists(string name);
        bool BackOfficeIdExists(string id);
        InstallationModel GetParentSite(InstallationModel installation);
        int CreateInstallation(InstallationModel installationModel);
        bool EquipmentTypeHasMaterial(EquipmentTypeModel equipmentType);
        /// <summary>
        /// Here installationId is required while parentInstallationId is nullable, and the search
        /// parameters are the same type that GetInstallations takes.
        /// </summary>
        IEnumerable<InstallationItemModel> GetInstallationsFromSubtree(int installationId, int? parentInstallationId, InstallationSearchParameters searchParameters);
        /// <summary>
        /// Picture reads and writes are asynchronous. ModifyPicture reports its outcome as a bool,
        /// while GetPicturePath is synchronous and keyed only by installation id.
        /// </summary>
        Task<File> GetPicture(string picturePath);
        Task<bool> ModifyPicture(InstallationModel installation, byte[] picture);
        string GetPicturePath(int installationId);
        bool CanCreateInstallationOrder(int equipmentType, int category);
        bool HasChildInstallations(int installationId);
        int GetEquipmentCountForOrder(int orderId);
        int GetEquipmentCount(int? frCustomer);
        bool CheckOrderInstallation(int orderId, int installationId);
        /// <summary>
        /// Unlike CheckOrderInstallation, which takes the same two ids, this member also takes a
        /// deleted flag.
        /// </summary>
        void CreateOrderInstallation(int orderId, int installationId, bool deleted);
        void ChangeOrderEquipment(int orderId, int oldEquipmentId, int newEquipmentId);
        bool IsChildOf(int installationId, int possibleParentId);
        bool InstallationIsDeletable(int installationId);
        /// <summary>
        /// orderId defaults to null and calculateServiceTasksStatistics defaults to false, the same
        /// default the flag has in GetInstallations.
        /// </summary>
        InstallationItemModel GetInstallationListItemById(int installationId, int? orderId = null, bool calculateServiceTasksStatistics = false);
        bool CanCreateRepairOrderForInstallation(int installationId);
        /// <summary>
        /// The neighbouring CanCreate checks take only an installation id. This one instead takes
        /// both the full InstallationModel and its InstallationItemModel.
        /// </summary>
        bool CanCreateRepairQuoteForInstallation(InstallationModel installationModel, InstallationItemModel installationItemModel);
        bool CanCreateInstallationQuoteForInstallation(int installationId);
        bool CanCreateInstallationOrderForInstallation(int installationId);
        bool EquipmentExists(int equipmentId);
        void DeleteOrderEquipment(int orderId, int equipmentId);
        /// <summary>
        /// The list of installation ids comes first and orderId second, the reverse of
        /// DeleteOrderEquipment, where orderId leads.
        /// </summary>
        void UpdateOrderEquipments(List<int> newInstallations, int orderId);

        bool OrderContainsEntriesLinkedToEquipment(int orderId, int equipmentId);
        bool InstallationHasContract(int installationId);

        /// <summary>
        /// Comments are listed and viewed as the VEquipmentCommentList type, but edited and saved
        /// through EquipmentCommentModel, both keyed by an int comment id.
        /// </summary>
        List<VEquipmentCommentList> GetEquipmentComments(int equipmentId);
        VEquipmentCommentList GetEquipmentCommentListView(int commentId);
        EquipmentCommentModel GetEquipmentCommentModel(int commentId);
        void SaveEquipmentCommentModel(EquipmentCommentModel model);
        void DeleteEquipmentComment(int commentId);
        /// <summary>
        /// Returns a nullable DateTime, so an equipment with no stored time can be reported as
        /// null. The matching setter takes a non-nullable DateTime.
        /// </summary>
        DateTime? GetEquipmentLastSyncDateTime(int equipmentId);
        void SetEquipmentLastSyncDateTime(int equipmentId, DateTime dateTime);
        void DeleteAllEquipmentComments(int equipmentId, bool deleteOnlySyncedComments);
    }
}
