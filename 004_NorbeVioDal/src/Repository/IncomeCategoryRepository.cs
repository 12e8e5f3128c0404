/*
 * Serves IncomeCategory rows only through the generic base repository, with nothing added here.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class IncomeCategoryRepository : BaseRepositoryAsync<IncomeCategory>, IIncomeCategoryRepository
    {
    }
}
