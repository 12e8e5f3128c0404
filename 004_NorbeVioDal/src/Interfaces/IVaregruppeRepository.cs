/*
 * Adds to the Varegruppe repository a query that returns a sequence of VaregruppeType values.
 */
using NorbeVio.Dal.Interfaces.Base;
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IVaregruppeRepository : IBaseRepository<Varegruppe>
    {
        IEnumerable<VaregruppeType> GetItemGruppeTypes();
    }
}
