/*
 * Shows nine yes/no settings for an installation list and keeps them per parent screen. When the
 * popup starts, each checkbox property is loaded from shared preferences. The lookup uses a model
 * keyed by Context.ParentScreenId plus a fixed field id string. Save writes every checkbox back
 * under the same keys, invokes the optional save callback and then closes the popup. Cancel only
 * closes the popup, so checkbox changes made since loading are dropped. The field id strings must
 * stay identical between OnInitializeAsync and Save, or a value would be written under one key and
 * read from another.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.InstallationList.ListOptions
{
    /// <summary>
    /// Receives InstallationListOptionsParameters as Context, which supplies ParentScreenId and the
    /// optional OnSaveAction used below.
    /// </summary>
    internal class InstallationListOptionsViewModel : ContentViewModel<InstallationListOptionsParameters>
    {
        /// <summary>
        /// Every read and write of the nine settings goes through this store; nothing is cached
        /// elsewhere besides the backing fields.
        /// </summary>
        private readonly ISharedPreferences _sharedPreferences;

        private bool _isPlacedChecked;
        /// <summary>
        /// All nine checkbox properties share this shape: a private backing field assigned through
        /// the base class SetField.
        /// </summary>
        public bool IsPlacedChecked
        {
            get { return _isPlacedChecked; }
            set { SetField(ref _isPlacedChecked, value); }
        }

        private bool _isServesChecked;
        public bool IsServesChecked
        {
            get { return _isServesChecked; }
            set { SetField(ref _isServesChecked, value); }
        }

        private bool _isModelChecked;
        public bool IsModelChecked
        {
            get { return _isModelChecked; }
            set { SetField(ref _isModelChecked, value); }
        }

        private bool _isSerialNoChecked;
        public bool IsSerialNoChecked
        {
            get { return _isSerialNoChecked; }
            set { SetField(ref _isSerialNoChecked, value); }
        }

        private bool _isScanningValueChecked;
        public bool IsScanningValueChecked
        {
            get { return _isScanningValueChecked; }
            set { SetField(ref _isScanningValueChecked, value); }
        }

        private bool _isCustomerAndAddressChecked;
        public bool IsCustomerAndAddressChecked
        {
            get { return _isCustomerAndAddressChecked; }
            set { SetField(ref _isCustomerAndAddressChecked, value); }
        }

        private bool _isWarrantyExpiresChecked;
        public bool IsWarrantyExpiresChecked
        {
            get { return _isWarrantyExpiresChecked; }
            set { SetField(ref _isWarrantyExpiresChecked, value); }
        }

        private bool _isLastServiceDateChecked;
        public bool IsLastServiceDateChecked
        {
            get { return _isLastServiceDateChecked; }
            set { SetField(ref _isLastServiceDateChecked, value); }
        }

        private bool _isLastRepairDateChecked;
        public bool IsLastRepairDateChecked
        {
            get { return _isLastRepairDateChecked; }
            set { SetField(ref _isLastRepairDateChecked, value); }
        }

        /// <summary>
        /// Both commands are built once in the constructor and never replaced.
        /// </summary>
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }

        public InstallationListOptionsViewModel(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;
            // The lambda awaits Save, so the popup closes only after every setting has been
            // written and the callback has run.
            SaveCommand = new CustomCommand(async () => { await Save(); });
            // Closing here skips every SetInstallationListOption call, so the stored preferences
            // stay as they were loaded.
            CancelCommand = new CustomCommand(async () => { await Dialog.ClosePopupAsync(); });
        }

        /// <summary>
        /// Fills each checkbox from the stored preference for this screen, one
        /// GetInstallationListOption call per field.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            Title = SharedStrings.Common_ListOptions;
            // The lookup model carries only ScreenId and FieldId; Value is left unset because it
            // is only filled when saving. For example, with ParentScreenId set to some screen S,
            // this line reads the pair (S, "InstallationList_Placed"), and another screen's Placed
            // setting does not affect it.
            IsPlacedChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Placed"
            });
            IsServesChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Serves"
            });
            IsModelChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Model"
            });
            IsSerialNoChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_SerialNo"
            });
            IsScanningValueChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_ScanningValue"
            });
            IsCustomerAndAddressChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_CustomerAndAddress"
            });
            IsWarrantyExpiresChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_WarrantyExpires"
            });
            IsLastServiceDateChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_LastServiceDate"
            });
            IsLastRepairDateChecked = _sharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_LastRepairDate"
            });
            // Nothing here is awaited, so an already completed task is returned; its bool result
            // carries no meaning for the caller.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Persists all nine checkbox states under the current parent screen, then notifies the
        /// opener and closes the popup.
        /// </summary>
        private async Task Save()
        {
            // Each model repeats the ScreenId and FieldId used when loading and adds Value, the
            // checkbox state at the moment Save runs.
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Placed",
                Value = IsPlacedChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Serves",
                Value = IsServesChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_Model",
                Value = IsModelChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_SerialNo",
                Value = IsSerialNoChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_ScanningValue",
                Value = IsScanningValueChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_CustomerAndAddress",
                Value = IsCustomerAndAddressChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_WarrantyExpires",
                Value = IsWarrantyExpiresChecked
            });
            // The order of these writes does not matter because each one targets a distinct field
            // id. Here LastRepairDate is written before LastServiceDate, the reverse of the
            // loading order.
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_LastRepairDate",
                Value = IsLastRepairDateChecked
            });
            _sharedPreferences.SetInstallationListOption(new InstallationListOptionsSavingModel()
            {
                ScreenId = Context.ParentScreenId,
                FieldId = "InstallationList_LastServiceDate",
                Value = IsLastServiceDateChecked
            });

            // OnSaveAction is optional, so the null check lets a caller open this popup without
            // supplying one.
            if (Context.OnSaveAction != null)
            {
                // Runs only after all nine Set calls have returned, so code in the callback that
                // reads these preferences sees the newly saved values.
                Context.OnSaveAction();
            }
            // Closing comes last; an exception thrown by a Set call or the callback would leave
            // the popup open.
            await Dialog.ClosePopupAsync();
        }
    }
}
