/*
 * Wraps the Plugin.Settings key-value store (CrossSettings.Current) in typed properties and
 * methods that hold the app's saved preferences: sync connection data, last-used selections,
 * per-screen list options, report and notification choices, travel-log and SMTP data, and reminder
 * state. Each member either uses one fixed string key or builds a key from a prefix plus a screen,
 * field, order or connection id. Values are converted to what the store can hold: enums as int,
 * dates as UTC through GetDateTime/SetDateTime, and lists as delimited strings or JSON. Some
 * properties keep a per-instance nullable cache that is filled on the first read and updated on
 * every write; the rest go to the store on each access. GenerateConfig uses reflection over these
 * same members, with FormatValue, to build a readable text dump of the settings.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Logging;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;
using DocumentSyncOperation = NorbeVio.Dal.Enums.DocumentSyncOperation;
using NorbeVio.Dal.Models;
using Newtonsoft.Json;
using Plugin.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace NorbeVio.Bll.SharedPreferences
{
    /// <summary>
    /// This is a simple helper class for reading/writing values using the Xamarin.Plugin.Settings plugin
    /// </summary>
    public class SharedPreferencesSettingsPlugin : ISharedPreferences
    {
        #region KEYS

        // Common

        private const string SettingUniqueApplicationGUID = "UniqueApplicationGUID";

        /// <summary>
        /// These strings are the keys actually saved on the device. If one is renamed, the value
        /// saved under the old name can no longer be reached, and the property falls back to its
        /// default.
        /// </summary>
        private const string SettingMainMenuItemsConfig = "MainMenuItemsConfig";

        private const string SettingShowMenuIndicators = "ShowMenuIndicators";

        private const string SettingSyncPassword = "SyncPassword";

        private const string SettingSyncIpAddress1 = "SyncIpAddress1";

        private const string SettingSyncPort1 = "SyncPort1";

        private const string SettingSyncIpAddress2 = "SyncIpAddress2";

        private const string SettingSyncPort2 = "SyncPort2";

        private const string SettingOrderListLastUsedOrderId = "OrderListLastUsedOrderId";

        /// <summary>
        /// The prefix keys are joined directly to a screen id with no separator. For example
        /// "SortingFieldPrefix" plus screen id "OrderList" gives "SortingFieldPrefixOrderList", so
        /// each screen keeps its own value under its own key.
        /// </summary>
        private const string SortingFieldPrefix = "SortingFieldPrefix";

        private const string SortingFieldPickerPrefix = "SortingFieldPickerPrefix";

        private const string SortingOrderPrefix = "SortingOrderPrefix";

        private const string SortingOrderPickerPrefix = "SortingOrderPickerPrefix";

        private const string ListSearchFilterBarSelectedButtonPrefix = "ListSearchFilterBarSelectedButtonPrefix";

        private const string GroupingFieldPrefix = "GroupingFieldPrefix";

        private const string MaterialsListOptionaContent = "MaterialsListOptionaContent";

        private const string MaterialsSearchListOption = "MaterialsSearchListOption";

        private const string SettingApplicationLanguage = "ApplicationLanguage";

        private const string SettingLastUsedStore = "LastUsedStore";

        private const string HnCLastUsedEquipment = "HnCLastUsedEquipment";

        private const string HnCLastUsedPurposes = "HnCLastUsedPurposes";

        private const string SettingsTraveLogTripsFailedToMarkAsUsed = "SettingsTraveLogTripsFailedToMarkAsUsed";

        private const string SettingLastUsedInstallation = "LastUsedInstallation";

        private const string SettingLastUsedInstallationOrder = "LastUsedInstallationOrder";

        // Synchronization

        private const string SettingsLastSynchronization = "LastSynchronizationDateTime";

        // Installations and Costs

        private const string SettingsHoursAndCostsUseDefaultStartFromPreviousStop = "SettingsHoursAndCostsUseDefaultStartFromPreviousStop";

        private const string SettingsNameChecklistsAutomaticallyWithTimestamp = "SettingsNameChecklistsAutomaticallyWithTimestamp";

        // Upgrades

        private const string SettingDbUpgradeForceSyncAllData = "SettingDbUpgradeForceSyncAllData";

        // Doucments

        private const string SettingNameLastUsedSyncDocumentOperation = "SettingNameLastUsedSyncDocumentOperation";

        private const string SettingNameCameraResolution = "CameraResolution";

        private const string SettingsLastUsedDateInHoursAndCosts = "SettingsLastUsedDateInHoursAndCosts";

        private const string SettingsLastUsedDateInHoursAndCostsOrderId = "SettingsLastUsedDateInHoursAndCostsOrderId";

        private const string SettingsLastUsedHoursAndCostsFinishDate = "SettingsLastUsedHoursAndCostsFinishDate";

        private const string SettingsLastClearDocumentsTempFolderDateTime = "SettingsLastClearDocumentsTempFolderDateTime";

        // Notifications

        private const string SettingsNotificationCalendarOrderTasks = "SettingsNotificationCalendarOrderTasks";

        private const string SettingsNotificationCalendarReminder = "SettingsNotificationCalendarReminder";

        private const string SettingsNotificationCalendarPersonalAppointments = "SettingsNotificationCalendarPersonalAppointments";

        private const string SettingsNotificationKeepAppointmentsDaysCount = "SettingsNotificationKeepAppointmentsDaysCount";

        private const string SettingsNotificationDisabledStartDate = "SettingsNotificationDisabledStartDate";

        private const string SettingsNotificationDisabledEndDate = "SettingsNotificationDisabledEndDate";

        private const string SettingsTimeInputRemindersDayReminderPostponedUntilTime = "SettingsTimeInputRemindersDayReminderPostponedUntilTime";
        private const string SettingsTimeInputRemindersWeekReminderPostponedUntilTime = "SettingsTimeInputRemindersWeekReminderPostponedUntilTime";
        private const string SettingsTimeInputRemindersDayReminderDisplayed = "SettingsTimeInputRemindersDayReminderDisplayed";
        private const string SettingsTimeInputRemindersWeekReminderDisplayed = "SettingsTimeInputRemindersWeekReminderDisplayed";

        private const string SettingsForcefullyLoggedOutCheckLastSync = "SettingsForcefullyLoggedOutCheckLastSync";

        // Reports

        private const string ReportSettingsHoursSummaryPeriod = "ReportSettingsHoursSummaryPeriod";

        private const string ReportSettingsTimersPeriod = "ReportSettingsTimersPeriod";

        private const string LastSelectedMapTypeKey = "LastSelectedMapType";

        private const string ReportSettingsShowOnlyDiscrepancies = "ReportSettingsShowOnlyDiscrepancies";

        private const string ReportSettingsShowActionPlan = "ReportSettingsShowActionPlan";

        private const string ReportSettingsShowTaskId = "ReportSettingsShowTaskId";

        private const string ShouldCollapseGroupsPrefix = "ShouldCollapseGroupsPrefix";

        // Equipement

        private const string LastUsedCategory = "LastUsedCategory";

        private const string LastUsedExtra1Category = "LastUsedExtra1Category";

        private const string LastUsedExtra2Category = "LastUsedExtra2Category";

        private const string LastUsedPersonInCharge = "LastUsedPersonInCharge";

        private const string SettingsLastUsedOrderIdWithKnownNumber = "SettingsLastUsedOrderIdWithKnownNumber";

        private const string SettingsLastUsedEquipmentTreeViewForNormal = "SettingsLastUsedEquipmentTreeViewForNormal";

        private const string SettingsLastUsedEquipmentTreeViewForPicker = "SettingsLastUsedEquipmentTreeViewForPicker";

        private const string SettingsLayoutMode = "SettingsLayoutMode";

        private static readonly string SettingDocumentListOrderLayoutMode = "DocumentListOrderLayoutMode";

        private const string SettingsEquipmentListFilterMyEquipment = "SettingsEquipmentListFilterMyEquipment";

        private static readonly string SettingDocumentListPersonalLayoutMode = "DocumentListPersonalLayoutMode";

        private static readonly string SettingDocumentListQuoteLayoutMode = "DocumentListQuoteLayoutMode";

        /// <summary>
        /// Public field ids. GetDefaultValueForInstallationListOption compares an option's FieldId
        /// against these, ignoring case, to decide which installation list fields are on when
        /// nothing is stored.
        /// </summary>
        public const string InstallationList_PlacedConst = "InstallationList_Placed";

        private const string LastUsedAbsenceOrder = "LastUsedAbsenceOrder";

        private const string LastUsedAbsenceCostElement = "LastUsedAbsenceCostElement";

        private const string TimeInputReminderDayNextId = "TimeInputReminderDayNextId";

        private const string TimeInputReminderWeekNextId = "TimeInputReminderWeekNextId";

        /// <summary>
        /// Upper bound for the HoursLastUsedPurposes list. AddToHoursLastUsedPurposes keeps only
        /// this many of the newest entries.
        /// </summary>
        private const int NumberOfLastUsedPurposes = 8;

        /// <summary>
        /// Upper bound for TraveLogTripsFailedToMarkAsUsed. AddToTraveLogTripsFailedToMarkAsUsed
        /// drops the oldest ids beyond this count.
        /// </summary>
        private const int NumberOfFailedTripsToRemember = 50;

        private const string SyncConfirmationNeededKey = "SyncConfirmationNeeded";

        private const string SettingsLastUsedMaterialItemGroupTypeId = "SettingsLastUsedMaterialItemGroupTypeId";

        private const string SettingsPictureSize = "SettingsPictureSize";

        private const string SettingsShowDoneEvents = "SettingsShowDoneEvents";

        private const string SettingsDismissedDoneEvents = "SettingsDismissedDoneEvents";

        private const string SettingsAskBeforeDownloadDocument = "SettingsAskBeforeDownloadDocument";

        /// <summary>
        /// The order id is appended to this prefix, so order 42 is stored under
        /// "LastSyncDateForOrderEventPrefix42". Each order gets its own date.
        /// </summary>
        private const string LastSyncDateForOrderEventPrefix = "LastSyncDateForOrderEventPrefix";

        private const string TravelLogTimeFrame = "TravelLogTimeFrame";

        private const string TravelLogUsedTrips = "TravelLogUsedTrips";

        private const string TravelLogUserKey = "TravelLogUserKey";

        private const string TravelLogPasswordKey = "TravelLogPasswordKey";

        private const string TravelLogCustomerIdKey = "TravelLogCustomerIdKey";

        private const string LastUsedSalaryCodeForTravelLogDistanceKey = "LastUsedSalaryCodeForTravelLogDistance";

        private const string NumberOfTripsWithoutPurposeKey = "NumberOfTripsWithoutPurpose";
        private const string LastTripsWithoutPurposeUpdateTimeKey = "LastTripsWithoutPurposeUpdateTime";

        private const string LastUsedSalaryCodeForTravelLogParkingKey = "LastUsedSalaryCodeForTravelLogParking";

        private const string LastUsedSalaryCodeForTravelLogTollRoadKey = "LastUsedSalaryCodeForTravelLogTollRoad";

        private const string LastUsedSalaryCodeForTravelLogFerryKey = "LastUsedSalaryCodeForTravelLogFerr";

        private const string LastUsedDistanceCalculationModeKey = "LastUsedDistanceCalculationMode";

        private const string LastUsedIsRoundTripCalculationKey = "LastUsedIsRoundTripCalculation";

        private const string LastUsedFeederCableListKey = "LastUsedFeederCableList";

        private const string LastUsedSupplierIdForPurchaseOrderKey = "LastUsedSupplierIdForPurchaseOrder";

        private const string LastUsedSupplierStoreIdForPurchaseOrderKey = "LastUsedSupplierStoreIdForPurchaseOrder";

        private const string LastSelectedSourceInMaterialSearchKey = "LastSelectedSourceInMaterialSearch";

        private const string IsUnlockedByTimerKey = "IsUnlockedByTimer";

        private const string LastFailedSyncDateTimeKey = "LastFailedSyncDateTime";

        private const string SyncRetryPostponeKey = "SyncRetryPostpone";

        private const string SyncFailedKey = "SyncFailed";

        private const string ShowTimeReminderSyncAlarmKey = "ShowTimeReminderSyncAlarm";

        private const string TimeReminderSyncAlarmLastDisplayDateKey = "TimeReminderSyncAlarmLastDisplayDate";

        /// <summary>
        /// Key holding the JSON text of the TimeInputReminders list.
        /// GetTimeInputRemindersStringForDebugging returns this raw text without parsing it.
        /// </summary>
        private const string TimeInputRemindersKey = "TimeInputRemindersList";

        // Global filters

        private const string IsPickerPrefilterEnabledEmployeeKey = "IsPickerPrefilterEnabledEmployee";

        private const string IsPickerPrefilterEnabledSupplierKey = "IsPickerPrefilterEnabledSupplier";

        // Grouping

        private const string LastUsedGroupingsOrderId = "LastUsedGroupingsOrderId";

        private const string LastUsedGrouping1 = "LastUsedGrouping1";

        private const string LastUsedGrouping2 = "LastUsedGrouping2";

        private const string LastUsedGrouping3 = "LastUsedGrouping3";

        /// <summary>
        /// More installation list field ids, used in the same case-insensitive comparisons as
        /// InstallationList_PlacedConst.
        /// </summary>
        public const string InstallationList_ServesConst = "InstallationList_Serves";

        public const string InstallationList_ModelConst = "InstallationList_Model";

        public const string InstallationList_SerialNoConst = "InstallationList_SerialNo";

        public const string InstallationList_ScanningValueConst = "InstallationList_ScanningValue";

        public const string InstallationList_CustomerAndAddressConst = "InstallationList_CustomerAndAddress";

        public const string InstallationList_WarrantyExpiresConst = "InstallationList_WarrantyExpires";

        public const string InstallationList_LastServiceDateConst = "InstallationList_LastServiceDate";

        public const string InstallationList_LastRepairDateConst = "InstallationList_LastRepairDate";

        private const string CalendarLocalIdKey = "CalendarLocalId";

        private const string LastUsedEventPostponeIdKey = "LastUsedEventPostponeId";

        /// <summary>
        /// The SMTP keys are instance readonly strings rather than constants. They are used as
        /// plain keys in the same way as the other settings.
        /// </summary>
        private readonly string _settingsIsSmtpClient = "_settingsIsSmtpClient";

        private readonly string _settingsIsSmtpDefaultCredentialsActive = "_settingsIsSmtpDefaultCredentialsActive";

        private readonly string _settingsIsSslEnabled = "_settingsIsSslEnabled";

        private readonly string _settingsSmtpMailAddress = "_settingsSmtpMailAddress";

        private readonly string _settingsSmtpUserId = "_settingsSmtpUserId";

        private readonly string _settingsSmtpPassword = "_settingsSmtpPassword";

        private readonly string _settingsSmtpAddress = "_settingsSmtpAddress";

        private readonly string _settingsSmtpPort = "_settingsSmtpPort";

        private const string IsLockedDocumentEditWarningDisabledKey = "IsLockedDocumentEditWarningDisabled";

        private const string LastUsedMyTaskOrder = "LastUsedMyTaskOrder";

        private const string MyTasksLastFiltersString = "MyTasksLastFiltersString";

        private const string LastUsedQuickList = "LastUsedQuickListId";

        private const string ForcefullyLoggedOut = "IsForcefullyLoggedOut";

        private const string ForcefullyLoggedOutWarningDisplayed = "IsForcefullyLoggedOutWarningDisplayed";

        private const string SettingsLastUsedPackageShowInPricelist = "SettingsLastUsedPackageShowInPricelist";

        /// <summary>
        /// Base of the composite key built by GetInstallationListOptionKey. The screen id and field
        /// id are appended to it.
        /// </summary>
        private const string SettingsInstallationListOptions = "SettingsInstallationListOptions";

        public static readonly string LastGpsPositionKey_Ts = "LastGpsPositionKey_Ts";

        public static readonly string LastGpsPositionKey_Lon = "LastGpsPositionKey_Lon";

        public static readonly string LastGpsPositionKey_Lat = "LastGpsPositionKey_Lat";

        public static readonly string LastOdometerValueKey = "LastOdometerValue";

        public static readonly string LastUsedSalaryCodeForTravelTimerKey = "LastUsedSalaryCodeForTravelTimer";

        public static readonly string LastUsedSalaryCodeForWorkTimerKey = "LastUsedSalaryCodeForWorkTimer";

        public static readonly string LastUsedSalaryCodeForBreakTimerKey = "LastUsedSalaryCodeForBreakTimer";

        public static readonly string LastUsedSalaryCodeForMileageTimerKey = "LastUsedSalaryCodeForMileageTimer";

        public static readonly string LastUsedIncomeCategoryForTravelTimerKey = "LastUsedIncomeCategoryForTravelTimer";

        public static readonly string LastUsedIncomeCategoryForWorkTimerKey = "LastUsedIncomeCategoryForWorkTimer";

        public static readonly string LastUsedIncomeCategoryForBreakTimerKey = "LastUsedIncomeCategoryForBreakTimer";

        public static readonly string LastUsedOrderIdForTimersKey = "LastUsedOrderIdForTimers";

        private static readonly string SettingsLastPurchaseOrderSendToId = "SettingsLastPurchaseOrderSendToId";

        private static readonly string SettingsLastPurchaseOrderSendingMethodId = "SettingsLastPurchaseOrderSendingMethodId";

        private static readonly string SettingsLastPurchaseOrderLabelMarking = "SettingsLastPurchaseOrderLabelMarking";

        private static readonly string SettingsLastPurchaseOrderMessageToCarrier = "SettingsLastPurchaseOrderMessageToCarrier";

        private static readonly string SettingsLastDeliveryMethodID = "SettingsLastDeliveryMethodID";

        private static readonly string SettingsLastDeliveryAddress_Address = "SettingsLastDeliveryAddress_Address";

        private static readonly string SettingsLastDeliveryAddress_StreetNumber = "SettingsLastDeliveryAddress_StreetNumber";

        private static readonly string SettingsLastDeliveryAddress_Address2 = "SettingsLastDeliveryAddress_Address2";

        private static readonly string SettingsLastDeliveryAddress_PostalCode = "SettingsLastDeliveryAddress_PostalCode";

        private static readonly string SettingsLastDeliveryAddress_Town = "SettingsLastDeliveryAddress_Town";

        private const string LastInstallationDetailsTabKey = "LastInstallationDetailsTab";

        private const string LastMyTasksTabKey = "LastInstallationDetailsTab";

        private const string LastMyTasksScheduleViewModeKey = "LastMyTasksScheduleViewMode";

        private const string MyTasksScheduleSnapTimeIntervalKey = "MyTasksScheduleSnapTimeIntervalKey";

        private const string MyTasksScheduleTimeIntervalKey = "MyTasksScheduleTimeIntervalKey";

        private const string MyTasksScheduleExternalCalendarsKey = "MyTasksScheduleExternalCalendarsKey";

        /// <summary>
        /// Id ranges for GetTimeInputReminderDayNextId and GetTimeInputReminderWeekNextId. The day
        /// range 100–900 and the week range 1000–1900 do not overlap, so a day reminder id never
        /// equals a week reminder id.
        /// </summary>
        private const int TimeInputReminderDayIdMin = 100;

        private const int TimeInputReminderDayIdMax = 900;

        private const int TimeInputReminderWeekIdMin = 1000;

        private const int TimeInputReminderWeekIdMax = 1900;

        #endregion KEYS

        /// <summary>
        /// These nullable caches use null to mean "not loaded yet". Each one is filled on the first
        /// get and overwritten on set, and later reads skip CrossSettings. A value written to the
        /// same key by another instance, or by a direct CrossSettings call, is not seen by this
        /// instance once its cache is filled.
        /// </summary>
        private string _uniqueApplicationGUID;
        private bool? _showMenuIndicators;
        /// <summary>
        /// Holds the deserialized menu configuration. It stays null while nothing is stored, so the
        /// getter checks the store again on every read until a config is written.
        /// </summary>
        private MenuItemVisibility[] _mainMenuItemConfigs;
        private string _syncPassword;
        private string _syncIpAddress1;
        private int? _syncPort1;
        private string _syncIpAddress2;
        private int? _syncPort2;
        private int? _orderListLastUsedOrderId;
        private string _applicationLanguage;
        private int? _lastUsedStore;
        private int? _hoursLastUsedEquipment;
        private int? _lastUsedEquipmentId;
        private int? _lastUsedEquipmentOrderId;
        /// <summary>
        /// The DateTime caches hold the UTC value exactly as stored. GetDateTime converts it to
        /// local time on every read, not once.
        /// </summary>
        private DateTime? _lastSynchronization;
        private DateTime? _lastUsedDateInHoursAndCosts;
        private DateTime? _lastUsedHoursAndCostsFinishDate;
        private DateTime? _lastClearDocumentsTempFolderDateTime;
        private DateTime? _syncFailedNotificationTimeStart;
        private DateTime? _timeReminderSyncAlarmLastDisplayDate;
        private DateTime? _timeInputRemindersDayPostponedUntilTime;
        private DateTime? _forcefullyLoggedOutCheckLastSync;
        private DateTime? _timeInputRemindersWeekPostponedUntilTime;
        private DateTime? _timeInputRemindersDayReminderDisplayed;
        private DateTime? _timeInputRemindersWeekReminderDisplayed;
        private DateTime? _lastTripsWithoutPurposeUpdateTime;
        private DateTime? _notificationDisabledStartDate;
        private DateTime? _notificationDisabledEndDate;

        #region Config

        /// <summary>
        /// Builds one "Name: value" line per setting. It first walks every property declared on
        /// this class, then every parameterless method whose name starts with "Get", dropping that
        /// prefix. For example, GetLastUsedFeederCableList becomes "LastUsedFeederCableList: [a,
        /// b]". Only members declared on this type are included; inherited ones are not.
        /// </summary>
        public string GenerateConfig()
        {
            var sb = new StringBuilder();

            var ti = GetType().GetTypeInfo();

            // DeclaredProperties also includes non-public properties. Each getter is actually run,
            // so the normal read effects happen here too. For example, UniqueApplicationGUID is
            // created and stored if it does not exist yet.
            foreach (var pi in ti.DeclaredProperties)
            {
                // Attribute equality compares the attribute type and its field values.
                // IgnoreDataMemberAttribute has no fields, so any instance equals this new one.
                // Properties marked with it, such as SyncPassword, TravelLogPassword and
                // SmtpPassword, are therefore left out of the dump.
                if (!pi.GetCustomAttributes().Contains(new IgnoreDataMemberAttribute()))
                {
                    sb.Append(pi.Name + ": " + FormatValue(pi.GetValue(this))).Append(Environment.NewLine);
                }
            }

            // Property accessors are compiled as methods named get_X. The case-sensitive "Get"
            // test does not match them, so properties are not listed a second time in this loop.
            foreach (var getMethod in ti.DeclaredMethods.Where(m => m.GetParameters().Length == 0 && m.Name.StartsWith("Get")))
            {
                // Substring(3) removes the three-letter "Get" prefix, so the line label matches
                // how the property lines are named.
                sb.Append(getMethod.Name.Substring(3) + ": " + FormatValue(getMethod.Invoke(this, null)))
                    .Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        #endregion Config

        #region Common

        /// <summary>
        /// Creates a per-installation id once and keeps it. The getter checks the cache, then the
        /// store. If neither holds a non-empty value, it makes a new Guid string in curly braces
        /// and saves it at once, so later instances and app restarts get the same value.
        /// </summary>
        public string UniqueApplicationGUID
        {
            get
            {
                if (!string.IsNullOrEmpty(_uniqueApplicationGUID))
                    return _uniqueApplicationGUID;

                _uniqueApplicationGUID = CrossSettings.Current.GetValueOrDefault(SettingUniqueApplicationGUID, null);

                if (string.IsNullOrEmpty(_uniqueApplicationGUID))
                {
                    // In the interpolated string, "{{" and "}}" produce literal braces around the
                    // Guid text, so the stored value starts with '{' and ends with '}'.
                    _uniqueApplicationGUID = $"{{{Guid.NewGuid().ToString()}}}";
                    CrossSettings.Current.AddOrUpdateValue(SettingUniqueApplicationGUID, _uniqueApplicationGUID);
                }

                return _uniqueApplicationGUID;
            }
        }

        #endregion Common

        #region Synchronization

        public DateTime LastSynchronization
        {
            // Stored in UTC and returned as local time. DateTime.MinValue means nothing has been
            // stored.
            get => GetDateTime(SettingsLastSynchronization, ref _lastSynchronization);

            set => SetDateTime(SettingsLastSynchronization, ref _lastSynchronization, value);
        }

        public bool ShowMenuIndicators
        { 
            // Returns true when nothing is stored. The value read the first time is cached as a
            // bool? and reused after that.
            get => _showMenuIndicators ?? (_showMenuIndicators = CrossSettings.Current.GetValueOrDefault(SettingShowMenuIndicators, true)).Value;
          
            set
            {
                // The write is skipped when the new value equals the cached one. If the property
                // was never read, the cache is null, so the first set always writes.
                if (_showMenuIndicators == value)
                    return;

                CrossSettings.Current.AddOrUpdateValue(SettingShowMenuIndicators, (_showMenuIndicators = value).Value);
            }
        }

        /// <summary>
        /// IgnoreDataMember keeps the password out of GenerateConfig output.
        /// </summary>
        [IgnoreDataMember]
        public string SyncPassword
        {
            // Returns an empty string when nothing is stored. Like ShowMenuIndicators, the setter
            // writes only when the value differs from the cache.
            get => _syncPassword ?? (_syncPassword = CrossSettings.Current.GetValueOrDefault(SettingSyncPassword, ""));

            set
            {
                if (_syncPassword == value)
                    return;

                CrossSettings.Current.AddOrUpdateValue(SettingSyncPassword, _syncPassword = value);
            }
        }

        public string SyncIpAddress1
        {
            // Returns an empty string when nothing is stored. The assignment inside the call
            // updates the cache and the store in one step. If null is set, the next get reads the
            // store again, because `??` treats a null cache as not loaded.
            get => _syncIpAddress1 ?? (_syncIpAddress1 = CrossSettings.Current.GetValueOrDefault(SettingSyncIpAddress1, ""));

            set => CrossSettings.Current.AddOrUpdateValue(SettingSyncIpAddress1, _syncIpAddress1 = value);
        }

        public string SyncIpAddress2
        {
            get => _syncIpAddress2 ?? (_syncIpAddress2 = CrossSettings.Current.GetValueOrDefault(SettingSyncIpAddress2, ""));

            set => CrossSettings.Current.AddOrUpdateValue(SettingSyncIpAddress2, _syncIpAddress2 = value);
        }

        public int SyncPort1
        {
            // Both ports default to 1300 when nothing is stored. The value is cached after the
            // first read.
            get => _syncPort1 ?? (_syncPort1 = CrossSettings.Current.GetValueOrDefault(SettingSyncPort1, 1300)).Value;

            set => CrossSettings.Current.AddOrUpdateValue(SettingSyncPort1, (_syncPort1 = value).Value);
        }

        public int SyncPort2
        {
            get => _syncPort2 ?? (_syncPort2 = CrossSettings.Current.GetValueOrDefault(SettingSyncPort2, 1300)).Value;

            set => CrossSettings.Current.AddOrUpdateValue(SettingSyncPort2, (_syncPort2 = value).Value);
        }

        /// <summary>
        /// Returns 0 when nothing is stored. Cached like the other nullable-backed ints.
        /// </summary>
        public int OrderListLastUsedOrderId
        {
            get => _orderListLastUsedOrderId ?? (_orderListLastUsedOrderId = CrossSettings.Current.GetValueOrDefault(SettingOrderListLastUsedOrderId, 0)).Value;

            set => CrossSettings.Current.AddOrUpdateValue(SettingOrderListLastUsedOrderId, (_orderListLastUsedOrderId = value).Value);
        }

        public int LastUsedStoreId
        {
            get => _lastUsedStore ?? (_lastUsedStore = CrossSettings.Current.GetValueOrDefault(SettingLastUsedStore, 0)).Value;

            set => CrossSettings.Current.AddOrUpdateValue(SettingLastUsedStore, (_lastUsedStore = value).Value);
        }

        public int HoursLastUsedEquipmentId
        {
            get => _hoursLastUsedEquipment ?? (_hoursLastUsedEquipment = CrossSettings.Current.GetValueOrDefault(HnCLastUsedEquipment, 0)).Value;

            set => CrossSettings.Current.AddOrUpdateValue(HnCLastUsedEquipment, (_hoursLastUsedEquipment = value).Value);
        }

        /// <summary>
        /// Not cached. Each read splits the semicolon-joined string into a new list, so callers can
        /// change the result without changing what is stored. A purpose that itself contains ';'
        /// comes back as several entries. Any failure is logged and gives an empty list.
        /// </summary>
        public List<string> HoursLastUsedPurposes
        {
            get
            {
                try
                {
                    var purposes = CrossSettings.Current.GetValueOrDefault(HnCLastUsedPurposes, null);
                    return string.IsNullOrEmpty(purposes)
                        ? new List<string>()
                        : purposes.Split(';').ToList();
                }
                catch (Exception ex)
                {
                    Logger.Warning("HoursLastUsedPurposes failed", ex);
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Keeps a short list of recently used purposes, newest last. Empty input is ignored, and
        /// so is any purpose already present when compared after trimming and ignoring case. The
        /// new text is stored as given, without trimming.
        /// </summary>
        public void AddToHoursLastUsedPurposes(string purpose)
        {
            try
            {
                var purposes = HoursLastUsedPurposes;
                if (string.IsNullOrEmpty(purpose) || purposes.Any(item => item.Trim().Equals(purpose.Trim(), StringComparison.OrdinalIgnoreCase)))
                    return;

                purposes.Add(purpose);
                // This keeps only the newest NumberOfLastUsedPurposes entries. Example: 8 stored
                // plus 1 new makes 9, and Skip(1) drops the oldest. With 3 entries, 3 − 8 = −5, so
                // Math.Max turns it into Skip(0) and all 3 are kept.
                purposes = purposes.Skip(Math.Max(0, purposes.Count - NumberOfLastUsedPurposes)).ToList();

                var strFailedTrips = string.Join(";", purposes);
                CrossSettings.Current.AddOrUpdateValue(HnCLastUsedPurposes, strFailedTrips);
            }
            catch (Exception ex)
            {
                Logger.Warning("AddToHoursLastUsedPurposes failed", ex);
            }
        }

        /// <summary>
        /// Trip ids are stored as one semicolon-joined string of longs. If any part fails
        /// Int64.Parse, the whole list is dropped: a warning is logged and an empty list is
        /// returned.
        /// </summary>
        public List<long> TraveLogTripsFailedToMarkAsUsed
        {
            get
            {
                try
                {
                    var failedTrips = CrossSettings.Current.GetValueOrDefault(SettingsTraveLogTripsFailedToMarkAsUsed, null);
                    return string.IsNullOrEmpty(failedTrips)
                        ? new List<long>()
                        : failedTrips.Split(';').Select(item => Int64.Parse(item)).ToList();
                }
                catch (Exception ex)
                {
                    Logger.Warning("TraveLogTripsFailedToMarkAsUsed failed", ex);
                    return new List<long>();
                }
            }
        }

        /// <summary>
        /// Appends the id without checking for duplicates, then keeps the newest
        /// NumberOfFailedTripsToRemember entries. Example: 50 stored plus 1 new makes 51, and
        /// Skip(1) drops the oldest. If the stored value can't be parsed, the getter returns an
        /// empty list, so this write replaces it with just the new id.
        /// </summary>
        public void AddToTraveLogTripsFailedToMarkAsUsed(long tripId)
        {
            try
            {
                var failedTrips = TraveLogTripsFailedToMarkAsUsed;
                failedTrips.Add(tripId);
                failedTrips = failedTrips.Skip(Math.Max(0, failedTrips.Count - NumberOfFailedTripsToRemember)).ToList();

                var strFailedTrips = string.Join(";", failedTrips.Select(item => item.ToString()));
                CrossSettings.Current.AddOrUpdateValue(SettingsTraveLogTripsFailedToMarkAsUsed, strFailedTrips);
            }
            catch (Exception ex)
            {
                Logger.Warning("AddToTraveLogTripsFailedToMarkAsUsed failed", ex);
            }
        }

        /// <summary>
        /// Saved as JSON through DataContractJsonSerializer, not the Newtonsoft serializer used by
        /// the other JSON settings. The stored text must therefore match the MenuItemVisibility
        /// data contract. When nothing is stored, the getter returns null and caches nothing.
        /// </summary>
        public MenuItemVisibility[] MainMenuItemsConfig
        {
            get
            {
                if (_mainMenuItemConfigs == null)
                {
                    var menuItemJson = CrossSettings.Current.GetValueOrDefault(SettingMainMenuItemsConfig, "");

                    // An empty string marks a config that was never written. Returning here leaves
                    // the cache null, so the next read tries the store again.
                    if (menuItemJson == "")
                        return null;

                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(menuItemJson)))
                    {
                        var deserializer = new DataContractJsonSerializer(typeof(MenuItemVisibility[]));

                        _mainMenuItemConfigs = (MenuItemVisibility[])deserializer.ReadObject(stream);
                    }
                }

                return _mainMenuItemConfigs;
            }
            set
            {
                // The cache is set before writing, so the getter returns this same array instance
                // afterwards, without a serialize/deserialize round-trip.
                _mainMenuItemConfigs = value;

                using (var stream = new MemoryStream())
                {
                    var serializer = new DataContractJsonSerializer(typeof(MenuItemVisibility[]));

                    serializer.WriteObject(stream, value);

                    // ToArray copies all written bytes no matter where the stream position is, so
                    // no rewind is needed before decoding the UTF-8 text.
                    var buffer = stream.ToArray();

                    var json = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                    CrossSettings.Current.AddOrUpdateValue(SettingMainMenuItemsConfig, json);
                }
            }
        }

        public string ApplicationLanguage
        {
            // Defaults to null. A null result leaves the cache empty, so reads go back to the
            // store until a language is set.
            get => _applicationLanguage ?? (_applicationLanguage = CrossSettings.Current.GetValueOrDefault(SettingApplicationLanguage, null));
            set => CrossSettings.Current.AddOrUpdateValue(SettingApplicationLanguage, _applicationLanguage = value);
        }

        /// <summary>
        /// Combines two values stored separately, the equipment id and the order id, into one
        /// model. Each has its own cache, and either one is 0 when nothing is stored.
        /// </summary>
        public LastUsedEquipmentModel LastUsedEquipmentId
        {
            get
            {
                var equipmentId = _lastUsedEquipmentId ?? (_lastUsedEquipmentId = CrossSettings.Current.GetValueOrDefault(SettingLastUsedInstallation, 0)).Value;
                var orderId = _lastUsedEquipmentOrderId ?? (_lastUsedEquipmentOrderId = CrossSettings.Current.GetValueOrDefault(SettingLastUsedInstallationOrder, 0)).Value;

                return new LastUsedEquipmentModel(equipmentId, orderId);
            }
            set
            {
                // Both keys are written one after the other, and both caches are updated. A null
                // value throws on the first line, before anything is written.
                CrossSettings.Current.AddOrUpdateValue(SettingLastUsedInstallation, (_lastUsedEquipmentId = value.EquipmentId).Value);
                CrossSettings.Current.AddOrUpdateValue(SettingLastUsedInstallationOrder, (_lastUsedEquipmentOrderId = value.OrderId).Value);
            }
        }

        /// <summary>
        /// Not cached. The order id and three groupings are read from four separate keys on each
        /// get, with 0 and empty strings when nothing is stored. The setter writes the four keys
        /// one by one.
        /// </summary>
        public LastUsedGroupingValuesForOrder LastUsedGroupingValuesForOrder
        {
            get => new LastUsedGroupingValuesForOrder(
                    CrossSettings.Current.GetValueOrDefault(LastUsedGroupingsOrderId, 0),
                    CrossSettings.Current.GetValueOrDefault(LastUsedGrouping1, ""),
                    CrossSettings.Current.GetValueOrDefault(LastUsedGrouping2, ""),
                    CrossSettings.Current.GetValueOrDefault(LastUsedGrouping3, ""));
            set
            {
                CrossSettings.Current.AddOrUpdateValue(LastUsedGroupingsOrderId, value.OrderId);
                CrossSettings.Current.AddOrUpdateValue(LastUsedGrouping1, value.Grouping1);
                CrossSettings.Current.AddOrUpdateValue(LastUsedGrouping2, value.Grouping2);
                CrossSettings.Current.AddOrUpdateValue(LastUsedGrouping3, value.Grouping3);
            }
        }

        /// <summary>
        /// Builds a per-screen, per-field key. For example, ScreenId "InstallationListViewModel"
        /// and FieldId "InstallationList_Model" give "SettingsInstallationListOptions -
        /// InstallationListViewModel - InstallationList_Model". A null model, or an empty screen id
        /// or field id, returns null. The ids are used as given, so keys differ by case even though
        /// the defaults ignore case.
        /// </summary>
        private string GetInstallationListOptionKey(InstallationListOptionsSavingModel value)
        {
            if (value == null || string.IsNullOrEmpty(value.ScreenId) || string.IsNullOrEmpty(value.FieldId))
                return null;

            return $"{SettingsInstallationListOptions} - {value.ScreenId} - {value.FieldId}";
        }

        /// <summary>
        /// When no key can be built, the value is not saved and no error is raised.
        /// </summary>
        public void SetInstallationListOption(InstallationListOptionsSavingModel value)
        {
            var key = GetInstallationListOptionKey(value);

            if (!string.IsNullOrEmpty(key))
                CrossSettings.Current.AddOrUpdateValue(key, value.Value);
        }

        /// <summary>
        /// Chooses the value used when nothing is stored for an option. Each known screen turns on
        /// a fixed set of fields, and any other screen or field gives false. ScreenId and FieldId
        /// must be non-null; the only caller checks this through the key.
        /// </summary>
        private bool GetDefaultValueForInstallationListOption(InstallationListOptionsSavingModel value)
        {
            if (value.ScreenId.Equals("InstallationListViewModel", StringComparison.OrdinalIgnoreCase))
            {
                return value.FieldId.Equals(InstallationList_SerialNoConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_ScanningValueConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_CustomerAndAddressConst, StringComparison.OrdinalIgnoreCase);
            }
            else if (value.ScreenId.Equals("InstallationListViewModel_OrderInstallations", StringComparison.OrdinalIgnoreCase))
            {
                return value.FieldId.Equals(InstallationList_SerialNoConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_ScanningValueConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_LastRepairDateConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_LastServiceDateConst, StringComparison.OrdinalIgnoreCase);
            }
            else if (value.ScreenId.Equals("InstallationListViewModel_ServiceTasksInstallations", StringComparison.OrdinalIgnoreCase))
            {
                return value.FieldId.Equals(InstallationList_SerialNoConst, StringComparison.OrdinalIgnoreCase) ||
                       value.FieldId.Equals(InstallationList_ScanningValueConst, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        public bool GetInstallationListOption(InstallationListOptionsSavingModel value)
        {
            var key = GetInstallationListOptionKey(value);
            // The `&&` short-circuits when there is no key. The default lookup is then never
            // evaluated, which would dereference a null value, and the result is false. Example:
            // screen "InstallationListViewModel_ServiceTasksInstallations" with field
            // "InstallationList_SerialNo" and nothing stored returns true.
            var result = !string.IsNullOrEmpty(key) && CrossSettings.Current.GetValueOrDefault(key, GetDefaultValueForInstallationListOption(value));

            return result;
        }

        public InstallationDetailsTabs LastInstallationDetailsTab
        {
            // The enum is stored as its int value, and 0 is returned when nothing is stored.
            // Changing the enum's numbers changes how saved values are read back.
            get => (InstallationDetailsTabs)CrossSettings.Current.GetValueOrDefault(LastInstallationDetailsTabKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastInstallationDetailsTabKey, (int)value);
        }

        /// <summary>
        /// Stored per screen under the prefix plus screenId. The caller's default is used until
        /// something is saved. The cast does not check that the stored int is a defined enum
        /// member.
        /// </summary>
        public SortingFieldId GetSortingField(string screenId, SortingFieldId defaultSortingField)
        {
            return (SortingFieldId)CrossSettings.Current.GetValueOrDefault($"{SortingFieldPrefix}{screenId}", (int)defaultSortingField);
        }

        public void SetSortingField(string screenId, SortingFieldId sortingField)
        {
            CrossSettings.Current.AddOrUpdateValue($"{SortingFieldPrefix}{screenId}", (int)sortingField);
        }

        public SortingOrder GetSortingOrder(string screenId, SortingOrder defaultSortingOrder)
        {
            return (SortingOrder)CrossSettings.Current.GetValueOrDefault($"{SortingOrderPrefix}{screenId}", (int)defaultSortingOrder);
        }

        public void SetSortingOrder(string screenId, SortingOrder sortingOrder)
        {
            CrossSettings.Current.AddOrUpdateValue($"{SortingOrderPrefix}{screenId}", (int)sortingOrder);
        }

        /// <summary>
        /// The picker's sorting field is stored as free text rather than an enum, with an empty
        /// string when nothing is stored.
        /// </summary>
        public string GetSortingFieldPicker(string screenId)
        {
            return CrossSettings.Current.GetValueOrDefault($"{SortingFieldPickerPrefix}{screenId}", "");
        }

        public void SetSortingFieldPicker(string screenId, string sortingField)
        {
            CrossSettings.Current.AddOrUpdateValue($"{SortingFieldPickerPrefix}{screenId}", sortingField);
        }

        public SortingOrder GetSortingOrderPicker(string screenId, SortingOrder defaultSortingOrder)
        {
            return (SortingOrder)CrossSettings.Current.GetValueOrDefault($"{SortingOrderPickerPrefix}{screenId}", (int)defaultSortingOrder);
        }

        public void SetSortingOrderPicker(string screenId, SortingOrder sortingOrder)
        {
            CrossSettings.Current.AddOrUpdateValue($"{SortingOrderPickerPrefix}{screenId}", (int)sortingOrder);
        }

        /// <summary>
        /// A single app-wide key, not one per screen. The enum is stored as int, with 0 when
        /// nothing is stored.
        /// </summary>
        public MaterialsListOptionalContent GetMaterialsListOptionalField()
        {
            return (MaterialsListOptionalContent)CrossSettings.Current.GetValueOrDefault(MaterialsListOptionaContent, 0);
        }

        public void SetMaterialsListOptionalField(MaterialsListOptionalContent optionalContent)
        {
            CrossSettings.Current.AddOrUpdateValue(MaterialsListOptionaContent, (int)optionalContent);
        }

        /// <summary>
        /// Stored per screen as the enum's int value. The caller supplies the default.
        /// </summary>
        public ListSearchFilterBarSelectedButton GetListSearchFilterBarSelectedButton(string screenId, ListSearchFilterBarSelectedButton defaultValue)
        {
            return (ListSearchFilterBarSelectedButton)CrossSettings.Current.GetValueOrDefault($"{ListSearchFilterBarSelectedButtonPrefix}{screenId}", (int)defaultValue);
        }

        public void SetListSearchFilterBarSelectedButton(string screenId, ListSearchFilterBarSelectedButton value)
        {
            CrossSettings.Current.AddOrUpdateValue($"{ListSearchFilterBarSelectedButtonPrefix}{screenId}", (int)value);
        }

        /// <summary>
        /// Stored per screen as the enum's int value. The caller supplies the default.
        /// </summary>
        public GroupingFieldId GetGroupingField(string screenId, GroupingFieldId defaultGroupingField)
        {
            return (GroupingFieldId)CrossSettings.Current.GetValueOrDefault($"{GroupingFieldPrefix}{screenId}", (int)defaultGroupingField);
        }

        public void SetGroupingField(string screenId, GroupingFieldId groupingFieldId)
        {
            CrossSettings.Current.AddOrUpdateValue($"{GroupingFieldPrefix}{screenId}", (int)groupingFieldId);
        }

        /// <summary>
        /// A single app-wide key. The enum is stored as int, with 0 when nothing is stored.
        /// </summary>
        public MaterialSearchListOption GetMaterialSearchListOption()
        {
            var key = MaterialsSearchListOption;
            return (MaterialSearchListOption)CrossSettings.Current.GetValueOrDefault(key, 0);
        }

        public void SetMaterialSearchListOption(MaterialSearchListOption value)
        {
            var key = MaterialsSearchListOption;
            CrossSettings.Current.AddOrUpdateValue(key, (int)value);
        }

        #endregion Synchronization

        #region Installations and Costs

        /// <summary>
        /// Not cached. Each access reads or writes the store directly, with false when nothing is
        /// stored.
        /// </summary>
        public bool UseDefaultStartFromPreviousStop
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsHoursAndCostsUseDefaultStartFromPreviousStop, false);

            set => CrossSettings.Current.AddOrUpdateValue(SettingsHoursAndCostsUseDefaultStartFromPreviousStop, value);
        }

        public bool NameChecklistWithTimestamp
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsNameChecklistsAutomaticallyWithTimestamp, false);

            set => CrossSettings.Current.AddOrUpdateValue(SettingsNameChecklistsAutomaticallyWithTimestamp, value);
        }

        public bool DbUpgradeForceSyncAllData
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingDbUpgradeForceSyncAllData, false);
            set => CrossSettings.Current.AddOrUpdateValue(SettingDbUpgradeForceSyncAllData, value);
        }

        #endregion Installations and Costs

        #region Documents

        /// <summary>
        /// The using alias at the top makes this the Dal enum. It is stored as int, with 0 when
        /// nothing is stored.
        /// </summary>
        public DocumentSyncOperation LastUsedSyncDocumentOperation
        {
            get => (DocumentSyncOperation)CrossSettings.Current.GetValueOrDefault(SettingNameLastUsedSyncDocumentOperation, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingNameLastUsedSyncDocumentOperation, (int)value);
        }

        public CameraTargetResolution CameraResolution
        {
            // Stored as a long rather than an int, so the enum's values must fit in long. The long
            // literal is returned, cast to the enum, when nothing is stored.
            get => (CameraTargetResolution)CrossSettings.Current.GetValueOrDefault(SettingNameCameraResolution, 640000000480L);
            set => CrossSettings.Current.AddOrUpdateValue(SettingNameCameraResolution, (long)value);
        }

        /// <summary>
        /// Uses the shared UTC/local date helpers. DateTime.MinValue means nothing has been stored.
        /// </summary>
        public DateTime LastUsedDateInHoursAndCosts
        {
            get => GetDateTime(SettingsLastUsedDateInHoursAndCosts, ref _lastUsedDateInHoursAndCosts);

            set => SetDateTime(SettingsLastUsedDateInHoursAndCosts, ref _lastUsedDateInHoursAndCosts, value);
        }

        /// <summary>
        /// Not cached. Returns 0 when nothing is stored.
        /// </summary>
        public int LastUsedDateInHoursAndCostsOrderId
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedDateInHoursAndCostsOrderId, 0);

            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedDateInHoursAndCostsOrderId, value);
        }

        public DateTime LastUsedHoursAndCostsFinishDate
        {
            get => GetDateTime(SettingsLastUsedHoursAndCostsFinishDate, ref _lastUsedHoursAndCostsFinishDate);

            set => SetDateTime(SettingsLastUsedHoursAndCostsFinishDate, ref _lastUsedHoursAndCostsFinishDate, value);
        }

        public DateTime LastClearDocumentsTempFolderDateTime
        {
            get => GetDateTime(SettingsLastClearDocumentsTempFolderDateTime, ref _lastClearDocumentsTempFolderDateTime);

            set => SetDateTime(SettingsLastClearDocumentsTempFolderDateTime, ref _lastClearDocumentsTempFolderDateTime, value);
        }

        #endregion Documents

        #region Reports

        public HoursSummaryReportPeriod ReportHoursSummaryPeriod
        {
            // The defaults are the raw enum numbers 2 and 1. Renumbering these enums would change
            // which period is used when nothing is stored.
            get => (HoursSummaryReportPeriod)CrossSettings.Current.GetValueOrDefault(ReportSettingsHoursSummaryPeriod, 2);
            set => CrossSettings.Current.AddOrUpdateValue(ReportSettingsHoursSummaryPeriod, (int)value);
        }

        public TimersReportPeriod ReportTimersPeriod
        {
            get => (TimersReportPeriod)CrossSettings.Current.GetValueOrDefault(ReportSettingsTimersPeriod, 1);
            set => CrossSettings.Current.AddOrUpdateValue(ReportSettingsTimersPeriod, (int)value);
        }

        /// <summary>
        /// Stored per screen under the prefix plus screenId. Returns false when nothing is stored.
        /// </summary>
        public bool GetShouldCollapseGroups(string screenId)
        {
            return CrossSettings.Current.GetValueOrDefault($"{ShouldCollapseGroupsPrefix}{screenId}", false);
        }

        public void SetShouldCollapseGroups(string screenId, bool shouldCollapse)
        {
            CrossSettings.Current.AddOrUpdateValue($"{ShouldCollapseGroupsPrefix}{screenId}", shouldCollapse);
        }

        /// <summary>
        /// Stored as a plain int, with no enum cast. Returns 0 when nothing is stored.
        /// </summary>
        public int LastSelectedMapType
        {
            get => CrossSettings.Current.GetValueOrDefault(LastSelectedMapTypeKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastSelectedMapTypeKey, value);
        }

        public bool ReportShowOnlyDiscrepancies
        {
            get => CrossSettings.Current.GetValueOrDefault(ReportSettingsShowOnlyDiscrepancies, false);
            set => CrossSettings.Current.AddOrUpdateValue(ReportSettingsShowOnlyDiscrepancies, value);
        }

        public bool ReportShowTaskId
        {
            get => CrossSettings.Current.GetValueOrDefault(ReportSettingsShowTaskId, false);
            set => CrossSettings.Current.AddOrUpdateValue(ReportSettingsShowTaskId, value);
        }

        public bool ReportShowActionPlan
        {
            get => CrossSettings.Current.GetValueOrDefault(ReportSettingsShowActionPlan, false);
            set => CrossSettings.Current.AddOrUpdateValue(ReportSettingsShowActionPlan, value);
        }

        #endregion Reports

        #region Equipement

        public int LastUsedCategoryId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedCategory, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedCategory, value);
        }

        public int LastUsedExtra1CategoryId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedExtra1Category, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedExtra1Category, value);
        }

        public int LastUsedextra2CategoryId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedExtra2Category, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedExtra2Category, value);
        }

        public int LastUsedPersonInChargeId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedPersonInCharge, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedPersonInCharge, value);
        }

        public int LastUsedOrderIdWithKnownNumber
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedOrderIdWithKnownNumber, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedOrderIdWithKnownNumber, value);
        }

        public bool LastUsedEquipmentTreeViewForNormal
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedEquipmentTreeViewForNormal, false);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedEquipmentTreeViewForNormal, value);
        }

        public bool LastUsedEquipmentTreeViewForPicker
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedEquipmentTreeViewForPicker, false);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedEquipmentTreeViewForPicker, value);
        }

        public bool EquipmentListFilterMyEquipment
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsEquipmentListFilterMyEquipment, false);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsEquipmentListFilterMyEquipment, value);
        }

        /// <summary>
        /// The general layout and the three document list layouts (order, personal, quote) each use
        /// their own key. All are stored as int, with 0 when nothing is stored.
        /// </summary>
        public LayoutMode LayoutMode
        {
            get => (LayoutMode)CrossSettings.Current.GetValueOrDefault(SettingsLayoutMode, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLayoutMode, (int)value);
        }

        public DocumentListLayoutMode DocumentListOrderLayoutMode
        {
            get => (DocumentListLayoutMode)CrossSettings.Current.GetValueOrDefault(SettingDocumentListOrderLayoutMode, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingDocumentListOrderLayoutMode, (int)value);
        }

        public DocumentListLayoutMode DocumentListPersonalLayoutMode
        {
            get => (DocumentListLayoutMode)CrossSettings.Current.GetValueOrDefault(SettingDocumentListPersonalLayoutMode, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingDocumentListPersonalLayoutMode, (int)value);
        }

        public DocumentListLayoutMode DocumentListQuoteLayoutMode
        {
            get => (DocumentListLayoutMode)CrossSettings.Current.GetValueOrDefault(SettingDocumentListQuoteLayoutMode, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingDocumentListQuoteLayoutMode, (int)value);
        }

        #endregion Equipement

        #region Hours and costs

        public bool SyncConfirmationNeeded
        {
            get => CrossSettings.Current.GetValueOrDefault(SyncConfirmationNeededKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(SyncConfirmationNeededKey, value);
        }

        public int LastUsedAbsenceOrderId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedAbsenceOrder, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedAbsenceOrder, value);
        }

        public int LastUsedAbsenceCostElementId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedAbsenceCostElement, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedAbsenceCostElement, value);
        }

        public string PictureSize
        {
            // When nothing is stored, the default is the Key of the first entry in
            // PictureSize.DefaultPictureSizes, looked up on every read. That list must therefore
            // have at least one entry.
            get => CrossSettings.Current.GetValueOrDefault(SettingsPictureSize, NorbeVio.Bll.Models.PictureSize.DefaultPictureSizes[0].Key);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsPictureSize, value);
        }

        public int LastUsedMaterialItemGroupTypeId
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedMaterialItemGroupTypeId, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedMaterialItemGroupTypeId, value);
        }

        public TripRange TravelLogSelectedTimeFrame
        {
            get => (TripRange)CrossSettings.Current.GetValueOrDefault(TravelLogTimeFrame, 0);
            set => CrossSettings.Current.AddOrUpdateValue(TravelLogTimeFrame, (int)value);
        }

        public string TravelLogUser
        {
            get => CrossSettings.Current.GetValueOrDefault(TravelLogUserKey, null);
            set => CrossSettings.Current.AddOrUpdateValue(TravelLogUserKey, value);
        }

        /// <summary>
        /// IgnoreDataMember keeps this password out of GenerateConfig output.
        /// </summary>
        [IgnoreDataMember]
        public string TravelLogPassword
        {
            get => CrossSettings.Current.GetValueOrDefault(TravelLogPasswordKey, null);
            set => CrossSettings.Current.AddOrUpdateValue(TravelLogPasswordKey, value);
        }

        public long TravelLogCustomerId
        {
            // The 0L literal picks the long overload of the plugin call. Returns 0 when nothing is
            // stored.
            get => CrossSettings.Current.GetValueOrDefault(TravelLogCustomerIdKey, 0L);
            set => CrossSettings.Current.AddOrUpdateValue(TravelLogCustomerIdKey, value);
        }

        /// <summary>
        /// Only the stored user name is checked. The password is not consulted, so a user name
        /// alone is enough to return true.
        /// </summary>
        public bool HasTravelLogCredentials()
        {
            if (string.IsNullOrEmpty(TravelLogUser))
                return false;

            return true;
        }

        public bool ShowDoneEvents
        {
            // These three flags default to true when nothing is stored, unlike most booleans in
            // this class, which default to false.
            get => CrossSettings.Current.GetValueOrDefault(SettingsShowDoneEvents, true);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsShowDoneEvents, value);
        }

        public bool ShowDismissedEvents
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsDismissedDoneEvents, true);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsDismissedDoneEvents, value);
        }

        public bool AskBeforeDownloadDocument
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsAskBeforeDownloadDocument, true);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsAskBeforeDownloadDocument, value);
        }

        #endregion Hours and costs

        public bool SyncFailed
        {
            get => CrossSettings.Current.GetValueOrDefault(SyncFailedKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(SyncFailedKey, value);
        }

        public DateTime SyncFailedNotificationTimeStart
        {
            // This property's name differs from its key: the value is stored under
            // "LastFailedSyncDateTime", as UTC, through the date helpers.
            get => GetDateTime(LastFailedSyncDateTimeKey, ref _syncFailedNotificationTimeStart);
            set => SetDateTime(LastFailedSyncDateTimeKey, ref _syncFailedNotificationTimeStart, value);
        }

        public double SyncRetryPostponeMinutes
        {
            // Stored as a double. Returns 5 when nothing is stored.
            get => CrossSettings.Current.GetValueOrDefault(SyncRetryPostponeKey, 5d);
            set => CrossSettings.Current.AddOrUpdateValue(SyncRetryPostponeKey, value);
        }

        public bool ShowTimeReminderSyncAlarm
        {
            get => CrossSettings.Current.GetValueOrDefault(ShowTimeReminderSyncAlarmKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(ShowTimeReminderSyncAlarmKey, value);
        }

        public DateTime TimeReminderSyncAlarmLastDisplayDate
        {
            get => GetDateTime(TimeReminderSyncAlarmLastDisplayDateKey, ref _timeReminderSyncAlarmLastDisplayDate);
            set => SetDateTime(TimeReminderSyncAlarmLastDisplayDateKey, ref _timeReminderSyncAlarmLastDisplayDate, value);
        }

        public bool TravelLogShowsUsedTrips
        {
            get => CrossSettings.Current.GetValueOrDefault(TravelLogUsedTrips, false);
            set => CrossSettings.Current.AddOrUpdateValue(TravelLogUsedTrips, value);
        }

        public DateTime TimeInputRemindersDayReminderPostponedUntilTime
        {
            // Each postponed-until and displayed time has its own key and cache. All use the
            // UTC/local helpers, with DateTime.MinValue meaning nothing has been stored.
            get => GetDateTime(SettingsTimeInputRemindersDayReminderPostponedUntilTime, ref _timeInputRemindersDayPostponedUntilTime);

            set => SetDateTime(SettingsTimeInputRemindersDayReminderPostponedUntilTime, ref _timeInputRemindersDayPostponedUntilTime, value);
        }

        public DateTime ForcefullyLoggedOutCheckLastSync
        {
            get => GetDateTime(SettingsForcefullyLoggedOutCheckLastSync, ref _forcefullyLoggedOutCheckLastSync);

            set => SetDateTime(SettingsForcefullyLoggedOutCheckLastSync, ref _forcefullyLoggedOutCheckLastSync, value);
        }

        public DateTime TimeInputRemindersWeekReminderPostponedUntilTime
        {
            get => GetDateTime(SettingsTimeInputRemindersWeekReminderPostponedUntilTime, ref _timeInputRemindersWeekPostponedUntilTime);

            set => SetDateTime(SettingsTimeInputRemindersWeekReminderPostponedUntilTime, ref _timeInputRemindersWeekPostponedUntilTime, value);
        }

        public DateTime TimeInputRemindersDayReminderDisplayed
        {
            get => GetDateTime(SettingsTimeInputRemindersDayReminderDisplayed, ref _timeInputRemindersDayReminderDisplayed);

            set => SetDateTime(SettingsTimeInputRemindersDayReminderDisplayed, ref _timeInputRemindersDayReminderDisplayed, value);
        }

        public DateTime TimeInputRemindersWeekReminderDisplayed
        {
            get => GetDateTime(SettingsTimeInputRemindersWeekReminderDisplayed, ref _timeInputRemindersWeekReminderDisplayed);

            set => SetDateTime(SettingsTimeInputRemindersWeekReminderDisplayed, ref _timeInputRemindersWeekReminderDisplayed, value);
        }

        public string GetTimeInputRemindersStringForDebugging()
        {
            // Returns the raw JSON, or null when nothing is stored, with no parsing.
            return CrossSettings.Current.GetValueOrDefault(TimeInputRemindersKey, null);
        }

        /// <summary>
        /// Not cached. Each get deserializes a new list, so changes to the returned list are kept
        /// only if it is assigned back through the setter.
        /// </summary>
        public List<ReminderData> TimeInputReminders
        {
            get
            {
                // Serialization
                var remindersString = CrossSettings.Current.GetValueOrDefault(TimeInputRemindersKey, null);
                if (!string.IsNullOrEmpty(remindersString))
                {
                    // Null entries in the stored array are removed, so callers never get null
                    // reminders.
                    return JsonConvert.DeserializeObject<List<ReminderData>>(remindersString).Where(item => item != null).ToList();
                }

                return new List<ReminderData>();
            }

            set
            {
                // Serialization
                var remindersString = value != null ? JsonConvert.SerializeObject(value) : "";
                CrossSettings.Current.AddOrUpdateValue(TimeInputRemindersKey, remindersString);
            }
        }

        public bool IsPickerPrefilterEnabledEmployee
        {
            // Both picker prefilters default to true when nothing is stored.
            get => CrossSettings.Current.GetValueOrDefault(IsPickerPrefilterEnabledEmployeeKey, true);

            set => CrossSettings.Current.AddOrUpdateValue(IsPickerPrefilterEnabledEmployeeKey, value);
        }

        public bool IsPickerPrefilterEnabledSupplier
        {
            get => CrossSettings.Current.GetValueOrDefault(IsPickerPrefilterEnabledSupplierKey, true);

            set => CrossSettings.Current.AddOrUpdateValue(IsPickerPrefilterEnabledSupplierKey, value);
        }

        public MyTaskTabsEnum LastMyTasksTab
        {
            get => (MyTaskTabsEnum)CrossSettings.Current.GetValueOrDefault(LastInstallationDetailsTabKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastInstallationDetailsTabKey, (int)value);
        }

        public int LastMyTasksScheduleViewMode
        {
            // Returns these defaults when nothing is stored: view mode 1, snap interval 30 and
            // time interval 120.
            get => CrossSettings.Current.GetValueOrDefault(LastMyTasksScheduleViewModeKey, 1);
            set => CrossSettings.Current.AddOrUpdateValue(LastMyTasksScheduleViewModeKey, value);
        }

        public int MyTasksScheduleSnapTimeInterval
        {
            get => CrossSettings.Current.GetValueOrDefault(MyTasksScheduleSnapTimeIntervalKey, 30);
            set => CrossSettings.Current.AddOrUpdateValue(MyTasksScheduleSnapTimeIntervalKey, value);
        }

        public int MyTasksScheduleTimeInterval
        {
            get => CrossSettings.Current.GetValueOrDefault(MyTasksScheduleTimeIntervalKey, 120);
            set => CrossSettings.Current.AddOrUpdateValue(MyTasksScheduleTimeIntervalKey, value);
        }

        /// <summary>
        /// Stored as Newtonsoft JSON. When nothing is stored, the empty string deserializes to null
        /// and `.Where` throws. That lands in the catch below, so both missing and malformed values
        /// give an empty list.
        /// </summary>
        public List<ExternalCalendarInfo> MyTasksScheduleExternalCalendars
        {
            get
            {
                var json = CrossSettings.Current.GetValueOrDefault(MyTasksScheduleExternalCalendarsKey, string.Empty);
                try
                {
                    // Null entries in the stored array are removed before the list is returned.
                    return JsonConvert.DeserializeObject<List<ExternalCalendarInfo>>(json).Where(x => x != null).ToList();
                }
                catch (Exception)
                {
                    // Do not enable any calendar. Customer specially cleared the selection.
                    return new List<ExternalCalendarInfo>();
                }
            }
            set
            {
                // A null value is stored as "[]", so it reads back as an empty list and not as a
                // parse failure.
                var json = JsonConvert.SerializeObject(value ?? new List<ExternalCalendarInfo>());
                CrossSettings.Current.AddOrUpdateValue(MyTasksScheduleExternalCalendarsKey, json);
            }
        }

        public int LastUsedMyTaskOrderId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedMyTaskOrder, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedMyTaskOrder, value);
        }

        public int LastUsedQuickListId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedQuickList, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedQuickList, value);
        }

        public bool IsForcefullyLoggedOut
        {
            get => CrossSettings.Current.GetValueOrDefault(ForcefullyLoggedOut, false);
            set => CrossSettings.Current.AddOrUpdateValue(ForcefullyLoggedOut, value);
        }

        public bool IsForcefullyLoggedOutWarningDisplayed
        {
            get => CrossSettings.Current.GetValueOrDefault(ForcefullyLoggedOutWarningDisplayed, false);
            set => CrossSettings.Current.AddOrUpdateValue(ForcefullyLoggedOutWarningDisplayed, value);
        }

        /// <summary>
        /// Stored as Newtonsoft JSON. An empty or missing value deserializes to null, and malformed
        /// text is caught. Both give an empty list through the `??` below. Null entries are not
        /// filtered here.
        /// </summary>
        public List<AppointmentTaskStatus> MyTasksLastFilters
        {
            get
            {
                var json = CrossSettings.Current.GetValueOrDefault(MyTasksLastFiltersString, string.Empty);
                List<AppointmentTaskStatus> result;
                try
                {
                    result = JsonConvert.DeserializeObject<List<AppointmentTaskStatus>>(json);
                }
                catch (Exception)
                {
                    result = new List<AppointmentTaskStatus>();
                }

                return result ?? new List<AppointmentTaskStatus>();
            }
            set
            {
                var json = JsonConvert.SerializeObject(value ?? new List<AppointmentTaskStatus>());
                CrossSettings.Current.AddOrUpdateValue(MyTasksLastFiltersString, json);
            }
        }

        public int LastUsedSalaryCodeForTravelLogDistance
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForTravelLogDistanceKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForTravelLogDistanceKey, value);
        }

        public int LastUsedSalaryCodeForTravelLogParking
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForTravelLogParkingKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForTravelLogParkingKey, value);
        }

        public int LastUsedSalaryCodeForTravelLogTollRoad
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForTravelLogTollRoadKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForTravelLogTollRoadKey, value);
        }

        public int LastUsedSalaryCodeForTravelLogFerry
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForTravelLogFerryKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForTravelLogFerryKey, value);
        }

        public DistanceCalculationMode LastUsedDistanceCalculationMode
        {
            get => (DistanceCalculationMode)CrossSettings.Current.GetValueOrDefault(LastUsedDistanceCalculationModeKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedDistanceCalculationModeKey, (int)value);
        }

        public bool LastUsedIsRoundTripCalculation
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedIsRoundTripCalculationKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedIsRoundTripCalculationKey, value);
        }

        /// <summary>
        /// A local variable is used as the cache, so each call reads the store again. The per-order
        /// key is the prefix followed by the order id.
        /// </summary>
        public DateTime GetLastSyncDateForOrderEvent(int orderId)
        {
            DateTime? val = null;
            return GetDateTime(LastSyncDateForOrderEventPrefix + orderId.ToString(), ref val);
        }

        /// <summary>
        /// The local cache is thrown away after the write. Only the stored UTC value matters.
        /// </summary>
        public void SetLastSyncDateForOrderEvent(int orderId, DateTime dateTime)
        {
            DateTime? val = null;
            SetDateTime(LastSyncDateForOrderEventPrefix + orderId.ToString(), ref val, dateTime);
        }

        public int NumberOfTripsWithoutPurpose
        {
            // Returns −1 when nothing is stored, which keeps "never stored" apart from a stored
            // count of 0.
            get => CrossSettings.Current.GetValueOrDefault(NumberOfTripsWithoutPurposeKey, -1);
            set => CrossSettings.Current.AddOrUpdateValue(NumberOfTripsWithoutPurposeKey, value);
        }

        public DateTime LastTripsWithoutPurposeUpdateTime
        {
            get => GetDateTime(LastTripsWithoutPurposeUpdateTimeKey, ref _lastTripsWithoutPurposeUpdateTime);
            set => SetDateTime(LastTripsWithoutPurposeUpdateTimeKey, ref _lastTripsWithoutPurposeUpdateTime, value);
        }

        public bool IsLockedDocumentEditWarningDisabled
        {
            get => CrossSettings.Current.GetValueOrDefault(IsLockedDocumentEditWarningDisabledKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(IsLockedDocumentEditWarningDisabledKey, value);
        }

        public IList<string> GetLastUsedFeederCableList()
        {
            // RemoveEmptyEntries makes an empty string give an empty list and skips stray ";;".
            // The result is a new mutable List<string>.
            return CrossSettings.Current.GetValueOrDefault(LastUsedFeederCableListKey, "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Keeps the five most recently used values, newest first. Example: [A,B,C,D,E] with C
        /// added becomes [C,A,B,D,E]. Adding F instead gives [F,A,B,C,D,E], and Take(5) drops E.
        /// </summary>
        public void AddLastUsedFeederCable(string val)
        {
            var list = GetLastUsedFeederCableList();
            // Remove drops the first exact, case-sensitive match. A value that is used again
            // therefore moves to the front instead of appearing twice.
            list.Remove(val);
            list.Insert(0, val);
            var newVal = string.Join(";", list.Take(5));
            CrossSettings.Current.AddOrUpdateValue(LastUsedFeederCableListKey, newVal);
        }

        public int NotificationCalendarOrderTasks
        {
            // Returns these defaults when nothing is stored: order tasks 0, reminder 1, personal
            // appointments true and keep-days 0.
            get => CrossSettings.Current.GetValueOrDefault(SettingsNotificationCalendarOrderTasks, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsNotificationCalendarOrderTasks, value);
        }

        public int NotificationCalendarReminder
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsNotificationCalendarReminder, 1);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsNotificationCalendarReminder, value);
        }

        public bool NotificationCalendarPersonalAppointments
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsNotificationCalendarPersonalAppointments, true);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsNotificationCalendarPersonalAppointments, value);
        }

        public int NotificationKeepAppointmentsDaysCount
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsNotificationKeepAppointmentsDaysCount, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsNotificationKeepAppointmentsDaysCount, value);
        }

        public DateTime NotificationDisabledStartDate
        {
            // Both ends of the notification-disabled period use their own key and cache. Both are
            // stored as UTC and are DateTime.MinValue when nothing is stored.
            get => GetDateTime(SettingsNotificationDisabledStartDate, ref _notificationDisabledStartDate);
            set => SetDateTime(SettingsNotificationDisabledStartDate, ref _notificationDisabledStartDate, value);
        }

        public DateTime NotificationDisabledEndDate
        {
            get => GetDateTime(SettingsNotificationDisabledEndDate, ref _notificationDisabledEndDate);
            set => SetDateTime(SettingsNotificationDisabledEndDate, ref _notificationDisabledEndDate, value);
        }

        #region PurchaseOrder
        /// <summary>
        /// These purchase order values are not cached. The ids default to 0, and the label and
        /// carrier message default to null.
        /// </summary>
        public int LastPurchaseOrderSendToId
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastPurchaseOrderSendToId, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastPurchaseOrderSendToId, value);
        }

        public int LastPurchaseOrderSendingMethodId
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastPurchaseOrderSendingMethodId, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastPurchaseOrderSendingMethodId, value);
        }

        public string LastPurchaseOrderLabelMarking
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastPurchaseOrderLabelMarking, null);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastPurchaseOrderLabelMarking, value);
        }

        public string LastPurchaseOrderMessageToCarrier
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastPurchaseOrderMessageToCarrier, null);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastPurchaseOrderMessageToCarrier, value);
        }

        public int LastDeliveryMethodID
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryMethodID, 0);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryMethodID, value);
        }

        public string LastDeliveryAddress_Address
        {
            // Each delivery address part has its own key and defaults to an empty string. The
            // parts are read and written separately.
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryAddress_Address, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryAddress_Address, value);
        }

        public string LastDeliveryAddress_StreetNumber
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryAddress_StreetNumber, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryAddress_StreetNumber, value);
        }

        public string LastDeliveryAddress_Address2
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryAddress_Address2, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryAddress_Address2, value);
        }


        public string LastDeliveryAddress_PostalCode
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryAddress_PostalCode, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryAddress_PostalCode, value);
        }

        public string LastDeliveryAddress_Town
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastDeliveryAddress_Town, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastDeliveryAddress_Town, value);
        }

        public bool IsSmtpActive
        {
            // SMTP flags default to false, and SMTP text values default to an empty string.
            get => CrossSettings.Current.GetValueOrDefault(_settingsIsSmtpClient, false);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsIsSmtpClient, value);
        }

        public bool IsSmtpDefaultCredentialsActive
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsIsSmtpDefaultCredentialsActive, false);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsIsSmtpDefaultCredentialsActive, value);
        }

        public bool IsSslEnabled
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsIsSslEnabled, false);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsIsSslEnabled, value);
        }

        public string SmtpMailAddress
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsSmtpMailAddress, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsSmtpMailAddress, value);
        }

        public string SmtpUserId
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsSmtpUserId, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsSmtpUserId, value);
        }

        /// <summary>
        /// IgnoreDataMember keeps the SMTP password out of GenerateConfig output.
        /// </summary>
        [IgnoreDataMember]
        public string SmtpPassword
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsSmtpPassword, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsSmtpPassword, value);
        }

        public string SmtpAddress
        {
            get => CrossSettings.Current.GetValueOrDefault(_settingsSmtpAddress, string.Empty);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsSmtpAddress, value);
        }

        public int SmtpPort
        {
            // Returns 0 when no port is stored.
            get => CrossSettings.Current.GetValueOrDefault(_settingsSmtpPort, 0);
            set => CrossSettings.Current.AddOrUpdateValue(_settingsSmtpPort, value);
        }

        public int LastUsedSupplierIdForPurchaseOrder
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSupplierIdForPurchaseOrderKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSupplierIdForPurchaseOrderKey, value);
        }

        public int LastUsedSupplierStoreIdForPurchaseOrder
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSupplierStoreIdForPurchaseOrderKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSupplierStoreIdForPurchaseOrderKey, value);
        }

        #endregion PurchaseOrder

        public string CalendarLocalId
        {
            // Returns null when nothing is stored.
            get => CrossSettings.Current.GetValueOrDefault(CalendarLocalIdKey, null);
            set => CrossSettings.Current.AddOrUpdateValue(CalendarLocalIdKey, value);
        }

        public int LastUsedEventPostponeId
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedEventPostponeIdKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedEventPostponeIdKey, value);
        }

        /// <summary>
        /// Reads the current names for the connection and adds the file name only if it is not
        /// already there, so there are no duplicates. The list is written back only when it
        /// changes.
        /// </summary>
        public void AddDeliveryNotePendingRemoval(int supplierConnectionId, string fileName)
        {
            var list = GetDeliveryNotesPendingRemoval(supplierConnectionId).ToList();
            if (!list.Contains(fileName))
            {
                list.Add(fileName);
                SetDeliveryNotesPendingRemoval(supplierConnectionId, list);
            }
        }

        /// <summary>
        /// Writes back only when the name was present. Removing the last name deletes the key
        /// through SetDeliveryNotesPendingRemoval.
        /// </summary>
        public void DeleteDeliveryNotePendingRemoval(int supplierConnectionId, string fileName)
        {
            var list = GetDeliveryNotesPendingRemoval(supplierConnectionId).ToList();
            if (list.Contains(fileName))
            {
                list.Remove(fileName);
                SetDeliveryNotesPendingRemoval(supplierConnectionId, list);
            }
        }

        public IEnumerable<string> GetDeliveryNotesPendingRemoval(int supplierConnectionId)
        {
            // One JSON string array per supplier connection, for example under
            // "DeliveryNotesPendingRemoval-7". The default "[]" makes a missing key give an empty
            // array.
            var settingsKey = $"DeliveryNotesPendingRemoval-{supplierConnectionId}";
            return JsonConvert.DeserializeObject<string[]>(CrossSettings.Current.GetValueOrDefault(settingsKey, "[]"));
        }

        public void SetDeliveryNotesPendingRemoval(int supplierConnectionId, IEnumerable<string> names)
        {
            var settingsKey = $"DeliveryNotesPendingRemoval-{supplierConnectionId}";

            // The names are enumerated once into an array, and that array is used for both the
            // empty check and serialization.
            var namesArray = names.ToArray();

            // An empty list removes the key instead of storing "[]". Reading it back gives the
            // same empty result through the default.
            if (namesArray.Length == 0)
            {
                CrossSettings.Current.Remove(settingsKey);
            }
            else
            {
                var valuesString = JsonConvert.SerializeObject(namesArray);
                CrossSettings.Current.AddOrUpdateValue(settingsKey, valuesString);
            }
        }

        public MaterialSearchSource LastSelectedSourceInMaterialSearch
        {
            // Returns −1, cast to the enum unchanged, when nothing is stored.
            get => (MaterialSearchSource)CrossSettings.Current.GetValueOrDefault(LastSelectedSourceInMaterialSearchKey, -1);
            set => CrossSettings.Current.AddOrUpdateValue(LastSelectedSourceInMaterialSearchKey, (int)value);
        }

        /// <summary>
        /// Shared read path for all DateTime settings. The store is read only when the passed cache
        /// is null. Stored values are UTC and are returned as local time. Example: 08:00 UTC read
        /// on a device at UTC+2 returns 10:00.
        /// </summary>
        private DateTime GetDateTime(string key, ref DateTime? backingField)
        {
            if (backingField == null)
            {
                backingField = CrossSettings.Current.GetValueOrDefault(key, DateTime.MinValue);
            }

            // DateTime.MinValue is returned without conversion, so "not set" stays exactly
            // DateTime.MinValue. Converting it could shift it to a different value.
            return (backingField > DateTime.MinValue) ? backingField.Value.ToLocalTime() : DateTime.MinValue;
        }

        /// <summary>
        /// Converts the value to UTC before storing, so the stored time does not depend on the
        /// device's time zone. Values of Local or Unspecified kind are treated as local time by
        /// ToUniversalTime. DateTime.MinValue is stored as is, and the cache is set to the stored
        /// value.
        /// </summary>
        private void SetDateTime(string key, ref DateTime? backingField, DateTime value)
        {
            backingField = value > DateTime.MinValue ? value.ToUniversalTime() : DateTime.MinValue;
            CrossSettings.Current.AddOrUpdateValue(key, (DateTime)backingField);
        }

        public bool IsUnlockedByTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(IsUnlockedByTimerKey, false);
            set => CrossSettings.Current.AddOrUpdateValue(IsUnlockedByTimerKey, value);
        }

        /// <summary>
        /// Stored as a double. Returns 0 when nothing is stored.
        /// </summary>
        public double LastOdometerValue
        {
            get => CrossSettings.Current.GetValueOrDefault(LastOdometerValueKey, 0d);
            set => CrossSettings.Current.AddOrUpdateValue(LastOdometerValueKey, value);
        }

        /// <summary>
        /// The timer salary codes, income categories and order id each have their own key, with 0
        /// when nothing is stored. None of them are cached.
        /// </summary>
        public int LastUsedSalaryCodeForTravelTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForTravelTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForTravelTimerKey, value);
        }

        public int LastUsedSalaryCodeForWorkTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForWorkTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForWorkTimerKey, value);
        }

        public int LastUsedSalaryCodeForBreakTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForBreakTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForBreakTimerKey, value);
        }

        public int LasUsedSalaryCodeForMileageTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedSalaryCodeForMileageTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedSalaryCodeForMileageTimerKey, value);
        }

        public int LastUsedIncomeCategoryForTravelTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedIncomeCategoryForTravelTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedIncomeCategoryForTravelTimerKey, value);
        }

        public int LastUsedIncomeCategoryForWorkTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedIncomeCategoryForWorkTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedIncomeCategoryForWorkTimerKey, value);
        }

        public int LastUsedIncomeCategoryForBreakTimer
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedIncomeCategoryForBreakTimerKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedIncomeCategoryForBreakTimerKey, value);
        }

        public int LastUsedOrderIdForTimers
        {
            get => CrossSettings.Current.GetValueOrDefault(LastUsedOrderIdForTimersKey, 0);
            set => CrossSettings.Current.AddOrUpdateValue(LastUsedOrderIdForTimersKey, value);
        }
        #region Reminders

        /// <summary>
        /// Builds a new list on each call. It holds ids 0–3 for 5, 15 and 30 minutes and 1 hour.
        /// Each label is the number followed by the localized minute or hour text.
        /// </summary>
        public List<TimePeriodListItemModel> GetReminderTimePeriods()
        {
            return new List<TimePeriodListItemModel>()
            {
                new TimePeriodListItemModel(0, TimeSpan.FromMinutes(5), $"5 {NorbeVio.Resource.LocalizedStrings.SharedStrings.Settings_Notification_CalendarReminderMinutes}"),
                new TimePeriodListItemModel(1, TimeSpan.FromMinutes(15), $"15 {NorbeVio.Resource.LocalizedStrings.SharedStrings.Settings_Notification_CalendarReminderMinutes}"),
                new TimePeriodListItemModel(2, TimeSpan.FromMinutes(30), $"30 {NorbeVio.Resource.LocalizedStrings.SharedStrings.Settings_Notification_CalendarReminderMinutes}"),
                new TimePeriodListItemModel(3, TimeSpan.FromHours(1), $"1 {NorbeVio.Resource.LocalizedStrings.SharedStrings.Settings_Notification_CalendarReminderHour}"),
            };
        }
        #endregion Reminders

        /// <summary>
        /// Formats a value for GenerateConfig. Arrays and lists become "[a, b]", using each
        /// element's ToString. A string is not an ICollection, so it is printed as is. Null becomes
        /// an empty string.
        /// </summary>
        private string FormatValue(object value)
        {
            if (value is ICollection)
            {
                return "[" + string.Join(", ", ((ICollection)value).Cast<object>().ToArray()) + "]";
            }
            else if (value == null)
            {
                return "";
            }
            else
            {
                return value.ToString();
            }
        }

        public bool LastUsedPackageShowInPricelist
        {
            get => CrossSettings.Current.GetValueOrDefault(SettingsLastUsedPackageShowInPricelist, false);
            set => CrossSettings.Current.AddOrUpdateValue(SettingsLastUsedPackageShowInPricelist, value);
        }

        /// <summary>
        /// Increments the stored day counter, wraps it, then saves and returns it. With nothing
        /// stored, the first call gives 100 + 1 = 101. A stored 900 becomes 901, which is above the
        /// maximum, so 100 is saved and returned. Ids therefore run 101…900, then 100, 101 again.
        /// </summary>
        public int GetTimeInputReminderDayNextId()
        {
            var id = CrossSettings.Current.GetValueOrDefault(TimeInputReminderDayNextId, TimeInputReminderDayIdMin);
            id += 1;
            if (id > TimeInputReminderDayIdMax)
                id = TimeInputReminderDayIdMin;

            // The new id is saved before it is returned, so the next call continues from it even
            // across restarts.
            CrossSettings.Current.AddOrUpdateValue(TimeInputReminderDayNextId, id);

            return id;
        }

        /// <summary>
        /// Works like the day counter over 1000–1900. The first call returns 1001, and after 1900
        /// comes 1000.
        /// </summary>
        public int GetTimeInputReminderWeekNextId()
        {
            var id = CrossSettings.Current.GetValueOrDefault(TimeInputReminderWeekNextId, TimeInputReminderWeekIdMin);
            id += 1;
            if (id > TimeInputReminderWeekIdMax)
                id = TimeInputReminderWeekIdMin;

            CrossSettings.Current.AddOrUpdateValue(TimeInputReminderWeekNextId, id);

            return id;
        }
    }
}
