/*
 * Answers questions about installations for orders and the installation tree with SQL against the
 * local tables. An order reaches installations in two ways: rows in OrderInstallation whose
 * Deleted is 0, and the single FR_Installation on Ordre. Several queries union both sources, so an
 * installation linked both ways appears once. Tree queries walk FR_Installation parent links with
 * recursive CTEs. A few existence checks go through the base repository's FirstOrDefault instead
 * of SQL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class InstallationRepository : BaseRepositoryAsync<Installation>, IInstallationRepository
    {
        public int GetInstallations()
        {
            // Reads the Result column of get_installations as a single integer.
            return ExecuteScalar<int>("SELECT Result FROM get_installations");
        }

        public int GetEquipmentCount(int orderId, bool skipMissingInstallations)
        {
            // UNION removes duplicate ids, so an installation linked both through
            // OrderInstallation and as the order's own installation counts once. The EXISTS filter
            // applies only to the OrderInstallation branch. The Ordre branch skips an
            // FR_Installation of 0. Example: links to 3 and 4 with 4 deleted, plus
            // Ordre.FR_Installation 3, give a count of 1.
            var commandText = @"SELECT COUNT(*) FROM (SELECT FR_Installation FROM OrderInstallation WHERE Deleted = 0 AND FR_Order = ?"
                + (skipMissingInstallations ? " AND EXISTS (SELECT 1 FROM Installation WHERE ID_Installation = OrderInstallation.FR_Installation)" : "")
                + @" UNION SELECT FR_Installation FROM Ordre WHERE IdOrdre = ? AND FR_Installation <> 0)";

            // The order id is bound twice, once for each placeholder in turn.
            return ExecuteScalar<int>(commandText, orderId, orderId);
        }

        public int GetEquipmentWarrantyExpired(int orderId)
        {
            // The warranty end is the start date shifted by WarrantyPeriod months; a period of 12
            // builds the modifier '+12 month'. An installation counts when that end lies before
            // today. A null start date or period makes date() return NULL, so that row is not
            // counted.
            var commandText =
                @"SELECT COUNT(*) FROM Installation WHERE ID_Installation IN (SELECT FR_Installation FROM Ordre WHERE IdOrdre = ? UNION SELECT FR_Installation FROM OrderInstallation WHERE Deleted = 0 AND FR_Order = ?) AND date(Installation.WarrantyStartDate, '+' || Installation.WarrantyPeriod || ' month') < date('now')";

            return ExecuteScalar<int>(commandText, orderId, orderId);
        }

        public Enums.EquipmentType GetEquipmentType(int orderId)
        {
            // Looks only at the order's own installation on Ordre, not at OrderInstallation links.
            var commandText = @"SELECT EquipmentType FROM Installation WHERE ID_Installation = (SELECT FR_Installation FROM Ordre WHERE IdOrdre = ?)";
            return ExecuteScalar<Enums.EquipmentType>(commandText, orderId);
        }

        public bool InstallationHasContract(int installationId)
        {
            return ExecuteScalar<int>("SELECT COUNT(*) FROM InstallationContract WHERE FR_Installation = ?", installationId) > 0;
        }

        /// <summary>
        /// Comparisons yield 1 or 0, so total() counts matching tasks as a float, with one row per
        /// installation on the order. A task counts as finished when its DataType is 1 to 3 and its
        /// TaskStatus is above 0, or when its DataType is 4 or more and its Result is non-empty.
        /// </summary>
        public List<ServiceTasksStatistics> GetServiceTasksStatistics(int orderId)
        {
            return GetRows<ServiceTasksStatistics>(@"SELECT total(OrderTask.DataType > 0) AS ServiceTasksCount,
                total(OrderTask.FR_DiscrepancyType > 0) AS ServiceTasksDiscrepanciesCount, 
                total(OrderTask.DataType > 0 AND ((OrderTask.DataType < 4 AND OrderTask.TaskStatus > 0) OR (OrderTask.DataType > 3 AND Result <> ''))) AS ServiceTasksFinishedCount, 
                OrderTask.FR_Installation AS ID_Installation
            FROM OrderTask
            WHERE OrderTask.FR_Ordre = ?
                GROUP BY OrderTask.FR_Installation", orderId);
        }

        public List<Installation> GetStandalonInstallationsByOrderId(int orderId)
        {
            // Builds one list of installations tagged with the order they belong to, from both
            // link sources, and filters on the order afterwards. UNION merges rows that are
            // identical in every column.
            return GetRows<Installation>(@"SELECT * FROM (SELECT Installation.*, OrderInstallation.FR_Order AS OrderNumber FROM Installation 
                                         INNER JOIN OrderInstallation ON OrderInstallation.FR_Installation = Installation.ID_Installation 
                                         WHERE OrderInstallation.Deleted = 0 
                                         UNION SELECT Installation.*, Ordre.IdOrdre AS OrderNumber FROM Installation 
                                         INNER JOIN Ordre ON Ordre.FR_Installation = Installation.ID_Installation) WHERE OrderNumber = ?", orderId);
        }

        public Installation GetSiteParent(int installationId)
        {
            // Climbs parent links only while the current row has EquipmentType 0, and returns the
            // first row of type 1. Example: 9 (type 0) under 7 (type 0) under 5 (type 1) returns
            // 5. A start of type 1 returns itself. A chain that reaches another type first returns
            // no row.
            var result = GetRows<Installation>(@"WITH recursive parent AS
                (
                    SELECT Installation.* FROM Installation WHERE ID_Installation = ?
                    UNION ALL 
                    SELECT t.* FROM parent
                    INNER JOIN Installation t ON t.ID_Installation =  parent.FR_Installation
                    WHERE parent.EquipmentType = 0
                )

                SELECT * FROM parent WHERE EquipmentType = 1 LIMIT 1", installationId);

            // Both a null list and an empty one end in a null result.
            if (result != null && result.Count >= 1)
            {
                return result[0];
            }

            return null;
        }

        public List<MaterialInstallation> GetMaterialInstallationsByOrderId(int orderId)
        {
            return GetRows<MaterialInstallation>(@"SELECT * FROM MaterialInstallationListView WHERE FR_Ordre = ?", orderId);
        }

        public IEnumerable<InstallationSLA> GetServiceLevelsForEquipmentContract(int equipmentId, int contractId)
        {
            return GetRows<InstallationSLA>("SELECT * FROM InstallationSLA WHERE FR_Installation = ? AND FR_Contract = ?", equipmentId, contractId);
        }

        /// <summary>
        /// True when any installation row has this id.
        /// </summary>
        public bool EquipmentExists(int equipmentId)
        {
            var found = FirstOrDefault(installation => installation.ID_Installation == equipmentId);
            return found != null;
        }

        /// <summary>
        /// True when at least one installation names this id as its FR_Installation, i.e. has it as
        /// parent.
        /// </summary>
        public bool InstallationIsParent(int installationId)
        {
            var found = FirstOrDefault(installation => installation.FR_Installation == installationId);
            return found != null;
        }

        public List<OrderInstallationResult> GetInstallationLinkedToOrder(int orderId)
        {
            // The LEFT JOIN keeps links to ids that have no Installation row. Such rows carry null
            // name fields and InstallationExists 0.
            string commandText = "SELECT OrderInstallation.FR_Installation as ID_Installation, Installation.InstallationName, Installation.IdBaksystem, Installation.EquipmentType, Installation.ID_Installation is not null as InstallationExists FROM OrderInstallation LEFT JOIN Installation ON OrderInstallation.FR_Installation = Installation.ID_Installation WHERE Deleted = 0 AND OrderInstallation.FR_Order = ? ";
            // This branch has no filter on an FR_Installation of 0, so the order's own link always
            // adds a row; UNION merges it with an identical OrderInstallation row.
            commandText += " UNION SELECT Ordre.FR_Installation as ID_Installation, Installation.InstallationName, Installation.IdBaksystem, Installation.EquipmentType, Installation.ID_Installation is not null as InstallationExists FROM Ordre LEFT JOIN Installation on Ordre.FR_Installation = Installation.ID_Installation where Ordre.IdOrdre = ?";
            return GetRows<OrderInstallationResult>(commandText, orderId, orderId);
        }

        public List<OrderInstallation> GetInstallationIdsLinkedToOrder(int orderId)
        {
            string commandText = "SELECT FR_Installation FROM OrderInstallation WHERE OrderInstallation.FR_Order = ? AND Deleted = 0";
            commandText += " UNION SELECT FR_Installation FROM Ordre WHERE Ordre.IdOrdre = ?";
            // Only FR_Installation is selected, so the returned objects carry that value alone.
            return GetRows<OrderInstallation>(commandText, orderId, orderId);
        }

        public bool HasOrderRelatedEntries(int installationId)
        {
            // Counts orders that use the installation as their own, with no Deleted filter on
            // Ordre.
            string CMD_TEXT = "SELECT COUNT(*) AS OrderCount FROM Ordre WHERE Ordre.FR_Installation = ?";
            int installationOrdre = ExecuteScalar<int>(CMD_TEXT, installationId);

            string CMD_TEXT2 = "SELECT COUNT(*) AS OrderCount FROM OrderInstallation WHERE Deleted = 0 AND OrderInstallation.FR_Installation = ?";
            int orderInstallation = ExecuteScalar<int>(CMD_TEXT2, installationId);

            // Either kind of link is enough to report related entries.
            return installationOrdre > 0 || orderInstallation > 0;
        }

        public bool IsChildOf(int installationId, int possibleParentId)
        {
            // A zero id on either side returns false without querying.
            if (installationId != 0 && possibleParentId != 0)
            {
                // Starts at the possible parent and walks down to its descendants, stopping after
                // 100 rows in total, which also ends any cycle in the links. Then it counts rows
                // with the child's id. Because the seed row is included, IsChildOf(x, x) is true
                // whenever x exists.
                string CMD_TEXT =
                    @"WITH RECURSIVE
                            cte(ID_Installation, FR_Installation) AS 
                            (
                                SELECT Installation.ID_Installation, Installation.FR_Installation from Installation where Installation.ID_Installation = ?
                                UNION ALL
                                SELECT Installation.ID_Installation, Installation.FR_Installation FROM Installation inner join cte on cte.ID_Installation = Installation.FR_Installation
                                LIMIT 100
                            )
                            SELECT count(ID_Installation) FROM cte where ID_Installation = ?";
                // The bind order matters: the possible parent seeds the walk and the installation
                // id is the one searched for.
                return ExecuteScalar<int>(CMD_TEXT, possibleParentId, installationId) != 0;
            }
            return false;
        }

        public Installation GetInstalaltionById(int installationId)
        {
            var found = FirstOrDefault(installation => installation.ID_Installation == installationId);
            // Returns null when no row has the id.
            return found;
        }
    }
}
