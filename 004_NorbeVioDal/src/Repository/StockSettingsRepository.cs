using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    /// <summary>
    /// Exposes the base async repository for StockSettings and adds no members.
    /// </summary>
    public class StockSettingsRepository : BaseRepositoryAsync<StockSettings>, IStockSettingsRepository
    {
    }
}
