/*
 * Adds a check on PakkseddelVare lines of a purchase order to the inherited operations.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class PakkseddelVareRepository : BaseRepositoryAsync<PakkseddelVare>, IPakkseddelVareRepository
    {
        /// <summary>
        /// True when any unreceived line has AntallBruk unequal to Antall minus RestAntall. For
        /// example, 10 - 4 = 6 against 5 counts.
        /// </summary>
        public bool IsPartialReceiption(int purchaseOrderId)
        {
            var count = ExecuteScalar<int>("SELECT COUNT(*) FROM PakkseddelVare WHERE IdBestilling = ? AND AntallBruk <> (Antall - RestAntall) AND Mottatt = 0", purchaseOrderId);
            return count > 0;
        }

    }
}
