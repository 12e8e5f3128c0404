/*
 * Reads contracts, either all of them for one equipment id or a single one by contract id.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IContractManager
    {
        IEnumerable<ContractModel> GetContractsForEquipment(int equipmentId);

        ContractModel GetContract(int contractId);
    }
}
