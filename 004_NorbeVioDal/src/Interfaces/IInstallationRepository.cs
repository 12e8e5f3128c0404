/*
 * Repository contract for Installation records. It adds counts, checks and lookups, keyed mostly
 * by order id or installation id.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IInstallationRepository : IBaseRepository<Installation>
    {
        int GetInstallations();
        /// <summary>
        /// skipMissingInstallations defaults to false, so a caller that passes only an order id
        /// gets the count without skipping.
        /// </summary>
        int GetEquipmentCount(int orderId, bool skipMissingInstallations = false);
        int GetEquipmentWarrantyExpired(int orderId);
        /// <summary>
        /// The type is fully qualified because Models, which is also imported here, defines an
        /// EquipmentType class.
        /// </summary>
        NorbeVio.Dal.Enums.EquipmentType GetEquipmentType(int orderId);
        bool EquipmentExists(int equipmentId);
        bool InstallationIsParent(int installationId);
        /// <summary>
        /// Returns OrderInstallationResult rows, while GetInstallationIdsLinkedToOrder returns
        /// OrderInstallation rows for the same order id.
        /// </summary>
        List<OrderInstallationResult> GetInstallationLinkedToOrder(int orderId);
        bool InstallationHasContract(int installationId);
        Installation GetInstalaltionById(int installationId);
        List<ServiceTasksStatistics> GetServiceTasksStatistics(int orderId);
        List<Installation> GetStandalonInstallationsByOrderId(int orderId);
        Installation GetSiteParent(int installationId);
        List<MaterialInstallation> GetMaterialInstallationsByOrderId(int orderId);
        IEnumerable<InstallationSLA> GetServiceLevelsForEquipmentContract(int equipmentId, int contractId);
        bool HasOrderRelatedEntries(int installationId);
        /// <summary>
        /// Argument order matters: the first is the possible child and the second the possible
        /// parent.
        /// </summary>
        bool IsChildOf(int installationId, int possibleParentId);
        List<OrderInstallation> GetInstallationIdsLinkedToOrder(int orderId);
    }
}
