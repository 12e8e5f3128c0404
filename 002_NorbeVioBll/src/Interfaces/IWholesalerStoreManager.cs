/*
 * Lists stores for a wholesaler connection id and a given customer number.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IWholesalerStoreManager
    {
        IEnumerable<WholesalerStoreModel> GetWholesalerStores(int wholesalerConnectionId, string customerNumber);
    }
}
