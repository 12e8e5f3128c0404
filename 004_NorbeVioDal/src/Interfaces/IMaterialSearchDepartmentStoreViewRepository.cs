/*
 * Read contract for VMaterialSearchDepartmentStore rows with a Supplier list. It has the same
 * shape as the own-store view contract.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IMaterialSearchDepartmentStoreViewRepository : IBaseRepository<VMaterialSearchDepartmentStore>
    {
        IEnumerable<Supplier> GetSuppliers();
    }
}
