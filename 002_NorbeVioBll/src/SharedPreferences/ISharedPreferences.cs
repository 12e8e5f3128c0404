/*
 * Declares the contract for a store of application settings and last-used values, which callers
 * read and write through typed properties and methods. Most members are plain get/set properties,
 * so callers can assign values in any order. Settings that vary per screen, order or supplier
 * connection are reached through Get/Set method pairs that take that key as their first argument.
 * Several Get methods also take a fallback value to return. A few lists are exposed read-only and
 * change only through Add or Delete methods.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using DocumentSyncOperation = NorbeVio.Dal.Enums.DocumentSyncOperation;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.SharedPreferences
{
    /// <summary>
    /// Implementations must supply every member below, so adding a member here forces a change in
    /// each implementing class.
    /// </summary>
    public interface ISharedPreferences
    {
        /// <summary>
        ///     Generates current configuration which needs to be sent to company's admin, so they could configure Offline App when
        ///     not connected to the internet.
        /// </summary>
        string GenerateConfig();

        /// <summary>
        /// This is get-only, so nothing using this interface can replace the value.
        /// </summary>
        string UniqueApplicationGUID { get; }
        bool ShowMenuIndicators { get; set; }
        MenuItemVisibility[] MainMenuItemsConfig { get; set; }
        int OrderListLastUsedOrderId { get; set; }
        int LastUsedStoreId { get; set; }

        #region Equipment

        int HoursLastUsedEquipmentId { get; set; }

        /// <summary>
        /// This list has no setter. Code that uses the interface adds entries through
        /// AddToHoursLastUsedPurposes.
        /// </summary>
        List<string> HoursLastUsedPurposes { get; }
        void AddToHoursLastUsedPurposes(string purpose);

        #endregion

        /// <summary>
        /// The fully qualified name is the same List&lt;T&gt; type used elsewhere in the interface.
        /// Entries are added through AddToTraveLogTripsFailedToMarkAsUsed because there is no
        /// setter.
        /// </summary>
        System.Collections.Generic.List<long> TraveLogTripsFailedToMarkAsUsed { get; }
        void AddToTraveLogTripsFailedToMarkAsUsed(long tripId);

        #region Synchronization

        /// <summary>
        /// The primary and secondary address/port pairs are separate properties, so the interface
        /// does not force them to be set together.
        /// </summary>
        string SyncIpAddress1 { get; set; } // Primary synchronization IP address
        int SyncPort1 { get; set; } // Primary synchronization port
        string SyncIpAddress2 { get; set; } // Secondary synchronization IP address
        int SyncPort2 { get; set; } // Secondary synchronization port
        string SyncPassword { get; set; }
        DateTime LastSynchronization { get; set; }

        #endregion

        #region Sorting and grouping

        /// <summary>
        /// The screenId string is the key here, so each screen keeps its own sorting field. Pass
        /// the same screenId to SetSortingField to replace the value this method reads.
        /// </summary>
        SortingFieldId GetSortingField(string screenId, SortingFieldId defaultSortingField);
        void SetSortingField(string screenId, SortingFieldId sortingField);

        SortingOrder GetSortingOrder(string screenId, SortingOrder defaultSortingOrder);
        void SetSortingOrder(string screenId, SortingOrder sortingOrder);

        /// <summary>
        /// Unlike GetSortingField, this returns a plain string and takes no fallback argument.
        /// </summary>
        string GetSortingFieldPicker(string screenId);
        void SetSortingFieldPicker(string screenId, string sortingField);

        SortingOrder GetSortingOrderPicker(string screenId, SortingOrder defaultSortingOrder);
        void SetSortingOrderPicker(string screenId, SortingOrder sortingOrder);


        /// <summary>
        /// This and its setter take no screenId, so one value is shared by every screen.
        /// </summary>
        MaterialsListOptionalContent GetMaterialsListOptionalField();
        void SetMaterialsListOptionalField(MaterialsListOptionalContent optionalContent );
        
        
        /// <summary>
        /// The second argument is the fallback value, here of type
        /// ListSearchFilterBarSelectedButton despite its parameter name. As with the sorting
        /// methods, screenId separates one screen's choice from another's.
        /// </summary>
        ListSearchFilterBarSelectedButton GetListSearchFilterBarSelectedButton(string screenId,
            ListSearchFilterBarSelectedButton defaultSortingOrder);

        void SetListSearchFilterBarSelectedButton(string screenId, ListSearchFilterBarSelectedButton sortingOrder);

        GroupingFieldId GetGroupingField(string screenId, GroupingFieldId defaultGroupingField);
        void SetGroupingField(string screenId, GroupingFieldId groupingFieldId);

        MaterialSearchListOption GetMaterialSearchListOption();
        void SetMaterialSearchListOption(MaterialSearchListOption value);

        #endregion

        string ApplicationLanguage { get; set; }

        /// <summary>
        /// The type here is LastUsedEquipmentModel rather than the int used by
        /// HoursLastUsedEquipmentId and the other LastUsed…Id members.
        /// </summary>
        LastUsedEquipmentModel LastUsedEquipmentId { get; set; }

        bool UseDefaultStartFromPreviousStop { get; set; }

        bool NameChecklistWithTimestamp { get; set; }

        bool DbUpgradeForceSyncAllData { get; set; }

        /// <summary>
        /// The type resolves to NorbeVio.Dal.Enums.DocumentSyncOperation through the using alias at
        /// the top of the file.
        /// </summary>
        DocumentSyncOperation LastUsedSyncDocumentOperation { get; set; }

        CameraTargetResolution CameraResolution { get; set; }

        DateTime LastUsedDateInHoursAndCosts { get; set; }
        int LastUsedDateInHoursAndCostsOrderId { get; set; }
        DateTime LastUsedHoursAndCostsFinishDate { get; set; }

        int LastUsedCategoryId { get; set; }

        int LastUsedExtra1CategoryId { get; set; }
        /// <summary>
        /// The name uses a lowercase "extra2", unlike LastUsedExtra1CategoryId. C# names are
        /// case-sensitive, so callers must match this spelling exactly.
        /// </summary>
        int LastUsedextra2CategoryId { get; set; }
        int LastUsedPersonInChargeId { get; set; }
        int LastUsedOrderIdWithKnownNumber { get; set; }

        HoursSummaryReportPeriod ReportHoursSummaryPeriod { get; set; }
        TimersReportPeriod ReportTimersPeriod { get; set; }

        int LastSelectedMapType { get; set; }

        bool ReportShowOnlyDiscrepancies { get; set; }
        bool ReportShowTaskId { get; set; }
        bool ReportShowActionPlan { get; set; }

        /// <summary>
        /// This is keyed by screenId, like the sorting and grouping methods.
        /// SetShouldCollapseGroups writes the value for that same key.
        /// </summary>
        bool GetShouldCollapseGroups(string screenId);
        void SetShouldCollapseGroups(string screenId, bool shouldCollapse);

        int LastUsedAbsenceOrderId { get; set; }
        int LastUsedAbsenceCostElementId { get; set; }

        LayoutMode LayoutMode { get; set; }

        DocumentListLayoutMode DocumentListOrderLayoutMode { get; set; }
        DocumentListLayoutMode DocumentListPersonalLayoutMode { get; set; }
        DocumentListLayoutMode DocumentListQuoteLayoutMode { get; set; }

        string PictureSize { get; set; }

        int LastUsedMaterialItemGroupTypeId { get; set; }

        bool SyncConfirmationNeeded { get; set; }

        bool ShowDoneEvents { get; set; }
        bool ShowDismissedEvents { get; set; }

        bool TravelLogShowsUsedTrips { get; set; }
        TripRange TravelLogSelectedTimeFrame { get; set; }
        string TravelLogUser { get; set; }
        string TravelLogPassword { get; set; }
        long TravelLogCustomerId { get; set; }
        /// <summary>
        /// This is a method rather than a property, placed beside the TravelLog credential
        /// properties.
        /// </summary>
        bool HasTravelLogCredentials();

        int LastUsedSalaryCodeForTravelLogDistance { get; set; }
        int LastUsedSalaryCodeForTravelLogParking { get; set; }
        int LastUsedSalaryCodeForTravelLogTollRoad { get; set; }
        int LastUsedSalaryCodeForTravelLogFerry { get; set; }

        DistanceCalculationMode LastUsedDistanceCalculationMode { get; set; }

        bool LastUsedIsRoundTripCalculation { get; set; }

        /// <summary>
        /// This is keyed by orderId, so each order has its own date. SetLastSyncDateForOrderEvent
        /// writes the value for that order.
        /// </summary>
        DateTime GetLastSyncDateForOrderEvent(int orderId);

        void SetLastSyncDateForOrderEvent(int orderId, DateTime dateTime);

        int NotificationCalendarOrderTasks { get; set; }
        int NotificationCalendarReminder { get; set; }
        bool NotificationCalendarPersonalAppointments { get; set; }
        int NotificationKeepAppointmentsDaysCount { get; set; }
        DateTime NotificationDisabledStartDate { get; set; }
        DateTime NotificationDisabledEndDate { get; set; }

        bool LastUsedEquipmentTreeViewForNormal { get; set; }
        bool LastUsedEquipmentTreeViewForPicker { get; set; }

        bool EquipmentListFilterMyEquipment { get; set; }

        int LastPurchaseOrderSendToId { get; set; }
        int LastPurchaseOrderSendingMethodId { get; set; }
        string LastPurchaseOrderLabelMarking { get; set; }
        string LastPurchaseOrderMessageToCarrier { get; set; }

        int LastDeliveryMethodID { get; set; }
        string LastDeliveryAddress_Address { get; set; }
        string LastDeliveryAddress_StreetNumber { get; set; }
        string LastDeliveryAddress_Address2 { get; set; }
        string LastDeliveryAddress_PostalCode { get; set; }
        string LastDeliveryAddress_Town { get; set; }

        #region Salary Transaction / Mail server settings

        bool IsSmtpActive { get; set; }
        bool IsSmtpDefaultCredentialsActive { get; set; }
        bool IsSslEnabled { get; set; }
        string SmtpMailAddress { get; set; }
        string SmtpUserId { get; set; }
        string SmtpPassword { get; set; }
        string SmtpAddress { get; set; }
        int SmtpPort { get; set; }

        #endregion

        int LastUsedSupplierIdForPurchaseOrder { get; set; }
        int LastUsedSupplierStoreIdForPurchaseOrder { get; set; }

        #region Documents

        /// <summary>
        /// The four delivery-note members all take supplierConnectionId as their key. Get returns
        /// and Set takes a whole sequence of names, while Add and Delete each take a single
        /// fileName.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetDeliveryNotesPendingRemoval(int supplierConnectionId);
        void SetDeliveryNotesPendingRemoval(int supplierConnectionId, System.Collections.Generic.IEnumerable<string> names);
        void AddDeliveryNotePendingRemoval(int supplierConnectionId, string fileName);
        void DeleteDeliveryNotePendingRemoval(int supplierConnectionId, string fileName);

        #endregion

        int NumberOfTripsWithoutPurpose { get; set; }
        DateTime LastTripsWithoutPurposeUpdateTime { get; set; }
        bool AskBeforeDownloadDocument { get; set; }

        /// <summary>
        /// Entries are added through AddLastUsedFeederCable, not through a setter. The getter
        /// returns IList&lt;string&gt;, not List&lt;string&gt;.
        /// </summary>
        IList<string> GetLastUsedFeederCableList();
        void AddLastUsedFeederCable(string val);
        string CalendarLocalId { get; set; }
        /// <summary>
        /// Returns list of time periods before event from which user can choose when reminder should be shown
        /// </summary>
        List<TimePeriodListItemModel> GetReminderTimePeriods();

        /// <summary>
        /// Gets whether last synchronization failed.
        /// </summary>
        bool SyncFailed { get; set; }

        /// <summary>
        /// Gets/sets the datetime on which the sync failed notification will be displayed again.
        /// </summary>
        System.DateTime SyncFailedNotificationTimeStart { get; set; }

        /// <summary>
        /// Gets/sets the datetime on which logout information notification check was performed.
        /// </summary>
        System.DateTime ForcefullyLoggedOutCheckLastSync { get; set; }

        /// <summary>
        /// Gets/sets value that signifies minutes that system will postpone attempt to synchronize again.
        /// </summary>
        double SyncRetryPostponeMinutes { get; set; }
        /// <summary>
        /// This sits beside GetMaterialSearchListOption but is a separate property of type
        /// MaterialSearchSource.
        /// </summary>
        MaterialSearchSource LastSelectedSourceInMaterialSearch { get; set; }

        bool ShowTimeReminderSyncAlarm { get; set; }

        DateTime TimeReminderSyncAlarmLastDisplayDate { get; set; }

        int LastUsedEventPostponeId { get; set; }

        bool IsLockedDocumentEditWarningDisabled { get; set; }

        bool IsUnlockedByTimer { get; set; }

        /// <summary>
        /// This is a double, so fractional odometer readings can be stored.
        /// </summary>
        double LastOdometerValue { get; set; }

        #region Salary codes and Income categories for timers

        int LastUsedSalaryCodeForTravelTimer { get; set; }
        int LastUsedSalaryCodeForWorkTimer { get; set; }
        int LastUsedSalaryCodeForBreakTimer { get; set; }
        /// <summary>
        /// This name is spelled "LasUsed", unlike its neighbours. Callers must use it as written.
        /// </summary>
        int LasUsedSalaryCodeForMileageTimer { get; set; }
        int LastUsedIncomeCategoryForTravelTimer { get; set; }
        int LastUsedIncomeCategoryForWorkTimer { get; set; }
        int LastUsedIncomeCategoryForBreakTimer { get; set; }

        #endregion

        #region Last used order ids

        /// <summary>
        /// This is a separate order id from LastUsedOrderIdWithKnownNumber, LastUsedAbsenceOrderId
        /// and LastUsedMyTaskOrderId, so each feature keeps its own last order.
        /// </summary>
        int LastUsedOrderIdForTimers { get; set; }

        #endregion

        #region HOUR RECORDING REMINDERS

        /// <summary>
        /// This whole list is read and replaced through one get/set property, unlike the Add-only
        /// lists above.
        /// </summary>
        List<ReminderData> TimeInputReminders { get; set; }

        /// <summary>
        /// This returns the reminders as a string, separately from the typed TimeInputReminders
        /// list.
        /// </summary>
        string GetTimeInputRemindersStringForDebugging();

        /// <summary>
        /// Day and week reminders each have their own postponed-until time and last-displayed time,
        /// so the two kinds are tracked independently.
        /// </summary>
        DateTime TimeInputRemindersDayReminderPostponedUntilTime { get; set; }
        DateTime TimeInputRemindersWeekReminderPostponedUntilTime { get; set; }

        DateTime TimeInputRemindersDayReminderDisplayed { get; set; }
        DateTime TimeInputRemindersWeekReminderDisplayed { get; set; }

        #endregion

        //pre-filter for employee activated
        bool IsPickerPrefilterEnabledEmployee { get; set; }
        /// <summary>
        /// This is the supplier counterpart of IsPickerPrefilterEnabledEmployee, and each can be
        /// set without the other.
        /// </summary>
        bool IsPickerPrefilterEnabledSupplier { get; set; }

        #region My Tasks

        /// <summary>
        /// This holds a list of AppointmentTaskStatus values, so several filters can be stored at
        /// once.
        /// </summary>
        List<AppointmentTaskStatus> MyTasksLastFilters { get; set; }
        MyTaskTabsEnum LastMyTasksTab { get; set; }
        int LastMyTasksScheduleViewMode { get; set; }
        int MyTasksScheduleSnapTimeInterval { get; set; }

        int MyTasksScheduleTimeInterval { get; set; }
        List<ExternalCalendarInfo> MyTasksScheduleExternalCalendars { get; set; }

        int LastUsedMyTaskOrderId { get; set; }

        int LastUsedQuickListId { get; set; }

        /// <summary>
        /// Both the forced logout state and whether its warning was shown are separate booleans
        /// that callers set one at a time.
        /// </summary>
        bool IsForcefullyLoggedOut { get; set; }

        bool IsForcefullyLoggedOutWarningDisplayed { get; set; }

        System.DateTime LastClearDocumentsTempFolderDateTime { get; set; }

        bool LastUsedPackageShowInPricelist { get; set; }

        /// <summary>
        /// The property shares its name with its type, LastUsedGroupingValuesForOrder.
        /// </summary>
        LastUsedGroupingValuesForOrder LastUsedGroupingValuesForOrder { get; set; }

        /// <summary>
        /// These return an int id for day and week reminders respectively, with one method for each
        /// kind.
        /// </summary>
        int GetTimeInputReminderDayNextId();
        int GetTimeInputReminderWeekNextId();

        /// <summary>
        /// The setter and getter both take an InstallationListOptionsSavingModel. The getter
        /// receives the model as an argument and returns a bool, rather than returning a model.
        /// </summary>
        void SetInstallationListOption(InstallationListOptionsSavingModel value);
        bool GetInstallationListOption(InstallationListOptionsSavingModel value);

        InstallationDetailsTabs LastInstallationDetailsTab { get; set; }

        #endregion
    }
}
