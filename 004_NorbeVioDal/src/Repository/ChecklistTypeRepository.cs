/*
 * Provides SluttkontrollType rows to IChecklistTypeRepository through the inherited
 * BaseRepositoryAsync operations only.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ChecklistTypeRepository : BaseRepositoryAsync<SluttkontrollType>, IChecklistTypeRepository
    {

    }
}
