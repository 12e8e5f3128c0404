/*
 * Exposes VGrossistWebServiceList rows through the inherited async base repository, with no
 * further members.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class GrossistWebServiceListViewRepository : BaseRepositoryAsync<VGrossistWebServiceList>, IGrossistWebServiceListViewRepository
    {
    }
}
