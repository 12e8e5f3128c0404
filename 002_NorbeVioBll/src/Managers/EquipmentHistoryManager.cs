/*
 * Loads a piece of equipment's history: order and service-order lists, checklist lists, checklist
 * data, document lists, service tasks, and order, checklist and service reports. Every public
 * getter goes through GetEquipmentHistoryAsync. That method looks up an offline document keyed by
 * installation id, a secondary id and a data type. If no document exists or a reload is forced, it
 * downloads XML through the sync helper. Otherwise it parses the stored XML. Downloads that report
 * an error throw, and only downloads that hold data are stored. The getters map the parsed models
 * to list items and return them with the sync time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Exceptions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;

namespace NorbeVio.Bll.Managers
{
    public class EquipmentHistoryManager : IEquipmentHistoryManager
    {
        private readonly ISyncHelper _syncHelper;
        private readonly IOfflineDocumentRepository _offlineDocumentRepository;
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Codes stored in OfflineDocument.DataType and sent to the sync helper; GetSecondaryId
        /// also uses them to pick which id becomes the secondary cache key. The values jump from 5
        /// to 10, so they cannot be treated as a contiguous range.
        /// </summary>
        private static class HistoryDataTypes
        {
            public const int OrderList = 0;

            public const int ChecklistList = 1;

            public const int ServiceOrdersList = 2;

            public const int DocumentList = 3;

            public const int ChecklistData = 4;

            public const int ServiceTasksData = 5;

            public const int OrderReport = 10;

            public const int ChecklistReport = 11;

            public const int ServiceReport = 12;
        }

        public EquipmentHistoryManager(
            ISyncHelper syncHelper, 
            IOfflineDocumentRepository offlineDocumentRepository,
            ISettingsManager settingsManager)
        {
            _syncHelper = syncHelper;
            _offlineDocumentRepository = offlineDocumentRepository;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// serviceOrders selects the ServiceOrdersList or the OrderList data type. Both use
        /// secondary id 0, so each kind has one cached document per equipment.
        /// </summary>
        public async Task<HistoryListItemsHolder<OrderListItemModel>> GetOrdersHistory(int equipmentId, bool serviceOrders, bool refresh)
        {
            List<OrderListItemModel> items;
            DateTime syncDateTime;

            if (serviceOrders)
            {
                EquipmentHistoryData<ServiceOrdersListHistoryModel> history =
                    await GetEquipmentHistoryAsync<ServiceOrdersListHistoryModel>(equipmentId,
                        HistoryDataTypes.ServiceOrdersList, 0, 0, 0, refresh);

                // Null when the parsed model has no Orders collection; the null is passed through
                // to the holder rather than replaced by an empty list.
                items = history.Data.Orders?
                    .Select(BuildOrderListItemModel)
                    .ToList();

                syncDateTime = history.SyncDateTime;

                // Only a refresh that returned data clears the stored service reports for this
                // equipment. A failed download throws before this line, so nothing is cleared
                // then.
                if (history.Data.HasData && refresh)
                {
                    _offlineDocumentRepository.ClearServiceReportsData(equipmentId);
                }
            }
            else
            {
                EquipmentHistoryData<OrdersListHistoryModel> history =
                    await GetEquipmentHistoryAsync<OrdersListHistoryModel>(equipmentId,
                        HistoryDataTypes.OrderList, 0, 0, 0, refresh);

                items = history.Data.Orders?
                    .Select(BuildOrderListItemModel)
                    .ToList();

                syncDateTime = history.SyncDateTime;

                if (history.Data.HasData && refresh)
                {
                    _offlineDocumentRepository.ClearHistoricalOrdersData(equipmentId);
                }
            }

            // The order XML mapping carries no installation id, so each item is stamped with the
            // requested equipment id afterwards.
            if (items != null)
            {
                foreach (var item in items)
                {
                    item.InstallationID = equipmentId;
                }
            }

            return new HistoryListItemsHolder<OrderListItemModel>(items, syncDateTime);
        }

        /// <summary>
        /// Copies fields one by one. Integer flags become true only when equal to 1, and RushOrder
        /// only when it is the string "1". A null Melding becomes an empty string, Tilstand and
        /// OrdreType are cast straight to the enums, and all date strings go through
        /// ConvertToSqlDate.
        /// </summary>
        private OrderListItemModel BuildOrderListItemModel(
            HistoryOrder source)
        {
            var result = new OrderListItemModel
            {
                Id = source.IdOrdre,
                Requisition = source.Rekvisisjon,
                OrderDescriptionLine = source.OrderDescriptionLine,
                CustomerName = source.KundeNavn,
                RouteSequence = source.RuteSekvens,

                PrioritySetting = source.PrioritySetting,
                ReceivedDate = ConvertToSqlDate(source.OrdreDato),
                SignatureDateUser = ConvertToSqlDate(source.SignaturDato),
                SignatureDateCustomer = ConvertToSqlDate(source.SignaturDatoKunde),
                KundeSignaturNoneReason = source.KundeSignaturNoneReason,
                OrderNumber = source.Ordrenummer,
                State = (OrderStatus)source.Tilstand,
                PriorityID = source.PriorityID,
                OrderName = source.OrderName,
                RushOrder = source.RushOrder == "1",
                Type = (OrderType)source.OrdreType,
                Message = source.Melding ?? string.Empty,
                StartDate = ConvertToSqlDate(source.StartDato),
                FinishDate = ConvertToSqlDate(source.FerdigDato),
                IsActive = source.Lest == 1,
                WorkLocationAddress = source.Arbeidssted,
                WorkLocationName = source.ArbAdresseNavn,
                WorkLocationStreet = source.ArbGateNummer,
                WorkLocationAddress2 = source.ArbAdresse2,
                WorkLocationAddress3 = source.ArbAdresse3,
                WorkLocationAddress4 = source.ArbAdresse4,
                WorkLocationPostalCode = source.ArbPostnr,
                WorkLocationTown = source.ArbPoststed,
                WorkLocationCountry = source.ArbLand,
                IsMainParticipant = source.Hovedeier == 1,
                Elementer = source.Elementer,
                IsFree = source.Ledig == 1,
                ShowInCalendar = source.ShowIncalendar == 1,
                OrderCategory = source.OrdreKategori,
                Extra1Category = source.OrdreKategori_0,
                Extra2Category = source.OrdreKategori_999,
                MainOrder = source.Hovedordre,
                Latitude = source.ArbLatitude,
                Longitude = source.ArbLongitude,
                WorkPlace = source.Arbeidssted,
                OrderInExtraFolder = source.OrderInExtraFolder == 1,
                InternalOrder = source.InternalOrder == 1,
                SortOrderNumber = source.SortOrderNumber,
                SortAddress1 = source.SortAddress1,
                SortAddress2 = source.SortAddress2
            };

            return result;
        }

        /// <summary>
        /// A null or empty string returns DateTime.MinValue. Otherwise the four exact formats are
        /// tried with the invariant culture (ISO date with seconds, with minutes, or date only, and
        /// a dotted day-first form with seconds), and then a culture-dependent general parse.
        /// </summary>
        private DateTime ConvertToSqlDate(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return DateTime.MinValue;
            }

            string[] formats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "dd.MM.yyyy HH:mm:ss", "yyyy-MM-dd" };

            DateTime date;
            var parsed = DateTime.TryParseExact(
                str,
                formats, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out date);

            // in case if we failed to parse str in any of formats above, try to parse with defauilt converter
            if (!parsed)
            {
                // The result of TryParse is ignored. If this parse also fails, date is left at
                // default(DateTime), which equals DateTime.MinValue, so an unreadable string gives
                // the same value as an empty one.
                DateTime.TryParse(str, out date);
            }

            var result = date;

            return result;
        }

        private async Task<EquipmentHistoryData<T>> GetEquipmentHistoryAsync<T>(
            int installationId, int dataType, int orderId, int checklistId,
            int checklistTypeId, bool forceReload = false)
            where T : BaseHistoryModel
        {
            // List types resolve to 0, so only the report and checklist-data types get per-item
            // cache entries.
            var secondaryId = GetSecondaryId(dataType, checklistId, checklistTypeId, orderId);

            // One stored document per (installation, secondary id, data type); the create and
            // update branches below keep that key unchanged.
            var offlineDocument = _offlineDocumentRepository.FirstOrDefault(
                document =>
                    document.FR_Record == installationId &&
                    document.FR_SecondaryRecord == secondaryId &&
                    document.DataType == dataType);

            T historyData;
            DateTime syncDateTime;

            // A forced reload still reuses the found document, which is updated in place instead
            // of duplicated.
            if (offlineDocument == null
                || forceReload)
            {
                var rawXml =
                     await _syncHelper.GetEquipmentHistoryAsync(installationId, dataType, orderId, checklistId, checklistTypeId);

                historyData = XmlParser.Parse<T>(rawXml);

                // Local time at download; callers receive it as the sync time.
                syncDateTime = DateTime.Now;

                // Throwing here happens before any write, so an existing cached document keeps its
                // previous content.
                if (historyData.Error)
                {
                    throw new HistoryDataRetrievingException(historyData.ErrorMessage);
                }

                // Responses without data are not stored. With no cached copy, the next call
                // downloads again; with a cached copy, the old XML stays while the empty result is
                // returned with the new time.
                if (historyData.HasData)
                {
                    if (offlineDocument != null)
                    {
                        offlineDocument.Content = rawXml;
                        offlineDocument.DateValue = syncDateTime;
                        _offlineDocumentRepository.Update(offlineDocument);
                    }
                    else
                    {
                        offlineDocument = new OfflineDocument
                        {
                            DateValue = syncDateTime,
                            Content = rawXml,
                            DataType = dataType,
                            FR_SecondaryRecord = secondaryId,
                            FR_Record = installationId
                        };
                        _offlineDocumentRepository.Create(offlineDocument);
                    }
                }
            }
            else
            {
                var rawXml = offlineDocument.Content;
                // Documents written by this method always have DateValue set, so Value is read
                // without a null check.
                syncDateTime = offlineDocument.DateValue.Value;
                // Stored content is reparsed on every call. It is not checked for Error here
                // because it was only stored after passing that check.
                historyData = XmlParser.Parse<T>(rawXml);
            }

            return new EquipmentHistoryData<T>(historyData, syncDateTime);
        }

        /// <summary>
        /// Example: ChecklistReport with checklistId 7 gives 7, and OrderReport with orderId 42
        /// gives 42. OrderList, DocumentList and the other list types give 0.
        /// </summary>
        private int GetSecondaryId(int dataType, int checklistId, int checklistTypeId, int orderId)
        {
            switch (dataType)
            {
                case HistoryDataTypes.ChecklistReport:
                    return checklistId;

                case HistoryDataTypes.ChecklistData:
                    return checklistTypeId;

                case HistoryDataTypes.OrderReport:
                case HistoryDataTypes.ServiceReport:
                    return orderId;

                default:
                    return default;
            }
        }

        /// <summary>
        /// Items are built before the clear below runs, so the returned list reflects the fresh
        /// download.
        /// </summary>
        public async Task<HistoryListItemsHolder<ChecklistListItemModel>> GetEquipmentHistoryChecklists(int installationId, bool needRefreshData = false)
        {
            var checklistHistory = await GetEquipmentHistoryAsync<ChecklistListHistoryModel>(installationId,
                HistoryDataTypes.ChecklistList, 0, 0, 0, needRefreshData);

            var items = checklistHistory.Data.Checklists?
                .Select(hCheck =>
                {
                    return BuildChecklistListItemModel(hCheck, installationId);
                }).ToList();

            var downloadOfflineDocument = new HistoryListItemsHolder<ChecklistListItemModel>(
                items, checklistHistory.SyncDateTime);


            if (checklistHistory.Data.HasData && needRefreshData)
            {
                // As in GetOrdersHistory, only a refresh that returned data clears the stored
                // historical checklists for this installation.
                _offlineDocumentRepository.ClearHistoricalChecklistsData(installationId);
            }

            return downloadOfflineDocument;
        }

        private ChecklistListItemModel BuildChecklistListItemModel(
            ChecklistListHistoryModel.HistoryChecklist historyChecklist, int installationId)
        {
            var result = new ChecklistListItemModel(historyChecklist);

            // A non-numeric or empty employee id leaves 0, which matches the current user only if
            // the settings id is also 0.
            int.TryParse(historyChecklist.AnsatteIdAns, out int checklistAnsatteIdAns);
            
            // Settings are read again for every checklist in the list.
            var settings = _settingsManager.GetSettings();

            bool signedByUser = settings.IdAns == checklistAnsatteIdAns;
            bool lockedByEmployee = !signedByUser;

            result.InstallationId = installationId;
            
            // Locked when someone other than the current user is the checklist's employee, unless
            // the user has the right to edit all checklists.
            result.IsLocked = lockedByEmployee && !settings.RettigheterFlags.EndreAlleSjekklister;

            // Counts as signed when there is a signature date, or when a customer-signature none
            // reason greater than 0 is recorded.
            result.IsSigned = historyChecklist.SignatureDate != default ||
                historyChecklist.SluttRegKundeSignaturNoneReason > 0;

            result.Title = DateHelper.GetDateStringWithOptionalYear(historyChecklist.ChecklistDateValue) + " - " +
                historyChecklist.ChecklistDisplayName;

            // Example: display name "A" with type name "B" gives "B "; if both are "A", the prefix
            // is empty.
            var empTplName = historyChecklist.ChecklistDisplayName == historyChecklist.SluttkontrollTypeNavn ? "" : historyChecklist.SluttkontrollTypeNavn + " ";
            // The employee name is dropped when empty or when the current user signed, and
            // parenthesized only after a type prefix. For example, prefix "B " with employee "N"
            // gives "B (N)", and an empty prefix gives "N".
            var employeeDisplayName =
                string.IsNullOrEmpty(historyChecklist.AnsatteNavn) || signedByUser ? "" :
                string.IsNullOrEmpty(empTplName) ? historyChecklist.AnsatteNavn : $"({historyChecklist.AnsatteNavn})";
            
            result.EmployeeChecklistName = empTplName + employeeDisplayName;

            result.OrderName =
                !string.IsNullOrEmpty(historyChecklist.OrderCustomerName)
                    ? $"{historyChecklist.OrderBackofficeID} - {historyChecklist.OrderCustomerName}"
                    : historyChecklist.OrderBackofficeID;

            // Falls back to the client's signature date when SignatureDate is the default value.
            result.SignatureDateAsDateTime = historyChecklist.SignatureDate == default ?
                historyChecklist.ClientsSignatuteDate : 
                historyChecklist.SignatureDate;

            return result;
        }

        /// <summary>
        /// No reload flag is passed, so once a report with data is cached for this checklist id, it
        /// is always served from the cache here.
        /// </summary>
        public async Task<ChecklistReportHistoryModel> GetChecklistHistoryReport(int equipmentId, int checklistId)
        {
            var history = await GetEquipmentHistoryAsync<ChecklistReportHistoryModel>(equipmentId,
                HistoryDataTypes.ChecklistReport, 0, checklistId, 0);

            return history.Data;
        }

        public async Task<HistoryListItemsHolder<ChecklistListHistoryDataModel>> GetChecklistHistoryData(
            int equipmentId, int checklistTypeId, bool forceReload = false)
        {
            // Cached per checklist type, the same key that HasLocalChecklistHistoricalData checks.
            var history = await GetEquipmentHistoryAsync<ChecklistDataHistoryModel>(equipmentId,
                HistoryDataTypes.ChecklistData, 0, 0, checklistTypeId, forceReload);

            var items = history.Data.Checklists
                ?.Select(checklist => new ChecklistListHistoryDataModel(checklist)).ToList();

            return new HistoryListItemsHolder<ChecklistListHistoryDataModel>(items, history.SyncDateTime);
        }

        /// <summary>
        /// Checks only the offline store; no download is attempted.
        /// </summary>
        public bool HasLocalChecklistHistoricalData(int equipmentId, int checklistTypeId)
        {
            return HasLocalHistoricalData(HistoryDataTypes.ChecklistData, equipmentId, checklistTypeId);
        }

        /// <summary>
        /// Unlike the order and checklist lists, a refresh here does not clear any related stored
        /// data.
        /// </summary>
        public async Task<HistoryListItemsHolder<DocumentListItemModel>> GetEquipmentHistoryDocuments(
            int installationId, bool needRefreshData = false)
        {
            var documentHistoryResult = await GetEquipmentHistoryAsync<DocumentListHistoryModel>(installationId,
                HistoryDataTypes.DocumentList, 0, 0, 0, needRefreshData);

            var items = documentHistoryResult.Data.Documents?
                .Select(BuildDocumentListItemModel).ToList();

            var downloadOfflineDocument = new HistoryListItemsHolder<DocumentListItemModel>(
                items, documentHistoryResult.SyncDateTime);

            return downloadOfflineDocument;
        }

        private DocumentListItemModel BuildDocumentListItemModel(DocumentListHistoryModel.HistoryDocument historyDocument)
        {
            var result = new DocumentListItemModel(historyDocument);

            return result;
        }

        public async Task<OrderReportHistoryModel> GetOrderSummaryReport(int equipmentId, int orderId)
        {
            // orderId is both sent to the sync helper and used as the secondary cache key, so each
            // order's report is cached separately and never force-reloaded.
            var history = await GetEquipmentHistoryAsync<OrderReportHistoryModel>(equipmentId,
                 HistoryDataTypes.OrderReport, orderId, 0, 0);

            return history.Data;
        }

        public async Task<ServiceReportHistoryModel> GetServiceReport(int equipmentId, int orderId)
        {
            var history = await GetEquipmentHistoryAsync<ServiceReportHistoryModel>(equipmentId,
                 HistoryDataTypes.ServiceReport, orderId, 0, 0);

            return history.Data;
        }

        public async Task<HistoryListItemsHolder<ServiceTaskItemModel>> GetServiceTasksHistoryData(
            int installationId, bool forceReload = false)
        {
            var history = await GetEquipmentHistoryAsync<ServiceTasksDataHistoryModel>(installationId,
                HistoryDataTypes.ServiceTasksData, 0, 0, 0, forceReload);

            // Items are sorted newest first by Date.
            var items = history.Data.OrderTasks
                .Select(item => new ServiceTaskItemModel(item))
                .OrderByDescending(model => model.Date)
                .ToList();

            return new HistoryListItemsHolder<ServiceTaskItemModel>(items, history.SyncDateTime);
        }

        public bool HasLocalServiceTasksHistoricalData(int installationId)
        {
            return HasLocalHistoricalData(HistoryDataTypes.ServiceTasksData, installationId, 0);
        }

        /// <summary>
        /// Uses the same three-part key as GetEquipmentHistoryAsync, so true means a later
        /// non-forced call will read from the cache.
        /// </summary>
        private bool HasLocalHistoricalData(int dataType, int primaryid, int secondaryId)
        {
            var result = _offlineDocumentRepository.FirstOrDefault(document =>
                    document.FR_Record == primaryid &&
                    document.FR_SecondaryRecord == secondaryId &&
                    document.DataType == dataType) != null;

            return result;
        }
    }
}
