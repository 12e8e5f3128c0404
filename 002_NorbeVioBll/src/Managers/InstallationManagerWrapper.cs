/*
 * Exposes the installation and equipment manager through a wrapper that implements the same
 * interface and forwards every call unchanged. The constructor only passes the factory to the base
 * class. No member does any work of its own: each one reads _lazy.Value and hands its arguments
 * and result straight through. Behaviour, validation and failures therefore all come from the
 * instance behind _lazy.Value, and the wrapper adds no state of its own.
 */
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using Xamarin.Essentials;
using NorbeVio.Dal.Enums;
using System.Threading.Tasks;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class InstallationManagerWrapper: ContainerObjectWrapper<IInstallationManager>, IInstallationManager
    {
        /// <summary>
        /// The prefix is not cached here; every read goes through _lazy.Value, so it always
        /// reflects what the inner instance returns at that moment.
        /// </summary>
        public string FilePathPrefix => _lazy.Value.FilePathPrefix;

        public List<EquipmentPickerItemModel> GetInstallationLinkedToOrder(int orderId, int selectedInstallationId) => _lazy.Value.GetInstallationLinkedToOrder(orderId, selectedInstallationId);

        public int GetOrderInstallationId(int orderId) => _lazy.Value.GetOrderInstallationId(orderId);

        public InstallationModel GetInstallationById(int installationId) => _lazy.Value.GetInstallationById(installationId);

        public IEnumerable<InstallationServiceLevelModel> GetServiceLevelsForEquipmentContract(int equipmentId, int contractId) => _lazy.Value.GetServiceLevelsForEquipmentContract(equipmentId, contractId);

        public InstallationServiceLevelModel GetServiceLevel(int fkInstallationServiceLevel) => _lazy.Value.GetServiceLevel(fkInstallationServiceLevel);

        /// <summary>
        /// Each of the three CustomerHasInstallations overloads forwards to the inner overload with
        /// the same parameters. Which filter applies is decided by the inner instance, and
        /// onlyEquipmtent and status are passed through exactly as given.
        /// </summary>
        public bool CustomerHasInstallations(int customerId) => _lazy.Value.CustomerHasInstallations(customerId);

        public bool CustomerHasInstallations(int customerId, bool onlyEquipmtent, InstallationStatus status) => _lazy.Value.CustomerHasInstallations(customerId, onlyEquipmtent, status);
        public bool CustomerHasInstallations(int customerId, bool onlyEquipmtent) => _lazy.Value.CustomerHasInstallations(customerId, onlyEquipmtent);

        /// <summary>
        /// The defaults for ignoreMyEquipmentFilter and calculateServiceTasksStatistics declared
        /// here apply only when the caller's static type is this wrapper. Callers typed as
        /// IInstallationManager get the interface's defaults, because C# binds optional values at
        /// compile time. Either way the resolved values are forwarded explicitly, so the inner
        /// instance never falls back on its own defaults. Nullable ids, including null, are passed
        /// on as they are.
        /// </summary>
        public IEnumerable<InstallationItemModel> GetInstallations(int? customerId, int? orderId, int? parentInstallationId, SortingInfo sortingInfo
            , InstallationSearchParameters searchParams, InstallationStatus[] statuses, bool forNewOrder, bool ignoreMyEquipmentFilter = false, bool calculateServiceTasksStatistics = false) => _lazy.Value.GetInstallations(customerId, orderId, parentInstallationId, sortingInfo, searchParams, statuses, forNewOrder, ignoreMyEquipmentFilter, calculateServiceTasksStatistics);

        public bool HasOrderRelatedEntries(int installationId) => _lazy.Value.HasOrderRelatedEntries(installationId);

        /// <summary>
        /// Deletion is forwarded without first calling HasOrderRelatedEntries or
        /// InstallationIsDeletable; any such check is left to the caller or the inner instance.
        /// </summary>
        public void DeleteInstallation(int installationId) => _lazy.Value.DeleteInstallation(installationId);

        public List<EquipmentTypeModel> GetInstallationTypes() => _lazy.Value.GetInstallationTypes();
        /// <summary>
        /// The Task-returning members hand back the inner task directly without awaiting it. An
        /// exception thrown before the inner method returns its task surfaces here synchronously,
        /// while faults inside the task appear only when the caller awaits it.
        /// </summary>
        public Task<List<EquipmentTypeModel>> GetInstallationTypesAsync() => _lazy.Value.GetInstallationTypesAsync();
        public Task<List<EquipmentTypeModel>> GetTopInstallationTypesAsync() => _lazy.Value.GetTopInstallationTypesAsync();

        public bool EquipmentTypesAreAvailable() => _lazy.Value.EquipmentTypesAreAvailable();

        public void SaveInstallation(InstallationModel installationModel) => _lazy.Value.SaveInstallation(installationModel);

        public bool InstallationNameExists(string name) => _lazy.Value.InstallationNameExists(name);

        public bool BackOfficeIdExists(string id) => _lazy.Value.BackOfficeIdExists(id);

        public InstallationModel GetParentSite(InstallationModel installation) => _lazy.Value.GetParentSite(installation);

        public int CreateInstallation(InstallationModel installationModel) => _lazy.Value.CreateInstallation(installationModel);

        public bool EquipmentTypeHasMaterial(EquipmentTypeModel equipmentType) => _lazy.Value.EquipmentTypeHasMaterial(equipmentType);

        public IEnumerable<InstallationItemModel> GetInstallationsFromSubtree(int installationId, int? parentInstallationId, InstallationSearchParameters searchParameters) => _lazy.Value.GetInstallationsFromSubtree(installationId, parentInstallationId, searchParameters);

        public Task<File> GetPicture(string picturePath) => _lazy.Value.GetPicture(picturePath);

        public Task<bool> ModifyPicture(InstallationModel installation, byte[] picture) => _lazy.Value.ModifyPicture(installation, picture);

        public string GetPicturePath(int installationId) => _lazy.Value.GetPicturePath(installationId);

        public bool CanCreateInstallationOrder(int equipmentType, int category) => _lazy.Value.CanCreateInstallationOrder(equipmentType, category);

        public bool HasChildInstallations(int installationId) => _lazy.Value.HasChildInstallations(installationId);

        public int GetEquipmentCountForOrder(int orderId) => _lazy.Value.GetEquipmentCountForOrder(orderId);

        public int GetEquipmentCount(int? frCustomer) => _lazy.Value.GetEquipmentCount(frCustomer);

        public bool CheckOrderInstallation(int orderId, int installationId) => _lazy.Value.CheckOrderInstallation(orderId, installationId);

        public void CreateOrderInstallation(int orderId, int installationId, bool deleted) => _lazy.Value.CreateOrderInstallation(orderId, installationId, deleted);

        public void ChangeOrderEquipment(int orderId, int oldEquipmentId, int newEquipmentId) => _lazy.Value.ChangeOrderEquipment(orderId, oldEquipmentId, newEquipmentId);

        public bool IsChildOf(int installationId, int possibleParentId) => _lazy.Value.IsChildOf(installationId, possibleParentId);

        public bool InstallationIsDeletable(int installationId) => _lazy.Value.InstallationIsDeletable(installationId);

        /// <summary>
        /// As with GetInstallations, orderId defaults to null and calculateServiceTasksStatistics
        /// to false only for callers using the wrapper type; both values are forwarded explicitly.
        /// </summary>
        public InstallationItemModel GetInstallationListItemById(int installationId, int? orderId = null, bool calculateServiceTasksStatistics = false) => _lazy.Value.GetInstallationListItemById(installationId, orderId, calculateServiceTasksStatistics);

        public bool CanCreateRepairOrderForInstallation(int installationId) => _lazy.Value.CanCreateRepairOrderForInstallation(installationId);

        public bool CanCreateRepairQuoteForInstallation(InstallationModel installationModel, InstallationItemModel installationItemModel) => _lazy.Value.CanCreateRepairQuoteForInstallation(installationModel, installationItemModel);

        public bool CanCreateInstallationQuoteForInstallation(int installationId) => _lazy.Value.CanCreateInstallationQuoteForInstallation(installationId);

        public bool CanCreateInstallationOrderForInstallation(int installationId) => _lazy.Value.CanCreateInstallationOrderForInstallation(installationId);

        public bool EquipmentExists(int equipmentId) => _lazy.Value.EquipmentExists(equipmentId);

        public void DeleteOrderEquipment(int orderId, int equipmentId) => _lazy.Value.DeleteOrderEquipment(orderId, equipmentId);

        /// <summary>
        /// The list is forwarded as the same reference, so the inner instance sees the caller's
        /// list and any changes either side makes to it.
        /// </summary>
        public void UpdateOrderEquipments(List<int> newInstallations, int orderId) => _lazy.Value.UpdateOrderEquipments(newInstallations, orderId);

        public bool OrderContainsEntriesLinkedToEquipment(int orderId, int equipmentId) => _lazy.Value.OrderContainsEntriesLinkedToEquipment(orderId, equipmentId);

        public bool InstallationHasContract(int installationId) => _lazy.Value.InstallationHasContract(installationId);

        public List<VEquipmentCommentList> GetEquipmentComments(int equipmentId) => _lazy.Value.GetEquipmentComments(equipmentId);

        public VEquipmentCommentList GetEquipmentCommentListView(int commentId) => _lazy.Value.GetEquipmentCommentListView(commentId);

        public EquipmentCommentModel GetEquipmentCommentModel(int commentId) => _lazy.Value.GetEquipmentCommentModel(commentId);

        public void SaveEquipmentCommentModel(EquipmentCommentModel model) => _lazy.Value.SaveEquipmentCommentModel(model);

        public void DeleteEquipmentComment(int commentId) => _lazy.Value.DeleteEquipmentComment(commentId);

        public void SetEquipmentLastSyncDateTime(int equipmentId, DateTime dateTime) => _lazy.Value.SetEquipmentLastSyncDateTime(equipmentId, dateTime);

        /// <summary>
        /// The nullable result passes through unchanged, so callers must handle null themselves.
        /// </summary>
        public DateTime? GetEquipmentLastSyncDateTime(int equipmentId) => _lazy.Value.GetEquipmentLastSyncDateTime(equipmentId);

        /// <summary>
        /// deleteOnlySyncedComments is forwarded as given; which comments are removed is decided by
        /// the inner instance.
        /// </summary>
        public void DeleteAllEquipmentComments(int equipmentId, bool deleteOnlySyncedComments) => _lazy.Value.DeleteAllEquipmentComments(equipmentId, deleteOnlySyncedComments);

        /// <summary>
        /// Receives the factory for the real manager and passes it to the base class without
        /// calling it here; every forwarding member above depends on _lazy.Value from that base.
        /// </summary>
        public InstallationManagerWrapper(Func<IInstallationManager> factory)
            : base(factory)
        {
        }
    }
}
