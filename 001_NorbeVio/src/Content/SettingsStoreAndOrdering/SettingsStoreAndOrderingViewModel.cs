/*
 * Backs a settings screen for store and ordering options. Its bound properties keep no fields of
 * their own and read from and write straight to the settings manager. Picker properties translate
 * between a stored integer id and the matching item in lists built in OnInitializeAsync, which
 * then raises change notifications so bindings read both lists and selections again. The
 * replace-all command asks for confirmation, sets an update flag in the main settings and
 * navigates to the root sync screen to fetch the work configuration. OnSynchronizationFinished
 * clears that flag again when it is told the run was cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Content.SettingsStoreAndOrdering
{
    public class SettingsStoreAndOrderingViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// Ids 0 and 1 serve both picker lists: last used or work location for addresses, and
        /// minimum or maximum for analysis rules.
        /// </summary>
        public static readonly int IdLastUsed = 0;
        public static readonly int IdWorkLocation = 1;
        private static readonly int IdMinimum = 0;
        private static readonly int IdMaximum = 1;

        private ISettingsManager _settingsManager;
        private readonly IDialogService _dialogService;
        public bool IsOwnStoreExists { get; set; }
        public IList<ListItemPickerViewModelBase> DeliveryAddresses { get; set; }

        /// <summary>
        /// Returns null before initialization or when the stored id matches no item; for example, a
        /// stored 1 yields the work location item.
        /// </summary>
        public ListItemPickerViewModelBase DeliveryAddress
        {
            get
            {
                var defaultAddress = _settingsManager.GetSettingsLocal().PurchaseOrderDefaultAddress;
                return DeliveryAddresses?.FirstOrDefault(address => address.Id == defaultAddress);
            }
            // Expects a non-null item; it fetches the local settings, changes only this id and
            // saves the whole object back.
            set
            {
                var settingsLocal = _settingsManager.GetSettingsLocal();
                settingsLocal.PurchaseOrderDefaultAddress = value.Id;
                _settingsManager.UpdateSettingsLocal(settingsLocal);
            }
        }

        public IList<ListItemPickerViewModelBase> StoreAnalysisRules { get; set; }

        public ListItemPickerViewModelBase StoreAnalysisRule
        {
            get
            {
                var defaultRule = _settingsManager.GetSettingsLocal().PurchaseOrderGenerateTestType;
                return StoreAnalysisRules?.FirstOrDefault(rule => rule.Id == defaultRule);
            }
            set
            {
                var settingsLocal = _settingsManager.GetSettingsLocal();
                settingsLocal.PurchaseOrderGenerateTestType = value.Id;
                _settingsManager.UpdateSettingsLocal(settingsLocal);
            }
        }

        /// <summary>
        /// Both booleans map straight to local settings, and every read or write fetches those
        /// settings afresh.
        /// </summary>
        public bool OnlyStockControlled
        {
            get => _settingsManager.GetSettingsLocal().StoreAutomaticStockLevelUpdate;
            set
            {
                var settingsLocal = _settingsManager.GetSettingsLocal();
                settingsLocal.StoreAutomaticStockLevelUpdate = value;
                _settingsManager.UpdateSettingsLocal(settingsLocal);
            }
        }

        public bool AutomaticallyAddToPurchaseOrder
        {
            get => _settingsManager.GetSettingsLocal().StoreAutomaticPurchaseOrder;
            set
            {
                var settingsLocal = _settingsManager.GetSettingsLocal();
                settingsLocal.StoreAutomaticPurchaseOrder = value;
                _settingsManager.UpdateSettingsLocal(settingsLocal);
            }
        }

        /// <summary>
        /// A new command instance is built each time this property is read.
        /// </summary>
        public ICommand ReplaceAllStoreContentCommand => new CustomCommand(async () =>
        {
            var agree = await _dialogService.ShowMessage(SharedStrings.Settings_ReplaceAllStoreContentWarning, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
            if (agree)
            {
                // The flag goes into the main settings, not the local ones; if the dialog is
                // declined, the flag is left untouched.
                SetUpdateStoreFlag(true);

                // Navigates to the root with a work configuration sync and an empty string as the
                // second parameter.
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
                    new SyncViewModel.SyncParameters(SyncType.GetWorkConfiguration, ""));
            }
        });

        public SettingsStoreAndOrderingViewModel(MenuController menuController,
            ISettingsManager settingsManager,
            IDialogService dialogService)
            : base(menuController)
        {
            _settingsManager = settingsManager;
            _dialogService = dialogService;
            NavigationBarVM.Title = SharedStrings.LAS208_IDS_TITTEL;
            // A store number above zero counts as an existing own store; this is computed once at
            // construction.
            IsOwnStoreExists = _settingsManager.GetSettings().LagerNr > 0;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            DeliveryAddresses = new List<ListItemPickerViewModelBase>()
            {
                new ListItemPickerViewModelBase(IdLastUsed, string.Empty, SharedStrings.Settings_LastUsed),
                new ListItemPickerViewModelBase(IdWorkLocation, string.Empty, SharedStrings.Work_Location)
            };

            StoreAnalysisRules = new List<ListItemPickerViewModelBase>()
            {
                new ListItemPickerViewModelBase(IdMinimum, string.Empty, SharedStrings.Settings_BelowSetMinimum),
                new ListItemPickerViewModelBase(IdMaximum, string.Empty, SharedStrings.Settings_BelowSetMaximum)
            };

            // The list properties raise no notification of their own, so these calls make bindings
            // read the new lists and then the selections, which are looked up in those lists.
            OnPropertyChanged(nameof(DeliveryAddresses));
            OnPropertyChanged(nameof(DeliveryAddress));
            OnPropertyChanged(nameof(StoreAnalysisRules));
            OnPropertyChanged(nameof(StoreAnalysisRule));
        }

        /// <summary>
        /// Uses GetSettings and UpdateSettings, the main settings, unlike the local settings behind
        /// the bound properties.
        /// </summary>
        private void SetUpdateStoreFlag(bool update)
        {
            var settings = _settingsManager.GetSettings();
            settings.OppdatEgetLager = update;
            _settingsManager.UpdateSettings(settings);
        }

        /// <summary>
        /// Only a cancelled run resets the flag to false; any other result leaves it as set.
        /// </summary>
        private void OnSynchronizationFinished(bool canceled)
        {
            if (canceled)
                SetUpdateStoreFlag(false);
        }
    }
}
