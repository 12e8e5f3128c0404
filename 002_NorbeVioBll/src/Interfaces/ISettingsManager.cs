/*
 * Declares access to shared, local and stock settings, to the machine owner employee, to a
 * quicklist-changed flag, and to whether customer prices are visible.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISettingsManager
    {
        Settings GetSettings();
        SettingsLocal GetSettingsLocal();
        StockSettings GetStockSettings();
        void UpdateSettingsLocal(SettingsLocal settings);
        void UpdateSettings(Settings settings);
        Employee GetMachineOwner();
        void SetQuicklistChangedFlag();

        bool IsCustomerPriceVisible();
    }
}
