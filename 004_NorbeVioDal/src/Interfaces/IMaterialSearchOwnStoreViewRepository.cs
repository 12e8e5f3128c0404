/*
 * Own-store counterpart, returning VMaterialSearchOwnStore rows and a GetSuppliers list.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IMaterialSearchOwnStoreViewRepository : IBaseRepository<VMaterialSearchOwnStore>
    {
        IEnumerable<Supplier> GetSuppliers();
    }
}
