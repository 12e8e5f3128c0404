/*
 * A settings-page view model that keeps four on/off options and writes each change straight to
 * ISharedPreferences. Every property setter calls SetField and saves to preferences only when
 * SetField reports a real change, so assigning a value equal to the current one saves nothing. The
 * tablet-mode value is taken from LayoutSettings in the constructor. The other three are loaded
 * from preferences in OnInitializeAsync, which runs after the base initialization. Turning tablet
 * mode on or off also makes the navigation model re-check its portrait state.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Layout;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SettingsOptions
{
    public class SettingsOptionsViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// The constructor seeds this field from LayoutSettings. The other three fields start false
        /// until OnInitializeAsync loads them.
        /// </summary>
        private bool _isTabletModeEnabled;
        private bool _isSyncConfirmationNeeded;
        private bool _isLockedDocumentEditWarningDisabled;
        private bool _isAskBeforeDownloadDocumentEnabled;

        public bool IsTabletModeEnabled
        {
            get => _isTabletModeEnabled;
            set
            {
                if (SetField(ref _isTabletModeEnabled, value))
                {
                    // True maps to LayoutMode.TabletMode and false maps to LayoutMode.AndroidMode.
                    // The preference is saved before the portrait check below runs.
                    _sharedPreferences.LayoutMode = _isTabletModeEnabled ? LayoutMode.TabletMode : LayoutMode.AndroidMode;
                    Navigation.Model.EvaluateIsPortrait();
                }
            }
        }

        public bool IsSyncConfirmationNeeded
        {
            get => _isSyncConfirmationNeeded;
            set
            {
                if (SetField(ref _isSyncConfirmationNeeded, value))
                {
                    _sharedPreferences.SyncConfirmationNeeded = _isSyncConfirmationNeeded;
                }
            }
        }

        public bool IsLockedDocumentEditWarningDisabled
        {
            get => _isLockedDocumentEditWarningDisabled;
            set
            {
                if (SetField(ref _isLockedDocumentEditWarningDisabled, value))
                {
                    _sharedPreferences.IsLockedDocumentEditWarningDisabled = _isLockedDocumentEditWarningDisabled;
                }
            }
        }

        public bool IsAskBeforeDownloadDocumentEnabled
        {
            get => _isAskBeforeDownloadDocumentEnabled;
            set
            {
                if (SetField(ref _isAskBeforeDownloadDocumentEnabled, value))
                {
                    _sharedPreferences.AskBeforeDownloadDocument = _isAskBeforeDownloadDocumentEnabled;
                }
            }
        }

        public SettingsOptionsViewModel(MenuController menuController, ISharedPreferences sharedPreferences, LayoutSettings layoutSettings) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;

            NavigationBarVM.Title = SharedStrings.Settings_Options;

            // Writing the field directly skips the setter, so opening the page neither saves the
            // layout mode again nor calls EvaluateIsPortrait.
            _isTabletModeEnabled = layoutSettings.IsTabletModeEnabled;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // These go through the setters. A stored true differs from the field's initial false,
            // so SetField reports a change and the same value is written back to preferences. A
            // stored false changes nothing.
            IsSyncConfirmationNeeded = _sharedPreferences.SyncConfirmationNeeded;
            IsLockedDocumentEditWarningDisabled = _sharedPreferences.IsLockedDocumentEditWarningDisabled;
            IsAskBeforeDownloadDocumentEnabled = _sharedPreferences.AskBeforeDownloadDocument;
        }
    }
}
