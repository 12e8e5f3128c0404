/*
 * Gives VInstalledMaterialList rows the base repository's operations, and stays internal to the
 * assembly.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    internal class MaterialInstalledListViewRepository : BaseRepositoryAsync<VInstalledMaterialList>, IMaterialInstalledListViewRepository
    {
    }
}
