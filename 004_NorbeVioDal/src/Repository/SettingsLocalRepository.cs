/*
 * Caches the SettingsLocal row in a static memory cache tied to the SettingsLocal table's change
 * state, so a cache hit in FirstOrDefault skips the database.
 */
using System;
using System.Linq.Expressions;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SettingsLocalRepository : BaseRepositoryAsync<SettingsLocal>, ISettingsLocalRepository
    {
        private static ICache _cache = new ConcurrentMemoryCache();
        private static MultipleTableChangeCollector _tableChangeCollector = new MultipleTableChangeCollector(new[] { nameof(SettingsLocal) });

        public override SettingsLocal FirstOrDefault(Expression<Func<SettingsLocal, bool>> predicate)
        {
            // The key is the fixed name "FirstOrDefault", so one entry serves every predicate.
            var settingsLocal = _cache.GetObject<SettingsLocal>(nameof(FirstOrDefault), _tableChangeCollector.GetState());

            // A null result looks the same as a miss, so a query that finds nothing runs again on
            // each call.
            if (settingsLocal == null)
            {
                settingsLocal = base.FirstOrDefault(predicate);
                _cache.SetObjectAsStrongReference(nameof(FirstOrDefault), settingsLocal, _tableChangeCollector.GetState());
            }

            return settingsLocal;
        }
    }
}
