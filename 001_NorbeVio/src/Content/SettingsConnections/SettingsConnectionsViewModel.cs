/*
 * Shows and edits the main and alternative sync server addresses and ports, which read and write
 * straight through to shared preferences, and can lock the screen behind a sync password. The
 * constructor tests the empty password; when that fails, a lock button in the navigation bar opens
 * a password popup. The popup reports each entry through a stored callback, which records it,
 * rechecks it and, on a match, swaps in an open-lock button. OnInitializeAsync sets the
 * back-navigation flags and reads the device IP address, and going back returns an empty
 * ScreenResult.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.TravelLog.Credentials;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SettingsConnections
{
    public class SettingsConnectionsViewModel : NavigationContentViewModel<NullContext>
    {
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;
        /// <summary>
        /// Callback given to the password popup: it stores the entry, rechecks it and returns a
        /// completed Task&lt;bool&gt; holding false.
        /// </summary>
        [JsonIgnore]
        private readonly Func<string, Task> _passwordEntered;

        private string _ipAddress;
        private bool _unlockedScreen;
        private string _password;

        public SettingsConnectionsViewModel(MenuController menuController, ISharedPreferences sharedPreferences, ISettingsManager settingsManager , ITravelLogManager travelLogManager) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _travelLogManager = travelLogManager;

            AllowNullContext = true;
            NavigationBarVM.Title = LocalizedStrings.SharedStrings.Common_Connections;
            NavigationBarVM.BackCommand = new CustomCommand(async () => await BackCommandWithSyncStart());
            TravelLogCredentialsCommand = new CustomCommand(async () => await ExecuteTravelLogCredentialsCommand());

            // The empty string passes only when no settings exist or no sync password is set, so
            // in those cases no lock button is added.
            IsUnlocked = IsValidSyncPassword("");
            if (!IsUnlocked)
            {
                var unlockButton = new CustomButtonInfo(SettingsIcons.LockSmall, async() => await OpenPasswordDialog());
                NavigationBarVM.CustomButtons = new System.Collections.Generic.List<CustomButtonInfo> { unlockButton };
            }

            _passwordEntered = password =>
            {
                Password = password;

                // A wrong entry leaves IsUnlocked false and keeps the lock button, so the user can
                // try again.
                IsUnlocked = IsValidSyncPassword(password);
                if (IsUnlocked)
                {
                    // The open-lock button replaces the lock button, and its action does nothing,
                    // so this screen offers no way to lock again.
                    NavigationBarVM.CustomButtons = new System.Collections.Generic.List<CustomButtonInfo>()
                    {
                        new CustomButtonInfo(SettingsIcons.LockOpenSmall, () => { return Task.CompletedTask; })
                    };
                }
                return Task.FromResult(false);
            };
        }

        private async Task ExecuteTravelLogCredentialsCommand()
        {
            // No navigation data is passed to the credentials screen.
            await Navigation.NavigateToAsync<TravelLogCredentialsViewModel, TravelLogCredentialsViewModel.NavigationData>(null);
        }

        public System.Windows.Input.ICommand TravelLogCredentialsCommand { get; }

        /// <summary>
        /// Computed on every read and never cached, and no change notification is raised for it.
        /// </summary>
        public bool TravelLogCredentialsAreVisible { get { return _travelLogManager.LoginScreenRequired(); } }

        public bool IsUnlocked
        {
            get { return _unlockedScreen; }
            set { SetField(ref _unlockedScreen, value); }
        }

        public string MainServerAddress
        {
            get { return _sharedPreferences.SyncIpAddress1; }
            set { _sharedPreferences.SyncIpAddress1 = value; }
        }

        /// <summary>
        /// Ports are exposed as double and cast to int on write, which truncates, so 8080.9 is
        /// stored as 8080; these setters raise no change notification.
        /// </summary>
        public double MainServerPort
        {
            get { return _sharedPreferences.SyncPort1; }
            set { _sharedPreferences.SyncPort1 = (int)value; }
        }

        public string AlternativeServerAddress
        {
            get { return _sharedPreferences.SyncIpAddress2; }
            set { _sharedPreferences.SyncIpAddress2 = value; }
        }

        public double AlternativeServerPort
        {
            get { return _sharedPreferences.SyncPort2; }
            set { _sharedPreferences.SyncPort2 = (int)value; }
        }

        public string IpAddress
        {
            get { return _ipAddress; }
            set { SetField(ref _ipAddress, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetField(ref _password, value); }
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The hamburger is hidden whenever a back step is possible, so the bar shows one of
            // the two, not both.
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
            NavigationBarVM.ForceHideHamburger = NavigationBarVM.CanGoBack;

            MainServerAddress = _sharedPreferences.SyncIpAddress1;
            MainServerPort = _sharedPreferences.SyncPort1;
            AlternativeServerAddress = _sharedPreferences.SyncIpAddress2;
            AlternativeServerPort = _sharedPreferences.SyncPort2;

            // The device IP comes from the platform INetwork implementation resolved through
            // DependencyService.
            IpAddress = DependencyService.Get<INetwork>().GetIPAddress();
        }

        private async Task BackCommandWithSyncStart()
        {
            await Navigation.NavigateBackAsync(new ScreenResult());
        }

        private async Task OpenPasswordDialog()
        {
            // The popup is seeded with the last entered Password, so reopening it shows the
            // previous attempt.
            await Dialog.ShowPopupAsync<PasswordPopupViewModel, PasswordParameters>(new PasswordParameters(Password, LocalizedStrings.SharedStrings.Sync_Password, _passwordEntered), PopupStyles.AutoModal());
        }

        /// <summary>
        /// Checks run in order: missing settings unlock, then a null or empty SyncPassword unlocks,
        /// and otherwise the match is an ordinal, case-sensitive string comparison. For example, a
        /// stored "Abc" rejects "abc".
        /// </summary>
        private bool IsValidSyncPassword(string password)
        {
            if ( _settingsManager.GetSettings() == null )
            {
                return true;
            }

            if ( String.IsNullOrEmpty(_settingsManager.GetSettings().SyncPassword) )
            {
                return true;
            }

            return _settingsManager.GetSettings().SyncPassword.Equals(password);
        }

        /// <summary>
        /// Carries no data and is only the result object handed back by NavigateBackAsync.
        /// </summary>
        public class ScreenResult
        {
            public ScreenResult() { }
        }
    }
}
