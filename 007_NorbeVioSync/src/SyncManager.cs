/*
 * Turns each sync request into a call to SyncClient.Run with a SyncType, a message string and two
 * optional integers. Only participant activation and timer status set those integers. All public
 * request methods go through StartBackgroundSync. It builds a new SyncClient for each call,
 * passing this manager and the injected services, and returns its result unchanged.
 * UpdateSyncSettings writes a request's type, message and integers into the stored settings.
 * IsForegroundSync classifies sync types.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;

namespace NorbeVio.Sync
{
    public class SyncManager : ISyncManager
    {
        #region Properties

        public const string LogOutParameter = "LogOut";

        private readonly ISettingsManager _settingsManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ICategoryManager _categoryManager;
        private readonly ICalendarService _calendarService;
        private readonly IDatabaseValidationManager _databaseValidationManager;
        private readonly IDocumentManager _documentManager;

        private readonly IMessenger _messenger;

        #endregion

        #region Constructors

        public SyncManager(ISettingsManager settingsManager,
            ISharedPreferences sharedPreferences,
            ICategoryManager categoryManager,
            IDocumentManager documentManager,
            ICalendarService calendarService,
            IDatabaseValidationManager databaseValidationManager,
            IMessenger messenger)
        {
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;
            _categoryManager = categoryManager;
            _documentManager = documentManager;
            _calendarService = calendarService;
            _databaseValidationManager = databaseValidationManager;
            _messenger = messenger;
        }

        #endregion

        #region PublicMethods

        public async Task<SyncResult> StartSyncArticleRequest(string articleNumber, double quantity)
        {
            // The quantity is formatted with the current culture; "A-1" with 2.5 gives "A-1;2.5"
            // where the separator is a dot.
            var syncMessage = articleNumber + ";" + quantity;
            return await StartBackgroundSync(SyncType.ArticleQueryStores, syncMessage);
        }

        public async Task<SyncResult> StartSyncActivateParticipant(int orderId, int employeeId, string additionalInfo)
        {
            // additionalInfo becomes the message; orderId and employeeId fill the two integer
            // slots in that order.
            return await StartBackgroundSync(SyncType.ActivateParticipant, additionalInfo, orderId, employeeId);
        }

        public async Task<SyncResult> StartSyncChangeTaskStatus(string taskMessageString)
        {
            return await StartBackgroundSync(SyncType.TaskStatusChanged, taskMessageString);
        }

        public async Task<SyncResult> StartSyncTaskTimerStatus(int orderId, TaskTimerStatusFlag mode)
        {
            // The order id is sent as the message text and the mode's integer value fills the
            // first integer slot.
            return await StartBackgroundSync(SyncType.TaskTimerStatus, orderId.ToString(), (int)mode);
        }
        
        /// <summary>
        /// Search throught the customer database
        /// </summary>
        /// <param name="searchText">Ther searching string</param>
        /// <returns>Result of the Sync</returns>
        public async Task<SyncResult> FindCustomerAsync(string searchText)
        {
            return await StartBackgroundSync(SyncType.FindCustomer, searchText);
        }


        public async Task<SyncResult> GetCircuitList(int orderId)
        {
            return await StartBackgroundSync(SyncType.CircuitList, orderId.ToString());
        }
        /// <summary>
        /// Sync an download of document
        /// </summary>
        /// <param name="documentId">Document that will be downloaded from server</param>
        /// <param name="orderId">Recived OrderId</param>
        /// <returns>Result of the Sync operation</returns>
        public async Task<SyncResult> StartSyncGetDocument(int documentId, int orderId)
        {
            // Order 40 and document 7 give "0;40;7".
            var message = "0" + ";" + orderId + ";" + documentId;
            return await StartBackgroundSync(SyncType.GetDocument, message);
        }

        public async Task<SyncResult> GetInstallationPicture(int installationId)
        {
            // The same GetDocument type as StartSyncGetDocument, but the message is only the
            // installation id; concatenating with "" turns the int into text.
            var message = "" + installationId;
            return await StartBackgroundSync(SyncType.GetDocument, message);
        }

        public async Task<SyncResult> VerifyOrderNumber(string orderNumber)
        {
            return await StartBackgroundSync(SyncType.KnownOrderVerification, orderNumber);
        }

        public async Task<SyncResult> UpdatePrices()
        {
            // Needs no parameters, so the message is empty.
            return await StartBackgroundSync(SyncType.GetPricingInfo, string.Empty);
        }

        public async Task<SyncResult> IsForcefullyLoggedOut()
        {
            return await StartBackgroundSync(SyncType.IsForcefullyLoggedOut, string.Empty);
        }
        #endregion

        #region Event Module

        public async Task<SyncResult> GetOrderIdBackoffice(int orderCategoryId, string customerBackofficeId)
        {
            // The message has four fields: department, category backoffice id, customer backoffice
            // id and machine owner backoffice id. Missing values become empty, giving for example
            // "D1;;C9;".
            var backofficeDepartmentId = _settingsManager.GetSettings().FR_Avdeling;
            var orderCategoryBackofficeId = string.Empty;

            // The category is looked up only for a positive id; otherwise its field stays empty.
            if (orderCategoryId > 0)
                orderCategoryBackofficeId = _categoryManager.GetCategory(orderCategoryId).IdBaksystem ?? string.Empty;

            var machineOwner = _settingsManager.GetMachineOwner().BackofficeId ?? string.Empty;

            var syncMessage = $"{backofficeDepartmentId};{orderCategoryBackofficeId};{customerBackofficeId};{machineOwner}";

            return await StartBackgroundSync(SyncType.GetErpOrderNumber, syncMessage);
        }

        #endregion
        public async Task<SyncResult> GetEventStatus(string sjekkVarenummer)
        {
            return await StartBackgroundSync(SyncType.EventGetStatus, sjekkVarenummer);
        }

        public async Task<SyncResult> ChangeEventState(string sjekkVarenummer)
        {
            return await StartBackgroundSync(SyncType.EventStatusChange, sjekkVarenummer);
        } 

        #region PrivateMethods

        /// <summary>
        /// A new client per request means no connection or state is shared between calls. The final
        /// argument to Run is false for every request made here.
        /// </summary>
        private async Task<SyncResult> StartBackgroundSync(SyncType syncType, string sjekkVarenummer, int aktiverOrdre = 0, int aktiverOrdreDeltager = 0)
        {
            var _syncClient = new SyncClient(_sharedPreferences, this, _settingsManager,
                _documentManager, _calendarService, _databaseValidationManager, _messenger);
            return await _syncClient.Run(syncType, sjekkVarenummer, aktiverOrdre, aktiverOrdreDeltager, false);
        }

        /// <summary>
        /// Reads the whole settings object, overwrites four fields and saves it back.
        /// </summary>
        public void UpdateSyncSettings(SyncType syncType, string sjekkVarenummer, int aktiverOrdre, int aktiverOrdreDeltager)
        {
            var settings = _settingsManager.GetSettings();
            settings.SyncType = (int)syncType;
            settings.SjekkVarenummer = sjekkVarenummer;
            settings.AktiverOrdre = aktiverOrdre;
            settings.AktiverOrdreDeltager = aktiverOrdreDeltager;
            _settingsManager.UpdateSettings(settings);
        }

        /// <summary>
        /// Returns true only for Normal, ActivateOrder, KnownOrderAdd and AddEventsToNewOrder; none
        /// of the request methods here use these types.
        /// </summary>
        public bool IsForegroundSync(SyncType syncType)
        {
            switch (syncType)
            {
                case SyncType.Normal:
                case SyncType.ActivateOrder:
                case SyncType.KnownOrderAdd:
                case SyncType.AddEventsToNewOrder:
                    return true;

                default:
                    return false;
            }
        }
        #endregion

        public async Task<SyncResult> GetEquipmentHistoryAsync(string sjekkVarenummer)
        {
            return await StartBackgroundSync(SyncType.GetEquipmentHistory, sjekkVarenummer);
        }

        public async Task<SyncResult> SendArticleQueryAsync(string syncMessage)
        {
            // The same sync type as StartSyncArticleRequest, but the caller supplies the full
            // message.
            return await StartBackgroundSync(SyncType.ArticleQueryStores, syncMessage);
        }

        public async Task<SyncResult> GetEquipmentMessages(string syncMessage)
        {
            return await StartBackgroundSync(SyncType.UpdateEquipmentComments, syncMessage);
        }

        public async Task TMSTimerChangedAsync()
        {
            // The sync result is not returned.
            await StartBackgroundSync(SyncType.TMSTimerChanged, string.Empty);
        }
    }
}
