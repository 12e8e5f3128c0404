/*
 * Runs the sync screen. It builds a private SyncClient from the injected services, listens to that
 * client's status events, and switches the page between a sync-status panel, a message box, and a
 * result panel by toggling the visibility flags. Presenting the page starts a background run.
 * While it runs, status events open a message box, a user or company selector, or the
 * multiple-devices report; when the user answers, the answer goes back to the client, which then
 * resumes. A finished run either moves to the next root page or shows its error. The message-box
 * handlers in _messageBoxOkAction and _messageBoxCancelAction are shared: DisplayMessageBox sets
 * them and the two message-panel commands call them.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.About;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.SettingsConnections;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Content.MultipleDevicesReport;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Services.TimeInputNotification;
using NorbeVio.Sync;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.Sync
{
    [MasterViewModel]
    [Modal(false)]
    public class SyncViewModel : NavigationContentViewModel<SyncViewModel.SyncParameters>, IAcceptsResult<MultipleDevicesReportViewModel.ScreenResult>
    {
        /// <summary>
        /// The services are marked JsonIgnore so Newtonsoft serialization of this view model skips
        /// them.
        /// </summary>
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly ITimerManager _timerManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly IDocumentManager _documentManager;
        [JsonIgnore] private readonly IEventNotificationService _eventNotificationService;
        [JsonIgnore] private readonly ITimeInputNotificationService _timeInputNotificationService;
        /// <summary>
        /// Created in the constructor rather than injected, so each view model drives its own
        /// client and its own status object.
        /// </summary>
        [JsonIgnore] private readonly SyncClient _syncClient;
        [JsonIgnore] private readonly ILifeCycleService _lifeCycleService;

        /// <summary>
        /// Reads through to the client on every access; the constructor attaches this view model's
        /// handlers to the object it returns.
        /// </summary>
        public SyncClientStatus SyncClientStatus { get { return _syncClient.Status; } }

        private bool _isSyncStatusVisible;
        public bool IsSyncStatusVisible
        {
            get => _isSyncStatusVisible;
            set => SetField(ref _isSyncStatusVisible, value);
        }

        private bool _isResultPanelVisible;
        public bool IsResultPanelVisible
        {
            get => _isResultPanelVisible;
            set => SetField(ref _isResultPanelVisible, value);
        }

        private bool _isMessagePanelVisible;
        public bool IsMessagePanelVisible
        {
            get => _isMessagePanelVisible;
            set => SetField(ref _isMessagePanelVisible, value);
        }

        private bool _isMessagePanelCancelVisible;
        public bool IsMessagePanelCancelVisible
        {
            get => _isMessagePanelCancelVisible;
            set => SetField(ref _isMessagePanelCancelVisible, value);
        }

        private string _message;
        public string Message
        {
            get => _message;
            set => SetField(ref _message, value);
        }

        
        private string _additionalInfoText;
        public string AdditionalInfoText
        {
            get => _additionalInfoText;
            set => SetField(ref _additionalInfoText, value);
        }

        /// <summary>
        /// These four properties read and write shared preferences directly without SetField, so a
        /// change made elsewhere raises no property-changed notification here.
        /// </summary>
        public string MainServerAddress
        {
            get => _sharedPreferences.SyncIpAddress1;
            set => _sharedPreferences.SyncIpAddress1 = value;
        }

        public int MainServerPort
        {
            get => _sharedPreferences.SyncPort1;
            set => _sharedPreferences.SyncPort1 = value;
        }

        public string AlternativeServerAddress
        {
            get => _sharedPreferences.SyncIpAddress2;
            set => _sharedPreferences.SyncIpAddress2 = value;
        }

        public int AlternativeServerPort
        {
            get => _sharedPreferences.SyncPort2;
            set => _sharedPreferences.SyncPort2 = value;
        }

        private bool _leftButtonVisible;
        public bool LeftButtonVisible
        {
            get => _leftButtonVisible;
            set => SetField(ref _leftButtonVisible, value);
        }

        private string _resultMessage;
        public string ResultMessage
        {
            get => _resultMessage;
            set => SetField(ref _resultMessage, value);
        }

        /// <summary>
        /// Each read of a command property creates a new CustomCommand instance.
        /// </summary>
        public ICommand SettingsCommand => new CustomCommand(OpenSettingsPanel);
        public ICommand RetryCommand => new CustomCommand(async () => await StartSync());
        public ICommand CancelSyncCommand => new CustomCommand(CancelSync);
        /// <summary>
        /// Calls whichever action DisplayMessageBox stored last, so the same button can confirm a
        /// cancel request or answer a message from the sync client.
        /// </summary>
        public ICommand MessagePanelOkCommand => new CustomCommand(() =>
        {
            _messageBoxOkAction();
            return Task.CompletedTask;
        });
        public ICommand MessagePanelCancelCommand => new CustomCommand(() =>
        {
            _messageBoxCancelAction();
            return Task.CompletedTask;
        });
        public ICommand CancelCommand => new CustomCommand(async () => await LeaveSyncPage());

        /// <summary>
        /// No-op defaults mean pressing either message-panel button before any message box has been
        /// shown does nothing.
        /// </summary>
        private Action _messageBoxOkAction = () => { };
        private Action _messageBoxCancelAction = () => { };

        public SyncViewModel(IEventNotificationService eventNotificationService, ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager, MenuController menuController, ITimerManager timerManager, ISyncManager syncManager,
            IDocumentManager documentManager, ICalendarService calendarService, IDatabaseValidationManager databaseValidationManager,
            ITimeInputNotificationService timeInputNotificationService, IMessenger messenger) : base(menuController)
        {
            _eventNotificationService = eventNotificationService;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _documentManager = documentManager;
            _timerManager = timerManager;
            _timeInputNotificationService = timeInputNotificationService;
            // Resolved through Xamarin's DependencyService instead of coming through the
            // constructor like the other services.
            _lifeCycleService = DependencyService.Resolve<ILifeCycleService>();
            _syncClient = new SyncClient(sharedPreferences, syncManager, settingsManager, _documentManager, calendarService, databaseValidationManager, messenger);
            // These handlers are how the background run reaches the UI: messages, user pick lists,
            // completion, and the multiple-devices report.
            SyncClientStatus.DisplayMessage += OnSyncDisplayMessage;
            SyncClientStatus.DisplayPickUser += OpenSelectorPanel;
            SyncClientStatus.SyncFinished += OnSyncFinished;
            SyncClientStatus.DisplayMultipleDevicesReportAction += OpenMultipleDevicesReport;
        }

        private bool ConnectionSettingsValid()
        {
            // Settings are valid when at least one of the two addresses is non-empty; ports are
            // not checked. For example, an empty main address with a filled alternative address
            // passes.
            return !string.IsNullOrEmpty(_sharedPreferences.SyncIpAddress1) || !string.IsNullOrEmpty(_sharedPreferences.SyncIpAddress2);
        }

        private bool CanStartSync()
        {
            // Also refuses while a run is in progress, so the retry button or a page reactivation
            // cannot start a second, overlapping run.
            return ConnectionSettingsValid() && !SyncClientStatus.Running;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Without any address the user sees the connection-failed result and is sent to the
            // settings page. The StartSync call when the page is presented then does nothing,
            // because CanStartSync is false.
            if (!ConnectionSettingsValid())
            {
                OpenResultPanel(SharedStrings.Sync_ConnectionFailed);
                await OpenSettingsPanel();
            }
        }

        protected override async Task OnInitializeAsyncPagePresented()
        {
            await base.OnInitializeAsyncPagePresented();
            await StartSync();
        }

        protected override async Task OnReactivateAsyncPagePresented(object result)
        {
            await base.OnReactivateAsyncPagePresented(result);
            // Clears the busy flag that OpenSettingsPanel or OpenSelectorPanel set before leaving
            // this page.
            IsBusy = false;

            // A selector context means the user picked a name, and the name is handed to the
            // waiting run. Any other result, such as a return from settings, just resumes it.
            if (result is SyncSelectorContext syncSelectorContext)
            {
                SyncClientStatus.UserSelected(syncSelectorContext.SelectedName);
            }
            else
            {
                SyncClientStatus.Resume();
            }

            // If a run is still active this does nothing, because CanStartSync is false. After
            // returning from settings with a valid address, it starts a fresh run.
            await StartSync();
        }

        private async Task OpenSettingsPanel()
        {
            await Navigation.NavigateToAsync<SettingsConnectionsViewModel, NullContext>();
            // Set after the navigation call; OnReactivateAsyncPagePresented clears it again when
            // this page comes back.
            IsBusy = true;
        }

        /// <summary>
        /// async void because it is attached directly to the DisplayPickUser event; the flag picks
        /// between the company and user selector modes.
        /// </summary>
        private async void OpenSelectorPanel(List<string> nameList, bool isCompanySelector)
        {
            IsBusy = true;
            var syncSelectorContext = new SyncSelectorContext(nameList, isCompanySelector);
            await Navigation.NavigateToAsync<SyncSelectorViewModel, SyncSelectorContext>(syncSelectorContext);
        }

        private async void OpenMultipleDevicesReport()
        {
            await Navigation.NavigateToAsync<MultipleDevicesReportViewModel, MultipleDevicesReportViewModel.NavigationData>(new MultipleDevicesReportViewModel.NavigationData());
        }

        /// <summary>
        /// Carries the run options from the caller; StartSync passes every property to
        /// SyncClient.Run.
        /// </summary>
        public class SyncParameters
        {
            public SyncType SyncType { get; set; }

            public string SjekkVarenummer { get; set; }

            public int AktiverOrdre { get; set; }

            public bool StartedFromStocktaking { get; set; }

            public int AktiverOrdreDeltager { get; set; }

            /// <summary>
            /// StartedFromStocktaking is set only for SyncType.Stocktaking, which runs as a normal sync.
            /// </summary>
            public SyncParameters(SyncType syncType, string sjekkVarenummer = "", int aktiverOrdre = 0, int aktiverOrdreDeltager = 0) : this(syncType == SyncType.Stocktaking ? SyncType.Normal : syncType, sjekkVarenummer, aktiverOrdre, aktiverOrdreDeltager, syncType == SyncType.Stocktaking) { }

            /// <summary>
            /// Takes the stocktaking flag explicitly; the shorter overload converts
            /// SyncType.Stocktaking into Normal with the flag set to true.
            /// </summary>
            public SyncParameters(SyncType syncType, string sjekkVarenummer, int aktiverOrdre, int aktiverOrdreDeltager, bool startedFromStocktaking)
            {
                SyncType = syncType;
                SjekkVarenummer = sjekkVarenummer;
                AktiverOrdre = aktiverOrdre;
                AktiverOrdreDeltager = aktiverOrdreDeltager;
                StartedFromStocktaking = startedFromStocktaking;
            }

        }

        /// <summary>
        /// The returned task always completes at once with false. The sync itself runs detached,
        /// and its outcome arrives only through the status events.
        /// </summary>
        public Task StartSync()
        {
            if (CanStartSync())
            {
                // A document without content blocks the sync: the result panel shows its name and
                // order, and the error is logged.
                var documentWithMissingPath = _documentManager.GetErrorMessageMissingDocumentContent();

                if (documentWithMissingPath != null)
                {
                    // The order text is built by TextFormatters.OrderCustomerFormatting from the
                    // back-office and handyman IDs, with null as the third argument.
                    var message = string.Format(SharedStrings.Sync_MissingDocumentContent, documentWithMissingPath.DocumentName, TextFormatters.OrderCustomerFormatting(documentWithMissingPath.OrderBackofficeID, documentWithMissingPath.OrderHandymanID, null));
                    OpenResultPanel(message);
                    Logger.Error($"Missing document - Id:{documentWithMissingPath.DocumentID}, Name:{documentWithMissingPath.DocumentName}");
                    return Task.FromResult(false);
                }
                else
                {
                    // Keep the screen on during sync
                    ThreadHelper.BeginInvokeOnMainThread(() => _lifeCycleService.KeepScreenOn = true);
                    // Hides the result and message panels and shows only the status panel before
                    // the run begins.
                    LeftButtonVisible = false;
                    IsBusy = false;
                    IsSyncStatusVisible = true;
                    IsResultPanelVisible = false;
                    IsMessagePanelVisible = false;
                    // Reads the parameters from the navigation Context when the task starts.
                    ThreadHelper.FireAndForget(() => _syncClient.Run(Context.SyncType, Context.SjekkVarenummer, Context.AktiverOrdre, Context.AktiverOrdreDeltager, Context.StartedFromStocktaking));
                }
            }

            return Task.FromResult(false);
        }

        private Task CancelSync()
        {
            // Pauses the sync thread while the user decides. OK stops the run and shows the
            // interrupted result; Cancel resumes the thread. The true flag shows both buttons.
            _syncClient.SuspendSyncThread();
            DisplayMessageBox(SharedStrings.Sync_StopSyncQuestion, null, OnCancelSync, OnResumeSync, true);
            return Task.CompletedTask;
        }

        private void OnResumeSync()
        {
            // Shows the status panel again; the result panel is already hidden because
            // DisplayMessageBox hid it.
            _syncClient.ResumeSyncThread();
            IsMessagePanelVisible = false;
            IsSyncStatusVisible = true;
        }

        private void OnCancelSync()
        {
            // Stops the client before the result panel replaces the message box, which also turns
            // keep-screen-on off.
            _syncClient.StopSync();
            OpenResultPanel(SharedStrings.Sync_InterruptedByUser);
        }

        /// <summary>
        /// async void because it handles the SyncFinished event.
        /// </summary>
        private async void OnSyncFinished(bool isSuccess, string message)
        {
            // Cleared on both success and failure.
            _sharedPreferences.IsUnlockedByTimer = false;

            if (isSuccess)
            {
                // Remove keep screen on
                ThreadHelper.BeginInvokeOnMainThread(() => _lifeCycleService.KeepScreenOn = false);
                // On success the finished message is sent first, then the page is left.
                // Notifications are scheduled and time-input changes are checked only after that
                // navigation completes.
                Messenger.Send(new SyncFinishedMessage());
                await LeaveSyncPage();
                _eventNotificationService.ScheduleNotifications();
                await _timeInputNotificationService.CheckForChanges();
            }
            else
            {
                // On failure the client's message appears in the result panel, where the left
                // button is shown and keep-screen-on is turned off.
                OpenResultPanel(message);
            }
        }

        private void OnSyncDisplayMessage(string message, string additionalInfoText, bool waitForResult)
        {
            // OK reports 1 and Cancel reports 0 to the client, and both then resume the run
            // through MessageBoxReturn.
            Action okAction = () => MessageBoxReturn(1);
            Action cancelAction = () => MessageBoxReturn(0);
            DisplayMessageBox(message, additionalInfoText, okAction, cancelAction, waitForResult);
        }

        private void OpenResultPanel(string resultMessage)
        {
            // Remove keep screen on
            ThreadHelper.BeginInvokeOnMainThread(() => _lifeCycleService.KeepScreenOn = false);
            // Turns off keep-screen-on, shows the left button, and leaves only the result panel
            // visible.
            LeftButtonVisible = true;
            ResultMessage = resultMessage;
            IsResultPanelVisible = true;
            IsMessagePanelVisible = false;
            IsSyncStatusVisible = false;
        }

        private void DisplayMessageBox(string message, string additionalInfoText, Action okAction, Action cancelAction, bool waitForResult)
        {
            _messageBoxOkAction = okAction;
            _messageBoxCancelAction = cancelAction;
            Message = message;
            AdditionalInfoText = additionalInfoText;
            // The Cancel button is shown only when the client waits for an answer; otherwise the
            // user sees OK alone.
            IsMessagePanelCancelVisible = waitForResult;
            IsMessagePanelVisible = true;
            IsSyncStatusVisible = false;
            IsResultPanelVisible = false;
        }

        private async Task LeaveSyncPage()
        {
            // Chooses the next root page. A device with a multidevice mode other than
            // OnlyTimeInput, a non-zero IdAns, and at least one earlier sync goes to the working
            // screens; any other device goes to About.
            var settings = _settingsManager.GetSettings();

            if (settings.Multidevice != MultideviceEnum.OnlyTimeInput
                && settings.IdAns != 0
                && _sharedPreferences.LastSynchronization > DateTime.MinValue)
            {      
                if (_timerManager.TimerIsRunningOnNonExistingOrder())
                {
                    // A timer running on an order that no longer exists comes first. NextAction
                    // gets a callback to this method, so the same checks run again after that
                    // issue is handled.
                    await Navigation.NavigateToRootAsync<NextActionViewModel, NextActionViewModel.NavigationData>(new NextActionViewModel.NavigationData(true, () => LeaveSyncPage()));
                }
                else if (_syncClient.IsStoreContentChanged)
                {
                    // If the sync changed store content, the purchase-order list opens on
                    // receipts.
                    await Navigation.NavigateToRootAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(PurchaseOrderListViewModel.NavigationData.Receipts());
                }
                else if (settings.TmsAndContinuousTimersInUse && settings.LisensInfo.HasFlag(LicenseInfo.computerandcontinousclock) && !_timerManager.IsDayStarted())
                {
                    await Navigation.NavigateToRootAsync<DayNotStartedViewModel, NullContext>();
                }
                else 
                {
                    // The default destination is the order list with no navigation data.
                    await Navigation.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(null);
                }
            }
            else
            {
                await Navigation.NavigateToRootAsync<AboutViewModel, NullContext>();
            }
        }

        public Task ReactivateAsync(MultipleDevicesReportViewModel.ScreenResult result)
        {
            // A null result counts as keeping changes, because DiscardChanges defaults to false.
            SyncClientStatus.DisplayMultipleDevicesReportFinished(result?.DiscardChanges ?? false);
            return Task.FromResult(false);
        }

        private void MessageBoxReturn(int returnValue)
        {
            // Passes the answer to the client before resuming it, then shows the status panel
            // again.
            SyncClientStatus.MessageBoxResult(returnValue);
            SyncClientStatus.Resume();
            IsMessagePanelVisible = false;
            IsSyncStatusVisible = true;
        }
    }
}
