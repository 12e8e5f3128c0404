/*
 * Implements ISettingsManager by forwarding each member, with arguments unchanged, to an instance
 * created by the supplied factory. Unlike the other wrappers, it holds its own
 * Lazy<ISettingsManager> instead of inheriting one.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Managers
{
    public class SettingsManagerWrapper : ISettingsManager
    {
        private readonly Lazy<ISettingsManager> _settingsManagerImplementation;

        public SettingsManagerWrapper(Func<ISettingsManager> factory)
        {
            // Lazy runs the factory on the first read of Value and reuses that instance
            // afterwards. With this constructor, concurrent first reads run the factory only once.
            // An exception thrown by the factory is cached and rethrown on later reads.
            _settingsManagerImplementation = new Lazy<ISettingsManager>(factory);
        }

        public Dal.Models.Settings GetSettings() => _settingsManagerImplementation.Value.GetSettings();

        public Dal.Models.SettingsLocal GetSettingsLocal() => _settingsManagerImplementation.Value.GetSettingsLocal();

        public Dal.Models.StockSettings GetStockSettings() => _settingsManagerImplementation.Value.GetStockSettings();

        public void UpdateSettingsLocal(Dal.Models.SettingsLocal settings) => _settingsManagerImplementation.Value.UpdateSettingsLocal(settings);
        
        public void UpdateSettings(Dal.Models.Settings settings) => _settingsManagerImplementation.Value.UpdateSettings(settings);

        public Employee GetMachineOwner() => _settingsManagerImplementation.Value.GetMachineOwner();
        
        public void SetQuicklistChangedFlag() => _settingsManagerImplementation.Value.SetQuicklistChangedFlag();
        public bool IsCustomerPriceVisible() => _settingsManagerImplementation.Value.IsCustomerPriceVisible();
    }
}
