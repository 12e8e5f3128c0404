/*
 * Forwards both contract queries unchanged to the manager reached through _lazy.Value, which the
 * base class provides from the factory passed to the constructor.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class ContractManagerWrapper :
        ContainerObjectWrapper<IContractManager>, IContractManager
    {
        public IEnumerable<ContractModel> GetContractsForEquipment(int equipmentId)
        {
            return _lazy.Value.GetContractsForEquipment(equipmentId);
        }
        public ContractModel GetContract(int contractId)
        {
            return _lazy.Value.GetContract(contractId);
        }

        public ContractManagerWrapper(Func<IContractManager> factory) : base(factory)
        {
        }
    }
}
