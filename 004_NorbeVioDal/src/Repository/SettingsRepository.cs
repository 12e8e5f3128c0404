/*
 * Serves the Settings row from a static memory cache tied to the Settings table's change state. It
 * can also set the quick-list changed flag.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SettingsRepository : BaseRepositoryAsync<Settings>, ISettingsRepository
    {
        private static ICache _cache = new ConcurrentMemoryCache();
        private static MultipleTableChangeCollector _tableChangeCollector = new MultipleTableChangeCollector(new[] { nameof(Settings) });

        public override Settings FirstOrDefault(Expression<Func<Settings, bool>> predicate)
        {
            // One entry under the fixed key "FirstOrDefault" serves every predicate, and a null
            // result is queried again each time.
            var settings = _cache.GetObject<Settings>(nameof(FirstOrDefault), _tableChangeCollector.GetState());

            if (settings == null)
            {
                settings = base.FirstOrDefault(predicate);
                _cache.SetObjectAsStrongReference(nameof(FirstOrDefault), settings, _tableChangeCollector.GetState());
            }

            return settings;
        }

        public void SetQuicklistChangedFlag()
        {
            // There is no WHERE clause, so every Settings row gets QuicklistChanged = 1.
            Execute($"UPDATE {nameof(Settings)} SET {nameof(Settings.QuicklistChanged)} = 1");
        }
    }
}
