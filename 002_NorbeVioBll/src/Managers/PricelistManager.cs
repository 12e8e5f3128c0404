/*
 * Wraps the price-list repository with two operations: an awaited delete of all price lists and a
 * synchronous count taken straight from the repository.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    public class PricelistManager : IPricelistManager
    {
        private readonly IPrislisteRepository _prislisteRepository;

        public PricelistManager(IPrislisteRepository prislisteRepository)
        {
            _prislisteRepository = prislisteRepository;
        }

        public async Task DeleteAllPricelist()
        {
            await _prislisteRepository.DeleteAll();
        }

        public int GetPricelistCount()
        {
            return _prislisteRepository.Count();
        }
    }
}
