/*
 * Reads installation list rows in tree shapes with recursive SQL and keeps each query's latest
 * result in a cache shared by all instances. Both methods follow the same path. They look up the
 * entry under the method's name, passing the current change state of the Installation and
 * InstallationContract tables. They compare the arguments stored in the entry with the call's. On
 * a miss they run the query, wrap the rows with the arguments and store them with the state read
 * again.
 */
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    internal class InstallationListRepository : BaseRepositoryAsync<VInstallationList>, IInstallationListRepository
    {
        /// <summary>
        /// Static, so every instance of the repository reads and writes the same entries. Each
        /// method keeps at most one entry, under its own name as key.
        /// </summary>
        private static ICache _cache = new ConcurrentMemoryCache();
        /// <summary>
        /// Covers the two tables whose change state is passed on every cache read and write.
        /// GetState is called anew on each read and each write.
        /// </summary>
        private static MultipleTableChangeCollector _tableChangeCollector = new MultipleTableChangeCollector(new[] { "Installation", "InstallationContract" });

        public IEnumerable<VInstallationList> GetAllSubtreeInstallations(int parentInstallationId)
        {
            var cachedEntry = _cache.GetObject<GetAllSubtreeInstallationsCacheEntry>(nameof(GetAllSubtreeInstallations), _tableChangeCollector.GetState());
            // A hit also needs a matching parent id. Because the key is fixed, calling with 5,
            // then 8, then 5 runs the query three times, and each run replaces the only entry.
            if (cachedEntry == null || cachedEntry.ParentInstallationId != parentInstallationId)
            {
                // Seeds with the given installation and then adds rows whose FR_Installation is
                // any id already collected, so the root and all its descendants come back. With 7
                // under 5 and 9 under 7, asking for 5 yields 5, 7 and 9. UNION drops repeated
                // rows.
                var result = GetRows<VInstallationList>(@"WITH RECURSIVE subtree_installations AS (
                       SELECT * FROM InstallationListView a WHERE a.ID_Installation=?
                        UNION
                            SELECT InstallationListView.*
                            FROM InstallationListView, subtree_installations
                            WHERE InstallationListView.FR_Installation=subtree_installations.ID_Installation
                      )
                    SELECT * FROM subtree_installations", parentInstallationId);

                cachedEntry = new GetAllSubtreeInstallationsCacheEntry(result, parentInstallationId);
                // The state is fetched again here rather than reused from the lookup above.
                _cache.SetObjectAsStrongReference(nameof(GetAllSubtreeInstallations), cachedEntry, _tableChangeCollector.GetState());
            }
            return cachedEntry.Installations;
        }

        public IEnumerable<VInstallationList> GetPrefferedTechnicianInstallations(int technitianId, int parentInstallationId)
        {
            var cachedEntry = _cache.GetObject<GetPrefferedTechnicianInstallationsCacheEntry>(nameof(GetPrefferedTechnicianInstallations), _tableChangeCollector.GetState());
            // Both stored arguments must equal the call's for the cached list to be returned.
            if (cachedEntry == null || cachedEntry.TechnitianId != technitianId || cachedEntry.ParentInstallationId != parentInstallationId)
            {
                // Seeds with installations whose first or second preferred employee is the
                // technician, which is why the id is bound twice. It then adds each row's parent,
                // over and over, so the tree holds those installations and all their ancestors.
                // DISTINCT removes the repeats that UNION ALL keeps. The final filter keeps only
                // rows directly under the given parent: with the technician on 9 and the chain 9
                // under 7 under 5, parent 5 returns 7.
                var result = GetRows<VInstallationList>(@"WITH installation_tree AS (
                       SELECT *
                       FROM InstallationListView
                       WHERE InstallationListView.FR_PreferredEmployee = ? 
                       OR InstallationListView.FR_PreferredEmployee2 = ? 
                       UNION ALL
                       SELECT ilv.*
                       FROM InstallationListView ilv
                         JOIN installation_tree tree ON tree.FR_Installation = ilv.ID_Installation  
                    ) 
                    SELECT DISTINCT *
                    FROM installation_tree
                    WHERE installation_tree.FR_Installation = ?", technitianId, technitianId, parentInstallationId);

                cachedEntry = new GetPrefferedTechnicianInstallationsCacheEntry(result, technitianId, parentInstallationId);

                _cache.SetObjectAsStrongReference(nameof(GetPrefferedTechnicianInstallations), cachedEntry, _tableChangeCollector.GetState());
            }
            return cachedEntry.Installations;
        }

        /// <summary>
        /// Pairs a result with the parent id it was built for, so a later call can tell whether the
        /// single shared entry answers it.
        /// </summary>
        class GetAllSubtreeInstallationsCacheEntry
        {
            public GetAllSubtreeInstallationsCacheEntry(List<VInstallationList> installations, int parentInstallationId)
            {
                Installations = installations;
                ParentInstallationId = parentInstallationId;
            }

            public List<VInstallationList> Installations { get; set; }
            public int ParentInstallationId { get; set; }
        }

        /// <summary>
        /// Plays the same role for the technician query and records both of its arguments.
        /// </summary>
        class GetPrefferedTechnicianInstallationsCacheEntry
        {
            public GetPrefferedTechnicianInstallationsCacheEntry(List<VInstallationList> installations, int technitianId, int parentInstallationId)
            {
                Installations = installations;
                TechnitianId = technitianId;
                ParentInstallationId = parentInstallationId;
            }

            public List<VInstallationList> Installations { get; set; }
            public int TechnitianId { get; set; }
            public int ParentInstallationId { get; set; }
        }
    }
}
