/*
 * Exposes Hovedlager rows through the inherited async base repository and adds no members of its
 * own.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class HovedLagerRepository : BaseRepositoryAsync<Hovedlager>, IHovedLagerRepository
    {  
    }
}
