/*
 * Looks up the stores of a wholesaler connection available to a customer and wraps each matching
 * repository row in a WholesalerStoreModel. Rows with an empty customer number are shared by every
 * customer of that connection; other rows must match the given number ignoring case.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class WholesalerStoreManager : IWholesalerStoreManager
    {
        private readonly IGrossistLagerRepository _wholesalerStoreRepository;

        public WholesalerStoreManager(IGrossistLagerRepository wholesalerStoreRepository)
        {
            _wholesalerStoreRepository = wholesalerStoreRepository;
        }

        public IEnumerable<WholesalerStoreModel> GetWholesalerStores(int wholesalerConnectionId, string customerNumber)
        {
            IEnumerable<WholesalerStoreModel> wholesalererStores = new List<WholesalerStoreModel>();
            
            // A null customer number returns an empty list without querying the repository.
            if (customerNumber == null)
            {
                return wholesalererStores;
            }

            // Matches the same wholesaler id with an empty KundeNr or one equal after lowercasing,
            // so "ab12" matches "AB12". Select is deferred, so models are built when the caller
            // enumerates.
            wholesalererStores = _wholesalerStoreRepository
                .Get(x => x.FR_Grossist == wholesalerConnectionId &&
                          (x.KundeNr == string.Empty || x.KundeNr.ToLower() == customerNumber.ToLower()))
                          .Select(x => new WholesalerStoreModel(x));

            return wholesalererStores;
        }
    }
}
