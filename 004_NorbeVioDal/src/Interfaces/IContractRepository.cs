/*
 * Contract repository with one lookup of the contracts tied to an equipment id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IContractRepository : IBaseRepository<Contract>
    {
        IEnumerable<Contract> GetContractsForEquipment(int equipmentId);
    }
}
