/*
 * Turns contract records from the repository into ContractModel objects, either all contracts of
 * one equipment or a single contract by id.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    public class ContractManager : IContractManager
    {
        private readonly IContractRepository _contractRepository;

        public ContractManager(IContractRepository contractRepository)
        {
            _contractRepository = contractRepository;
        }

        public IEnumerable<ContractModel> GetContractsForEquipment(int equipmentId)
        {
            // The repository is queried when this method runs, but Select is deferred, so the
            // models are built anew on each enumeration of the result.
            return _contractRepository.GetContractsForEquipment(equipmentId)
                .Select(x => new ContractModel(x));
        }

        public ContractModel GetContract(int contractId)
        {
            return new ContractModel(_contractRepository.FindById(contractId));
        }
    }
}
