/*
 * Reads employees through BaseRepositoryAsync and keeps results in a static in-memory cache that
 * every instance shares. Each cache read and write passes a state taken from a collector over the
 * Ansatte, Settings and Timeliste tables. Both methods look in the cache first and query only on a
 * miss.
 */
using System.Collections.Generic;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class AnsatteRepository : BaseRepositoryAsync<Ansatte>, IAnsatteRepository
    {
        private static readonly ICache _cache = new ConcurrentMemoryCache();
        private static readonly MultipleTableChangeCollector _tableChangeCollector =
            new MultipleTableChangeCollector(new[] {nameof(Ansatte), nameof(Settings), nameof(Timeliste)});

        /// <summary>
        /// Only one employee is cached, under the key FindById. Asking for id 5 after id 3 misses,
        /// loads 5 and replaces the entry.
        /// </summary>
        public override Ansatte FindById(int id)
        {
            var entry = _cache.GetObject<Ansatte>(nameof(FindById), _tableChangeCollector.GetState());
            if (entry is null || entry.IdAns != id)
            {
                entry = base.FindById(id);
                _cache.SetObjectAsStrongReference(nameof(FindById), entry, _tableChangeCollector.GetState());
            }

            return entry;
        }

        public List<Ansatte> GetActiveEmployees()
        {
            var result = _cache.GetObject<List<Ansatte>>(nameof(GetActiveEmployees), _tableChangeCollector.GetState());

            if (result is null)
            {
                // Keeps employees whose IdAns appears in Timeliste or Settings, sorted by NAVN.
                result = GetRows<Ansatte>(@"SELECT * FROM Ansatte WHERE IdAns IN 
                    (SELECT DISTINCT IdAns FROM TIMELISTE UNION SELECT IdAns FROM SETTINGS) ORDER BY NAVN");
                _cache.SetObjectAsStrongReference(nameof(GetActiveEmployees), result, _tableChangeCollector.GetState());
            }

            return result;
        }
    }
}
