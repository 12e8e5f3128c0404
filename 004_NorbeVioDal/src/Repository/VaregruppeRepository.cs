/*
 * Varegruppe repository that also returns every VareGruppeType row. That method is an explicit
 * interface implementation, so it is reachable only through an IVaregruppeRepository reference.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class VaregruppeRepository : BaseRepositoryAsync<Varegruppe>, IVaregruppeRepository
    {
        IEnumerable<VaregruppeType> IVaregruppeRepository.GetItemGruppeTypes()
        {
            var sql = "SELECT * FROM VareGruppeType";

            return GetRows<VaregruppeType>(sql);
        }
    }
}
