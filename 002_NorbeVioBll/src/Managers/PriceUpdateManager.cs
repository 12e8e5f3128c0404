/*
 * Clears every stored price update by awaiting the repository's DeleteAll, adding no filtering or
 * checks of its own.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    public class PriceUpdateManager : IPriceUpdateManager
    {
        private readonly IPrisOppdRepository _prisOppdRepository;

        public PriceUpdateManager(IPrisOppdRepository prisOppdRepository)
        {
            _prisOppdRepository = prisOppdRepository;
        }

        public async Task DeleteAllPriceUpdates()
        {
            await _prisOppdRepository.DeleteAll();
        }
    }
}
