using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    public interface ISettingsRepository : IBaseRepositoryAsync<Settings>, IBaseRepository<Settings>
    {
        /// <summary>
        /// When quicklists are changed
        /// we have to repeat process of quicklists import
        /// This method sets flag that this events occured
        /// 
        /// Also quicklists available flag is removed
        /// </summary>
        void SetQuicklistChangedFlag();
    }
}
