/*
 * Looks up contracts for one equipment item through the InstallationContract link table.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ContractRepository : BaseRepositoryAsync<Contract>, IContractRepository
    {
        public IEnumerable<Contract> GetContractsForEquipment(int equipmentId)
        {
            // Because the WHERE clause tests InstallationContract.FR_Installation, contracts with
            // no link row drop out despite the LEFT JOIN, leaving only those linked to
            // equipmentId.
            return GetRows<Contract>("SELECT Contract.* FROM Contract LEFT JOIN InstallationContract " +
                                     "ON InstallationContract.FR_Contract = Contract.ID_Contract WHERE InstallationContract.FR_Installation = " + equipmentId);
        }
    }
}
