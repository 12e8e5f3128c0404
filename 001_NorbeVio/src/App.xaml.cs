/*
 * Application entry object that builds the dependency container, sets the UI culture, picks the
 * first page and runs the background timers that drive reminders and the check for being logged
 * out by another device. The constructor registers the container and language.
 * InitializeNavigation is called separately afterwards and either shows the database upgrade page,
 * which calls back into it, or starts services and goes through NavigateToFirstPage. Lifecycle
 * overrides keep IsAppInForeground current, and every recurring timer reads it before doing work.
 * OnNavigated, hooked only on the normal start path, shows sync and logout popups after each page
 * change, using an AutoResetEvent so that only one handler runs them at a time.
 */
using NorbeVio.Bll;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.About;
using NorbeVio.Content.MigrateFromOldClient;
using NorbeVio.Content.MultipleDevicesLoggedOut;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Sync;
using NorbeVio.Content.SyncPostpone;
using NorbeVio.Content.Timer;
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Content.TimeInputNotification.Daily;
using NorbeVio.Content.TimeInputNotification.Weekly;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository;
using NorbeVio.Layout;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Services.ExternalFileReceiver;
using NorbeVio.Services.Nfc;
using NorbeVio.Services.NotificationPresenterService;
using NorbeVio.Services.TimeInputNotification;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Shared;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using SkiaSharp;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application, IProcessDatabaseChanges
    {
        /// <summary>
        /// Delay in minutes for the one-shot logout check after launch or resume: 0.2 minutes is 12
        /// seconds. The timer callback compares against this value to decide not to repeat.
        /// </summary>
        private const double ForcefullyLoggedOutCheckIntervalStartApp = 0.2;
        /// <summary>
        /// Period in minutes of the repeating logout check. It is also the minimum gap enforced
        /// between two real checks, read from ForcefullyLoggedOutCheckLastSync.
        /// </summary>
        private const double ForcefullyLoggedOutCheckIntervalReccuring = 60;

        /// <summary>
        /// Set once by InitializeContainer in the constructor; every other member resolves its
        /// services from it, so nothing may use it before then.
        /// </summary>
        private IContainer _container;
        /// <summary>
        /// Callbacks run in order at the end of NavigateToFirstPage, after the first page is shown;
        /// null is treated as an empty list.
        /// </summary>
        private readonly Action[] _onStartActions;
        /// <summary>
        /// Assigned by InitializeServices, which on non-UWP platforms runs on a background thread
        /// alongside navigation.
        /// </summary>
        private ILocalNotificationManager _notificationManager;
        private IEventNotificationService _eventNotificationService;
        /// <summary>
        /// Assigned in InitializeServices. ShowTimeInputReminderNotification resolves it itself if
        /// it is still null at that point.
        /// </summary>
        private ISharedPreferences _sharedPreferences;
        private INotificationPresenterService _notificationPresenterService;

        /// <summary>
        /// When non-null, NavigateToFirstPage starts the migration flow instead of any other first
        /// page.
        /// </summary>
        private readonly MigrateFromOldClientModel _migrationData;

        /// <summary>
        /// Backing field filled lazily by DialogService below, or directly by the time input
        /// reminder popup callback.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Matched against settings, order, equipment and hours results in NavigateToFirstPage to
        /// pick the sync page or deep-link data for the order list.
        /// </summary>
        private UrlParseResult _startupUrlParseResult;
        private IDialogService DialogService
        {
            // Resolves on first use and reuses the instance afterwards, so the container must
            // already be built.
            get { return _dialogService ?? (_dialogService = _container.Resolve<IDialogService>()); }
        }

        /// <summary>
        /// Null when the running Application is not this type.
        /// </summary>
        public static App Current => Application.Current as App;

        /// <summary>
        /// Set in OnStart and OnResume and cleared in OnSleep. The notification and logout timers
        /// skip their work while it is false.
        /// </summary>
        public bool IsAppInForeground { get; set; }

        public App()
            : this(onStartActions: null, migrationData: null)
        {

        }

        /// <summary>
        /// Created signalled, so the first OnNavigated call passes WaitOne(0) at once. WaitOne then
        /// resets it until the handler's finally sets it again.
        /// </summary>
        AutoResetEvent _syncPostponeEvent = new AutoResetEvent(true);

        /// <summary>
        /// Only stores the start arguments and builds the container; the first page is chosen later
        /// by InitializeNavigation.
        /// </summary>
        public App(Action[] onStartActions, MigrateFromOldClientModel migrationData)
        {
            // The version and platform are read before anything else so the first log line
            // identifies the build.
            var version = DependencyService.Get<IVersionProvider>().Version;
            var platform = CrossDeviceInfo.Current.Platform.ToString();
            Logger.Info("App start ctor, version " + version + " " + platform);
            _onStartActions = onStartActions;
            _migrationData = migrationData;

            Task.Run(() =>
            {
                Logger.Debug("Initialize application");
            });

            // Registered before InitializeComponent so any Syncfusion controls created while the
            // XAML loads are licensed.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            InitializeComponent();
            // Hooked before the container exists so exceptions from tasks started during startup
            // are still logged.
            TaskScheduler.UnobservedTaskException += UnobservedTaskException;

            InitializeContainer();

            // On Android the NFC listener is resolved on a thread-pool thread; the instance is not
            // stored here.
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(() => _container.Resolve<INfcListenerService>());
            }
        }

        // This is a temporary solution to be able to start include external start url and settings before using initweb view model to init navigation
        public void InitializeNavigationWrapper()
        {
            Task task = InitializeNavigation();
            task.ConfigureAwait(false);
        }

        private void InitializeCrashReporting()
        {
            // The key string supplies one secret per platform to AppCenter together with the
            // Analytics and Crashes modules.
            AppCenter.Start("android={android-app-secret};uwp={uwp-app-secret};ios={ios-app-secret}", typeof(Analytics), typeof(Crashes));
            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;
            // Reads _sharedPreferences, so InitializeServices has to run first, as
            // SetAndInitServices does.
            AppCenter.SetUserId(_sharedPreferences.UniqueApplicationGUID);
        }

        private void UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Two inner-inner exception cases are dropped without logging: a missing LogEntry
            // table message and any exception whose source is AppCenter. Every other unobserved
            // exception goes to Logger.Error.
            if (e.Exception.InnerException?.InnerException?.Message == "no such table: LogEntry" || e.Exception.InnerException?.InnerException?.Source == "Microsoft.AppCenter")
            {
                return;
            }
            Logger.Error(e.Exception);

        }

        private void InitializeContainer()
        {
            // Registrations are handed to the wrapper together; the core and composition root ones
            // receive the container itself.
            var container = new UnityContainerWrapper();
            container.Initialize(new CoreRegistration(container), new DataAccessRegistration(), new BusinessLogicRegistration(), new SyncRegistration(), new CompositionRootRegistration(container));
            // Assigned before SetLanguage because that method resolves ISharedPreferences from
            // _container.
            _container = container;
            SetLanguage();
            ViewModelLocator.Initialize(container);
        }

        public void SetLanguage()
        {
            // Resolved directly rather than read from _sharedPreferences, which is still null
            // during construction.
            var sharedPreferences = _container.Resolve<ISharedPreferences>();
            var language = sharedPreferences.ApplicationLanguage;
            CultureInfo culture;

            // With no saved language, the system locale is used. The root parent name of that
            // locale is saved if supported, while the culture applied stays the full system
            // locale. An unsupported locale falls back to en-GB for both the saved value and the
            // culture.
            if (language == null)
            {
                culture = DependencyService.Get<ILocalize>().GetSystemLocale();
                var rootParentCultureName = LanguageUtility.GetRootParentCultureName(culture);
                if (LanguageUtility.IsSupported(rootParentCultureName))
                {
                    sharedPreferences.ApplicationLanguage = rootParentCultureName;
                }
                else
                {
                    sharedPreferences.ApplicationLanguage = "en-GB";
                    culture = new CultureInfo("en-GB");
                }
                var dateTimeFormat = culture.DateTimeFormat;
                culture.DateTimeFormat = dateTimeFormat;
            }
            else
            {
                culture = new CultureInfo(language);
                // The date format of the specific saved culture is kept before switching to the
                // root culture, so dates keep that culture's layout while other formatting follows
                // the root.
                var dateTimeFormat = culture.DateTimeFormat;
                // To avoid problems with currencies and stamping time formats, set culture to the root and not a sublanguage of another country.
                culture = new CultureInfo(LanguageUtility.GetRootParentCultureName(culture));
                culture.DateTimeFormat = dateTimeFormat;
            }
            // Applied to the platform first, then as the default for new threads and for the
            // localized string resources.
            DependencyService.Get<ILocalize>().SetLocale(culture);

            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            SharedStrings.Culture = culture;
        }

        private Task InitializeNavigation(bool startSynchronisation = false)
        {
            // One specific stored database version is rewritten to another before the upgrade
            // check, so DatabaseUpgradeRequired sees the rewritten value.
            if (DatabaseUpgradeRepository.GetDatabaseVersion() == 1000803)
            {
                DatabaseUpgradeRepository.SetDatabaseVersion(11401);
            }
            if (DatabaseUpgradeManager.DatabaseUpgradeRequired())
            {
                // The upgrade page replaces MainPage directly. Its view model calls back into
                // InitializeNavigation, passing whether sync should start, so navigation resumes
                // after the upgrade.
                var databaseUpgradePage = new DatabaseUpgradePage()
                {
                    BindingContext = new DatabaseUpgradeViewModel(
                        startSync =>
                        {
                            InitializeNavigation(startSync);
                            return Task.CompletedTask;

                        },
                        _container.Resolve<ISharedPreferences>(),
                        _container.Resolve<ISettingsManager>(),
                        _container.Resolve<IEmployeeManager>()
                        )
                };
                Current.MainPage = databaseUpgradePage;
                return Task.CompletedTask;
            }
            else
            {
                // UWP initialises services on the calling thread. Other platforms do it on the
                // thread pool, so navigation below can start before those services exist.
                if (Device.RuntimePlatform == Device.UWP)
                {
                    SetAndInitServices();
                }
                else
                {
                    Task.Run(() =>
                    {
                        SetAndInitServices();
                    });
                }

                var navigationService = _container.Resolve<INavigationService>();


                // A fatal error recorded earlier sends the app to the error report page first. Its
                // continuation goes to the normal first page with initialize false, so the root is
                // replaced rather than initialised again.
                var errorResult = UnhandledExceptionHandler.CheckFatalExceptions();
                if (!errorResult.Success)
                {
                    return navigationService.InitializeAsync<ErrorReportViewModel, ErrorReportViewModelContext>(
                        new ErrorReportViewModelContext(() => NavigateToFirstPage(initialize: false))
                        {
                            Message = ErrorMessageManager.GetErrorMessage(errorResult)
                        });
                }

                // Hooked only on the normal path, so the sync and logout popups in OnNavigated
                // never run on the error report path.
                navigationService.Navigated += OnNavigated;
                return NavigateToFirstPage(initialize: true, startSynchronisation: startSynchronisation);
            }
        }

        /// <summary>
        /// Order matters: InitializeServices fills the fields that crash reporting and event
        /// notifications read. Both logout checks are scheduled: a one-shot after 12 seconds and a
        /// recurring one every 60 minutes.
        /// </summary>
        private void SetAndInitServices()
        {
            InitializeServices();
            InitializeCrashReporting();
            InitializeEventNotifications();
            InitializeTimeInputNotifications();
            InitializeIsForcefullyLoggedOutCheck(ForcefullyLoggedOutCheckIntervalStartApp);
            InitializeIsForcefullyLoggedOutCheck(ForcefullyLoggedOutCheckIntervalReccuring);
        }

        private void InitializeServices()
        {
            _notificationManager = _container.Resolve<ILocalNotificationManager>();
            _eventNotificationService = _container.Resolve<IEventNotificationService>();
            _sharedPreferences = _container.Resolve<ISharedPreferences>();

            // The presenter is initialised here, but the instance is not stored;
            // ShowTimeInputReminderNotification resolves it again when needed.
            _container.Resolve<INotificationPresenterService>().Init();
        }

        private void InitializeIsForcefullyLoggedOutCheck(double interval)
        {
            // Records how far setup got, so an exception log shows whether resolving settings,
            // reading them or resolving the sync manager failed.
            int deeperStage = 0;
            try
            {
                var settingsManager = _container.Resolve<ISettingsManager>();
                deeperStage = 1;
                // When the CheckLogIn auto-sync flag is off, no timer is scheduled at all. The
                // flag is read only here, not on each tick.
                if (!settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.CheckLogIn))
                {
                    return;
                }
                deeperStage = 2;
                var syncManager = _container.Resolve<ISyncManager>();
                deeperStage = 3;
                // Device.StartTimer repeats while the callback returns true. Passing 0.2 makes
                // returnValue false, so that timer runs once. Passing 60 makes it true, so that
                // timer repeats every hour.
                Device.StartTimer(TimeSpan.FromMinutes(interval), () =>
                {
                    bool returnValue = (interval != ForcefullyLoggedOutCheckIntervalStartApp);
                    try
                    {
                        // A tick does nothing unless the app is in the foreground, no sync is
                        // running, the controller is running, the account is set to multiple
                        // devices and the device is not already marked as logged out.
                        if (!IsAppInForeground || SyncClient.IsSyncRunning || !Controller.IsRunning || settingsManager.GetSettings().Multidevice != MultideviceEnum.MultipleDevices || _sharedPreferences.IsForcefullyLoggedOut)
                        {
                            return returnValue;
                        }
                        var most = _sharedPreferences.ForcefullyLoggedOutCheckLastSync;
                        // Throttle shared by both timers. For example, if the last check was at
                        // 10:00, a tick at 10:45 gives 45 minutes, which is under 60, so it is
                        // skipped; a tick at 11:01 runs the check.
                        if (_sharedPreferences.ForcefullyLoggedOutCheckLastSync != DateTime.MinValue)
                        {
                            var dif = DateTime.Now.Subtract(_sharedPreferences.ForcefullyLoggedOutCheckLastSync);
                            if (dif.TotalMinutes < ForcefullyLoggedOutCheckIntervalReccuring)
                            {
                                return returnValue;
                            }
                        }
                        // The check runs without waiting for it, and the timestamp is written
                        // right after it starts, not after it finishes.
                        ThreadHelper.FireAndForget(() => syncManager.IsForcefullyLoggedOut());
                        _sharedPreferences.ForcefullyLoggedOutCheckLastSync = DateTime.Now;
                    }
                    catch (Exception e)
                    {
                        // Errors inside a tick are logged and returnValue is still returned, so
                        // the recurring timer keeps running.
                        Logger.Error("InitializeIsForcefullyLoggedOutCheck Timer", e);
                    }
                    return returnValue;
                });
            }
            catch (Exception e)
            {
                Logger.Error($"InitializeIsForcefullyLoggedOutCheck Stage = {deeperStage}", e);
            }
        }

        private void InitializeTimeInputNotifications()
        {
            var service = _container.Resolve<ITimeInputNotificationService>();

            // A one-shot timer, because the callback returns false. One minute after startup it
            // marks the service initialised and processes pending database changes once.
            Device.StartTimer(TimeSpan.FromMinutes(1), () =>
            {
                service.MarkAsInitialized();
                service.ProcessDatabaseChanges();

                return false;
            });
        }

        private void InitializeEventNotifications()
        {
            // Notifications marked as displaying from an earlier run are reset before polling
            // starts.
            _notificationManager.ResetDisplayingNotifications();

            var checkSpan = TimeSpan.FromSeconds(10);  // evenings when appointment should call remind in 5 minutes, 10 seconds should do the trick

            // Returns true on every tick, so polling continues for the life of the process. The
            // actual check runs off the timer thread and only while in the foreground, not syncing
            // and with the controller running.
            Device.StartTimer(checkSpan, () =>
            {
                if (IsAppInForeground && SyncClient.IsSyncRunning == false && Controller.IsRunning)
                {
                    Task.Run(() => _eventNotificationService.CheckNotificationsAsync(checkSpan));
                }

                return true;
            });
        }

        /// <summary>
        /// Always uses InitializeAsync, so the migration page becomes the new root regardless of
        /// how NavigateToFirstPage was called.
        /// </summary>
        public async Task Migrate(MigrateFromOldClientModel migrationData)
        {
            await _container.Resolve<INavigationService>().
                InitializeAsync<MigrateFromOldClientViewModel, MigrateFromOldClientViewModel.NavigationData>(
                    new MigrateFromOldClientViewModel.NavigationData(migrationData.filePathDatabase, migrationData.filePathSettings));

        }

        /// <summary>
        /// Becomes true only after the first page is shown and the start actions have run.
        /// </summary>
        public bool AppStarted { get; private set; } = false;

        /// <summary>
        /// Branches are tried in priority order: migration, time-input-only accounts (About page),
        /// sync when no IdKl, a settings link or a sync request, then timer states. The order list
        /// is used if none of them navigated. The initialize flag picks InitializeAsync for the
        /// first launch or NavigateToRootAsync when returning from another flow.
        /// </summary>
        private async Task NavigateToFirstPage(bool initialize, bool startSynchronisation = false)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // On UWP the culture is applied again here, because services on that platform were
                // set up on this thread just before.
                SetLanguage();
            }

            var navigationService = _container.Resolve<INavigationService>();
            var settings = _container.Resolve<ISettingsManager>().GetSettings();
            var navigateToAnotherService = false;

            if (_migrationData != null)
            {
                await Migrate(_migrationData);
                navigateToAnotherService = true;
            }
            else if (settings.Multidevice == MultideviceEnum.OnlyTimeInput)
            {
                if (initialize)
                {
                    await navigationService.InitializeAsync<AboutViewModel, NullContext>(null);
                }
                else
                {
                    await navigationService.NavigateToRootAsync<AboutViewModel, NullContext>(null);
                }
                navigateToAnotherService = true;
            }
            else if (settings.IdKl == 0 || _startupUrlParseResult is UrlParseResultSettings || startSynchronisation)
            {
                // A two-way sync is started whenever the device has no IdKl yet, a settings link
                // was opened or the database upgrade asked for sync.
                var syncParameters = new SyncViewModel.SyncParameters(Sync.Enums.SyncType.TwoWay);

                if (initialize)
                {
                    await navigationService.InitializeAsync<SyncViewModel, SyncViewModel.SyncParameters>(syncParameters);
                }
                else
                {
                    await navigationService.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(syncParameters);
                }

                navigateToAnotherService = true;
            }
            else if (settings.TmsAndContinuousTimersInUse)
            {
                var timerManager = _container.Resolve<ITimerManager>();
                // A running timer whose order no longer exists takes priority over the
                // day-not-started check. Its page returns here with initialize false when done.
                if (timerManager.TimerIsRunningOnNonExistingOrder())
                {
                    if (initialize)
                    {
                        await
                            navigationService.
                                InitializeAsync<NextActionViewModel, NextActionViewModel.NavigationData>(
                                    new NextActionViewModel.NavigationData(true, () => NavigateToFirstPage(initialize: false)));
                    }
                    else
                    {
                        await
                            navigationService.
                                NavigateToRootAsync<Content.Timer.NextActionViewModel, NextActionViewModel.NavigationData>(
                                    new NextActionViewModel.NavigationData(true, () => NavigateToFirstPage(initialize: false)));

                    }
                    navigateToAnotherService = true;
                }
                else if (settings.LisensInfo.HasFlag(LicenseInfo.EmployeeCanRegisterWorkdayStarted) && !timerManager.IsDayStarted())
                {
                    if (initialize)
                    {
                        await
                            navigationService.
                                InitializeAsync<DayNotStartedViewModel, NullContext>(null);
                    }
                    else
                    {
                        await
                            navigationService.
                                NavigateToRootAsync<DayNotStartedViewModel, NullContext>(null);
                    }
                    navigateToAnotherService = true;
                }
            }


            if (!navigateToAnotherService)
            {
                // Navigate to the appropriate service
                OrderListViewModel.NavigationData navigationData = null;
                if (_startupUrlParseResult is UrlParseResultOrder orderResult)
                {
                    // An app link where started link on a specific order
                    navigationData = OrderListViewModel.NavigationData.FromOrderUrl(orderResult);
                }
                else if (_startupUrlParseResult is UrlParseResultEquipment equipmentResult)
                {
                    // An app link where started link on a specific equipment
                    navigationData = OrderListViewModel.NavigationData.FromEquipmentUrl(equipmentResult);
                }
                else if (_startupUrlParseResult is UrlParseResultHours hoursResult)
                {
                    // An app link where started link on a specific hours line
                    navigationData = OrderListViewModel.NavigationData.FromHoursUrl(hoursResult);
                }

                if (initialize)
                {
                    await navigationService.InitializeAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData);
                }
                else
                {
                    await navigationService.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData);
                }
            }


            // Start actions run after whichever page was chosen, including the migration and sync
            // pages.
            foreach (var onStartAction in _onStartActions ?? Array.Empty<Action>())
            {
                onStartAction();
            }
            AppStarted = true;
        }

        /// <summary>
        /// Async void event handler: the try/catch logs any exception here, because nothing can
        /// await it.
        /// </summary>
        private async void OnNavigated(object sender, EventArgs e)
        {
            // Filled with the current view's type name so the error log shows which page was being
            // handled.
            string nextPageName = string.Empty;
            try
            {
                // Zero timeout: if another navigation is still inside this block the call returns
                // false at once and the popups are skipped, not queued.
                if (_syncPostponeEvent.WaitOne(0))
                {
                    if (_sharedPreferences.SyncFailed || _sharedPreferences.IsForcefullyLoggedOut || _sharedPreferences.ShowTimeReminderSyncAlarm)
                    {  // _sharedPreferences.IsForcefullyLoggedOut is never set to true if Force is used in the ServiceLayer xml settings, in that case sync exception can inform that the device has been logged out.
                        // The first entry of the navigation stack is checked; only list-style
                        // pages get these popups, and only while connected.
                        var currentView = _container.Resolve<INavigationService>().NavigationStack.First();
                        nextPageName = currentView.GetType().Name;
                        if (currentView.GetType().IsSubclassOfRawGeneric(typeof(Content.Shared.ListViewModel<,>)) && CrossConnectivity.Current.IsConnected)
                        {
                            if (_sharedPreferences.SyncFailed || _sharedPreferences.ShowTimeReminderSyncAlarm)
                            {
                                // Sync failure and time reminder alarms wait for the postpone
                                // period. For example, with the start time at 09:00 and 30 retry
                                // minutes, navigating at 09:20 gives 20 minutes and shows nothing,
                                // while navigating at 09:31 shows the postpone popup.
                                var dif = DateTime.Now.Subtract(_sharedPreferences.SyncFailedNotificationTimeStart);
                                var postponeTimeSpan = TimeSpan.FromMinutes(_sharedPreferences.SyncRetryPostponeMinutes);
                                if (dif >= postponeTimeSpan)
                                {
                                    await DialogService.ShowPopupAsync<SyncPostponeViewModel, NullContext>(NullContext.Value, PopupStyles.AutoModal());
                                }
                            }
                            else if (_sharedPreferences.IsForcefullyLoggedOut && !_sharedPreferences.IsForcefullyLoggedOutWarningDisplayed)
                            {
                                await DialogService.ShowPopupAsync<MultipleDevicesLoggedOutViewModel, NullContext>(NullContext.Value, PopupStyles.AutoModal());
                            }
                        }
                    }

                    // Queued toasts are shown on every navigation that gets past the event,
                    // whether or not a popup was shown.
                    await DialogService.DisplayToastsQueue();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("App OnNavigated to " + nextPageName + " : " + Environment.StackTrace, ex);
            }
            finally
            {
                _syncPostponeEvent.Set();
            }
        }

        protected override void OnStart()
        {

            base.OnStart();
            Logger.Info("App OnStart");

            IsAppInForeground = true;
        }

        protected override void OnSleep()
        {
            Logger.Info("App OnSleep");

            // Navigation state is saved before the busy listener is suspended and the foreground
            // flag is cleared.
            _container.Resolve<INavigationService>().PersistState();
            IsBusyListener.OnSuspend();
            IsAppInForeground = false;
        }

        protected override void OnResume()
        {
            Logger.Info("App OnResume");

            IsAppInForeground = true;

            SendAppResumedMessage();

            // Schedules another one-shot logout check 12 seconds after resume; the existing hourly
            // timer keeps running alongside it.
            InitializeIsForcefullyLoggedOutCheck(ForcefullyLoggedOutCheckIntervalStartApp);
        }


        public void ChangeLanguage()
        {
            // The menu is updated before the culture is changed.
            MenuConfiguration.ChangeLanguage();
            SetLanguage();
        }

        public void ShowNotificationDialog(int notificationId, NotificationType type)
        {
            // Runs off the calling thread and polls every 100 ms until the navigation stack has a
            // page, so the dialog opens over a real page. The loop also stops if the service or
            // its stack is null. Notification types other than the two below do nothing.
            Task.Run(async () =>
            {
                var navigationService = _container.Resolve<INavigationService>();

                while (navigationService?.NavigationStack != null && !navigationService.NavigationStack.Any())
                {
                    await Task.Delay(100);
                }

                switch (type)
                {
                    case NotificationType.Event:
                        ShowEventNotification(notificationId);
                        break;

                    case NotificationType.TimeInputReminder:
                        ShowTimeInputReminderNotification(notificationId);
                        break;
                }
            });
        }

        private void ShowEventNotification(int notificationId)
        {
            var notification = _notificationManager.GetById(notificationId);

            if (notification != null)
            {
                // The notification is marked Processing before its dialog is shown; an unknown id
                // does nothing.
                _notificationManager.SetState(notificationId, NotificationState.Processing);

                _eventNotificationService.ShowDialog(notification);
            }
        }

        private void ShowTimeInputReminderNotification(int notificationId)
        {
            // Stage numbers go into the error log; 22 marks that the reminder list was null.
            int stage = 0;
            try
            {
                _sharedPreferences = _sharedPreferences ?? _container.Resolve<ISharedPreferences>();
                stage = 1;
                // The reminders read from shared preferences are matched by notification id below;
                // no match means no popup.
                var reminders = _sharedPreferences.TimeInputReminders; // it may raise exception 'EnumHandling'
                stage = 2;
                if (reminders == null)
                {
                    stage = 22;
                }
                var reminder = reminders.FirstOrDefault(x => x.Id == notificationId);

                stage = 3;
                if (reminder != null)
                {
                    _notificationPresenterService = _notificationPresenterService ?? _container.Resolve<INotificationPresenterService>();

                    stage = 4;
                    // The popup is not shown here. The presenter service receives the callback and
                    // runs it later, at a time it decides.
                    _notificationPresenterService.SubscribeToExecution(async () =>
                    {
                        int stage1 = 0;
                        try
                        {
                            // Resolved directly into the backing field, the same one the
                            // DialogService property fills.
                            _dialogService = _dialogService ?? _container.Resolve<IDialogService>();

                            stage1 = 1;
                            var reminderData = new TimeInputNotificationViewModel.NavigationData(reminder.Id, reminder.RegisteredHours, reminder.Period);

                            stage1 = 2;
                            // Day reminders open the daily popup and all others the weekly one,
                            // both with the same id, registered hours and period.
                            if (reminder.IsDayReminder)
                            {
                                await _dialogService.ShowPopupAsync<DailyTimeInputNotificationViewModel, TimeInputNotificationViewModel.NavigationData>(reminderData, PopupStyles.AutoModal());
                            }
                            else
                            {
                                await _dialogService.ShowPopupAsync<WeeklyTimeInputNotificationViewModel, TimeInputNotificationViewModel.NavigationData>(reminderData, PopupStyles.AutoModal());
                            }
                            stage1 = 3;
                        }
                        catch (Exception)
                        {
                            // Only the stage is logged here; the exception itself is not included.
                            Logger.Error($"ShowTimeInputReminderNotification1, State1 = {stage1}");
                        }
                    });
                    stage = 5;
                }
            }
            catch (Exception ex)
            {
                var message = !string.IsNullOrEmpty(ex?.Message) ? ex.Message : "";
                // When the failure came after reading reminders, the raw stored reminders text is
                // appended to help find data that does not parse.
                if (stage == 2 || stage == 22)
                {
                    var debugging = _sharedPreferences.GetTimeInputRemindersStringForDebugging();
                    if (debugging != null)
                    {
                        message += ":" + debugging;
                    }
                }
                Logger.Error($"ShowTimeInputReminderNotification, State = {stage} {message}");
            }
        }

        public void SendAppResumedMessage()
        {
            // Sends the message with a null payload; subscribers react to the message type alone.
            _container.Resolve<IMessenger>().Send<AppResumedMessage>(null);
        }

        public async Task ProcessExternalFiles(IEnumerable<ExternalFile> files)
        {
            var settings = _container.Resolve<ISettingsManager>().GetSettings();
            // Shared files are refused with a message when there is no IdKl or the account is
            // time-input only, matching the accounts NavigateToFirstPage keeps away from the order
            // list.
            if (settings.IdKl == 0 || settings.Multidevice == MultideviceEnum.OnlyTimeInput)
            {
                await DialogService.ShowMessage(SharedStrings.Share_MustHaveLicense, SharedStrings.Share_ProcessFiles);
                return;
            }

            var externalFileReceiver = _container.Resolve<IExternalFileReceiverService>();
            await externalFileReceiver.ProcessFiles(files);
        }
    }
}
