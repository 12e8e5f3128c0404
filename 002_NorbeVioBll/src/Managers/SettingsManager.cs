/*
 * Reads and updates the single-record settings tables through their repositories. Each getter
 * returns the repository's FirstOrDefault result, and the machine owner and price visibility are
 * derived from the main Settings record.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    internal class SettingsManager : ISettingsManager
    {
        private readonly ISettingsRepository _settingsRepo;
        private readonly ISettingsLocalRepository _settingsLocalRepo;
        private readonly IEmployeeManager _employeeManager;
        private readonly IStockSettingsRepository _stockSettingsRepo;
        
        public SettingsManager(ISettingsRepository settingsRepo, ISettingsLocalRepository settingsLocalRepo, IEmployeeManager employeeManager, IStockSettingsRepository stockSettingsRepo)
        {
            _settingsRepo = settingsRepo;
            _settingsLocalRepo = settingsLocalRepo;
            _employeeManager = employeeManager;
            _stockSettingsRepo = stockSettingsRepo;
        }

        public Dal.Models.Settings GetSettings() => _settingsRepo.FirstOrDefault();

        public Dal.Models.SettingsLocal GetSettingsLocal() => _settingsLocalRepo.FirstOrDefault();

        public Dal.Models.StockSettings GetStockSettings() => _stockSettingsRepo.FirstOrDefault();

        public Employee GetMachineOwner()
        {
            // The IdAns value from the main settings is used as the employee id. The record is
            // returned exactly as the employee manager gives it.
            var machineOwnerId = GetSettings().IdAns;

            var machineOwner = _employeeManager.GetEmployeeById(machineOwnerId);
            return machineOwner;
        }

        public bool IsCustomerPriceVisible()
        {
            // Prices are visible when SkjulPriser is false, or when it is true but the AvtalPris
            // flag is set; for example, SkjulPriser true with AvtalPris false gives false. The
            // second GetSettings call only runs when the first operand is false, and it is another
            // repository read.
            return !GetSettings().SkjulPriser || GetSettings().RettigheterFlags.AvtalPris;
        }

        public void UpdateSettingsLocal(Dal.Models.SettingsLocal settings) => _settingsLocalRepo.Update(settings);
        
        public void UpdateSettings(Dal.Models.Settings settings) => _settingsRepo.Update(settings);
        
        public void SetQuicklistChangedFlag() => _settingsRepo.SetQuicklistChangedFlag();

    }
}
