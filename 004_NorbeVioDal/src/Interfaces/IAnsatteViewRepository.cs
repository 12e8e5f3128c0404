/*
 * Read contract for VAnsatte with the sync base members and a list of officials in charge.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IAnsatteViewRepository : IBaseRepository<VAnsatte>
    {
        List<VAnsatte> GetOfficialInCharges();
    }
}
