/*
 * Exposes VDescriptionList rows through the inherited async base repository, with nothing added.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class DescriptionListViewRepository : BaseRepositoryAsync<VDescriptionList>, IDescriptionListViewRepository
    {
    }
}
