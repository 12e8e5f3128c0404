/*
 * Exposes VMaterialList rows through the inherited base repository only, within this assembly.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    internal class MaterialListViewRepository : BaseRepositoryAsync<VMaterialList>, IMaterialListViewRepository
    {
    }
}
