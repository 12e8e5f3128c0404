/*
 * Backs the basic-data settings page. On initialization it shows how many customers and price-list
 * articles are stored. Its two commands ask the user for confirmation and then delete locally
 * stored price lists with their price updates, or all customers. After a delete, the page records
 * in the stored settings that prices or customers must be replaced. A toggle writes the
 * replace-all-basic-data request into the same settings. All settings writes go through
 * UpdateSettings, which reads the stored settings, changes them and saves them back.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Dal.Enums;


namespace NorbeVio.Content.SettingsBasicData
{
    public class SettingsBasicDataViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly IDialogService _dialogService;
        private readonly ICustomerManager _customerManager;
        private readonly IPricelistManager _pricelistManager;
        private readonly IPriceUpdateManager _priceUpdateManager;
        private readonly ISettingsManager _settingsManager;

        private int _ArticleCount;
        public int ArticleCount
        {
            get { return _ArticleCount; }
            set { SetField(ref _ArticleCount, value); }
        }

        private int _CustomerCount;
        public int CustomerCount
        {
            get { return _CustomerCount; }
            set { SetField(ref _CustomerCount, value); }
        }

        private bool _IsReplaceAllBasicDataNextSync;
        public bool IsReplaceAllBasicDataNextSync
        {
            get => _IsReplaceAllBasicDataNextSync;
            set
            {
                // SetField returns true only when the value actually changes, so setting the same
                // value again does not rewrite settings.
                if (SetField(ref _IsReplaceAllBasicDataNextSync, value))
                {
                    ReplaceAllBasicDataNextSync(_IsReplaceAllBasicDataNextSync);
                }
            }
        }

        private ICommand _DeleteSuppliersCatalogueCommand;
        public ICommand DeleteSuppliersCatalogueCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always receive
                // the same instance.
                return _DeleteSuppliersCatalogueCommand ?? (_DeleteSuppliersCatalogueCommand = new CustomCommand(async () =>
                {
                    await DeleteSuppliers();
                }));
            }
        }

        private ICommand _DeleteCustomerListCommand;
        public ICommand DeleteCustomerListCommand
        {
            get
            {
                return _DeleteCustomerListCommand ?? (_DeleteCustomerListCommand = new CustomCommand(async () =>
                {
                    await DeleteCustomerList();
                }));
            }
        }

        public SettingsBasicDataViewModel(
            MenuController menuController,
            IDialogService dialogService,
            ICustomerManager customerManager,
            IPricelistManager pricelistManager,
            IPriceUpdateManager priceUpdateManager,
            ISettingsManager settingsManager) : base(menuController)
        {
            NavigationBarVM.Title = SharedStrings.Settings_BasicData_Title;
            _dialogService = dialogService;
            _customerManager = customerManager;
            _pricelistManager = pricelistManager;
            _priceUpdateManager = priceUpdateManager;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Both counts are read after the base initialization and are not refreshed again until a
        /// delete runs.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            CustomerCount = _customerManager.GetCustomerCount();
            ArticleCount = _pricelistManager.GetPricelistCount();
        }

        private async Task DeleteSuppliers()
        {
            var result = await _dialogService.ShowMessage(SharedStrings.BasicData_DeleteSuppliersCatalogueQuestion_Label, SharedStrings.BasicData_DeleteSuppliersCatalogueQuestion_Title, SharedStrings.Yes, SharedStrings.Common_Cancel);
            if (result)
            {
                // IsBusy is set only after the user confirms, so cancelling leaves the page idle.
                IsBusy = true;
                await _pricelistManager.DeleteAllPricelist();
                // Price updates are deleted together with the price lists, and ArticleCount is
                // then read back from the manager instead of being set to zero.
                await _priceUpdateManager.DeleteAllPriceUpdates();
                ArticleCount = _pricelistManager.GetPricelistCount();

                UpdateSettings(settings =>
                {
                    // The bitwise OR adds ReplacePrices and keeps any flag already set. For
                    // example, if ReplaceCustomers is already set, ErstattPris ends up holding
                    // both flags.
                    settings.ErstattPris |= ReplacePricesOrCustomersFlag.ReplacePrices;
                });
                IsBusy = false;
            }
        }

        private async Task DeleteCustomerList()
        {
            var result = await _dialogService.ShowMessage(SharedStrings.BasicData_DeleteCustomerListQuestion_Label, SharedStrings.BasicData_DeleteCustomerListQuestion_Title, SharedStrings.Yes, SharedStrings.Common_Cancel);
            if (result)
            {
                IsBusy = true;
                await _customerManager.DeleteAllCustomer();
                CustomerCount = _customerManager.GetCustomerCount();

                UpdateSettings(settings =>
                {
                    // ReplaceCustomers is OR-ed into the same ErstattPris field, so it can sit
                    // alongside a ReplacePrices flag set by DeleteSuppliers.
                    settings.ErstattPris |= ReplacePricesOrCustomersFlag.ReplaceCustomers;
                });
                IsBusy = false;
            }
        }

        /// <summary>
        /// TabellerRAS is assigned rather than OR-ed. Turning the toggle on sets it to exactly
        /// ReplaceAllBasicData, and turning it off clears the whole field to 0.
        /// </summary>
        private void ReplaceAllBasicDataNextSync(bool isReplaceAllBasicDataNextSync)
        {
            UpdateSettings(settings =>
            {
                if (isReplaceAllBasicDataNextSync)
                {
                    settings.TabellerRAS = ReplaceBasicDataFlag.ReplaceAllBasicData;
                }
                else
                {
                    settings.TabellerRAS = 0;
                }
            });
        }

        /// <summary>
        /// The order is get, mutate, save. The change is persisted only because the same settings
        /// object is passed back to UpdateSettings.
        /// </summary>
        private void UpdateSettings(Action<Settings> action)
        {
            var settings = _settingsManager.GetSettings();

            // With a null action, the settings are still saved back unchanged.
            action?.Invoke(settings);

            _settingsManager.UpdateSettings(settings);
        }
    }
}
