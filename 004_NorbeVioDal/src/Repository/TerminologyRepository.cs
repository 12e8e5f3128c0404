/*
 * Serves the Terminologi row from a static memory cache tied to the Terminologi table's change
 * state, querying the base repository only on a miss.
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
    public class TerminologyRepository : BaseRepositoryAsync<Terminologi>, ITerminologyRepository
    {
        private static ICache _cache = new ConcurrentMemoryCache();
        private static MultipleTableChangeCollector _tableChangeCollector = new MultipleTableChangeCollector(new[] { nameof(Terminologi) });

        public override Terminologi FirstOrDefault(Expression<Func<Terminologi, bool>> predicate)
        {
            // The fixed key "FirstOrDefault" makes one entry serve every predicate. Because null
            // counts as a miss, an empty result is queried again on every call.
            var terminologi = _cache.GetObject<Terminologi>(nameof(FirstOrDefault), _tableChangeCollector.GetState());

            if (terminologi == null)
            {
                terminologi = base.FirstOrDefault(predicate);
                _cache.SetObjectAsStrongReference(nameof(FirstOrDefault), terminologi, _tableChangeCollector.GetState());
            }

            return terminologi;
        }
    }
}
