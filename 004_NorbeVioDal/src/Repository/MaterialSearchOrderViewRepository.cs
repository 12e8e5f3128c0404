/*
 * Gives VMaterialSearchOrder rows the base repository's async operations and declares nothing
 * beyond the interface it implements.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Dal.Repository;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Repository
{
    public class MaterialSearchOrderViewRepository : BaseRepositoryAsync<VMaterialSearchOrder>, IMaterialSearchOrderViewRepository
    {
    }
}
