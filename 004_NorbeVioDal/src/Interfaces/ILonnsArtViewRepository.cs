/*
 * Repository contract for VLonnsArt, joining the sync and async base interfaces, nothing more.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ILonnsArtViewRepository : IBaseRepository<VLonnsArt>, IBaseRepositoryAsync<VLonnsArt>
    {
    }
}
