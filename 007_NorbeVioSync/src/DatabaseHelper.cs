using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using SQLite;

namespace NorbeVio.Sync
{
    /// <summary>
    /// Class DatabaseHelper.
    /// </summary>
    public class DatabaseHelper
    {
        /// <summary>
        /// DB. Settings, Installasjon - Installation ID.
        /// </summary>
        public const int FieldSettingsInstallasjonID = 2;

        /// <summary>
        /// DB. Settings, EgetLagerOppdatert - Own stock last updated.
        /// </summary>
        public const int FieldSettingsEgetLagerOppdatert = 18;

        /// <summary>
        /// DB. Settings, ErstattSoftware - Replace software.
        /// </summary>
        public const int FieldSettingsErstattSoftware = 21;

        /// <summary>
        /// DB. Settings, SistOrdreSync - Last sync.
        /// </summary>
        public const int FieldSettingsSistOrdreSync = 30;

        /// <summary>
        /// DB. Settings, DatoLagertelling - Last stock take.
        /// </summary>
        public const int FieldSettingsDatoLagertelling = 33;

        /// <summary>
        /// DB. Settings, KBBrukDefault - Default value of toggle.
        /// </summary>
        public const int FieldSettingsKBBrukDefault = 37;

        /// <summary>
        /// DB. Settings, OrdrebekreftelseTilatt - Handheld Order confirmation allowed.
        /// </summary>
        public const int FieldSettingsOrdrebekreftelseTilatt = 41;

        /// <summary>
        /// DB. Settings, FinnesBestillinger - Whether we have ongoing purchases on the operatives truck.
        /// </summary>
        public const int FieldSettingsFinnesBestillinger = 42;

        /// <summary>
        /// DB. Settings, FinnesLagerbevegelser - Whether we have stock movements.
        /// </summary>
        public const int FieldSettingsFinnesLagerbevegelser = 43;

        /// <summary>
        /// DB. Settings, FinnesKunder - Whether we have customers.
        /// </summary>
        public const int FieldSettingsFinnesKunder = 44;

        /// <summary>
        /// DB. Settings, FinnesPriser - Whether we have prices.
        /// </summary>
        public const int FieldSettingsFinnesPriser = 45;

        /// <summary>
        /// DB. Settings, FinnesHovedlager - Whether our operatives have main warehouses available
        /// .
        /// </summary>
        public const int FieldSettingsFinnesHovedlager = 46;

        /// <summary>
        /// DB. Settings, FinnesMottak - Whether we have supplies.
        /// </summary>
        public const int FieldSettingsFinnesMottak = 56;

        /// <summary>
        /// DB. Settings, SkjulPriser - Hide prices.
        /// </summary>
        public const int FieldSettingsSkjulPriser = 59;

        /// <summary>
        /// DB. Settings, KjentKundeKreves - Whether there is required to be a customer.
        /// </summary>
        public const int FieldSettingsKjentKundeKreves = 60;

        /// <summary>
        /// DB. Settings, DivVareKostKreves - Unknown variable cost required.
        /// </summary>
        public const int FieldSettingsDivVareKostKreves = 61;

        /// <summary>
        /// DB. Settings, AllowDateCorrection - Whether one can correct the date on a stauts.
        /// </summary>
        public const int FieldSettingsAllowDateCorrection = 62;


        /// <summary>
        /// DB. Settings, UseOrderAddressInOrderPO - Whether the order address of the order is used in OrderPO rather than the customer's.
        /// address
        /// </summary>
        public const int FieldSettingsUseOrderAddressInOrderPO = 63;

        /// <summary>
        /// DB. Settings, NELFOMember - Whether our operator is a member of NELFO.
        /// </summary>
        public const int FieldSettingsNELFOMember = 64;

        /// <summary>
        /// DB. Settings, DisableOrderDelete - Disable Orderdelete.
        /// </summary>
        public const int FieldSettingsDisableOrderDelete = 65;

        /// <summary>
        /// DB. Settings, AutoSyncEtterBestilling - Automatic sync after orders.
        /// </summary>
        public const int FieldSettingsAutoSyncEtterBestilling = 66;

        /// <summary>
        /// DB. Settings, EnBeskrivelse - Only one report.
        /// </summary>
        public const int FieldSettingsEnBeskrivelse = 67;

        /// <summary>
        /// DB. Settings, Category_0_EditAllowed - Edit option allowed on work status "Offered".
        /// </summary>
        public const int FieldSettingsCategory0_EditAllowed = 69;

        /// <summary>
        /// DB. Settings, Category_999_EditAllowed - Edit option allowed on work status "Canceled".
        /// </summary>
        public const int FieldSettingsCategory999_EditAllowed = 70;

        /// <summary>
        /// DB. Settings, Category_1_EditAllowed - Edit option allowed on work status "Order
        /// Confirmation".
        /// </summary>
        public const int FieldSettingsCategory1_EditAllowed = 75;

        /// <summary>
        /// DB. Settings, ShowInCalendarAllowed - Allow to mark order to show or not in personal
        /// view.
        /// </summary>
        public const int FieldSettingsShowInCalendarAllowed = 82;

        /// <summary>
        /// DB. Settings, StoppeklokkeVelgOrdre - Stop timer to select order.
        /// </summary>
        public const int FieldSettingsStoppeklokkeVelgOrdre = 84;

        /// <summary>
        /// DB. Settings, HoursMinutesInput - Hours and minutes feed.
        /// </summary>
        public const int FieldSettingsHoursMinutesInput = 104;

        /// <summary>
        /// DB. Settings, TimeReminderActivate - Time reminder activate.
        /// </summary>
        public const int FieldSettingsTimeReminderActivate = 124;

        /// <summary>
        /// DB. Settings, TimeReminderDailyMonday - Time reminder daily Monday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailyMonday = 128;

        /// <summary>
        /// DB. Settings, TimeReminderDailyTuesday - Time reminder daily Tuesday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailyTuesday = 129;

        /// <summary>
        /// DB. Settings, TimeReminderDailyWednesday - Time reminder daily Wednesday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailyWednesday = 130;

        /// <summary>
        /// DB. Settings, TimeReminderDailyThursday - Time reminder daily Thursday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailyThursday = 131;

        /// <summary>
        /// DB. Settings, TimeReminderDailyFriday - Time reminder daily Friday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailyFriday = 132;

        /// <summary>
        /// DB. Settings, TimeReminderDailySaturday - Time reminder daily Saturday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailySaturday = 133;

        /// <summary>
        /// DB. Settings, TimeReminderDailySunday - Time reminder daily Sunday.
        /// </summary>
        public const int FieldSettingsTimeReminderDailySunday = 134;

        /// <summary>
        /// DB. Settings, TimeReminderWeekRestrictionAfterLast - Time reminder week restriction.
        /// </summary>
        public const int FieldSettingsTimeReminderWeekRestrictAfterLast = 142;

        /// <summary>
        /// DB. Settings, TimeReminderTypeNormal - Check time reminder type normal.
        /// </summary>
        public const int FieldSettingsTimeReminderTypeNormal = 143;

        /// <summary>
        /// DB. Settings, TimeReminderTypeOvertime - Check time reminder type overtime.
        /// </summary>
        public const int FieldSettingsTimeReminderTypeOvertime = 144;

        /// <summary>
        /// DB. Settings, TimeReminderTypeHoliday - Check time reminder type holiday.
        /// </summary>
        public const int FieldSettingsTimeReminderTypeHoliday = 145;

        /// <summary>
        /// DB. Settings, TimeReminderTypeSickleave - Check time reminder type sick leave.
        /// </summary>
        public const int FieldSettingsTimeReminderTypeSickleave = 146;

        /// <summary>
        /// DB. Settings, AllowEditEquipment - Allow PDAs to edit equipment.
        /// </summary>
        public const int FieldSettingsAllowEditEquipment = 148;

        /// <summary>
        /// DB. Settings, ForbidAddEditTasksOnPda - Forbid adding / editing of tasks on the PDA.
        /// </summary>
        public const int FieldSettingsForbidAddEditTasksOnPda = 160;

        /// <summary>
        /// DB. Settings, ForbidChangeInstallationForRoOnPda - Forbid changing of installtions for repair orders on the PDA.
        /// </summary>
        public const int FieldSettingsForbidChangeInstallationForRoOnPda = 161;

        /// <summary>
        /// DB. Settings, QuicklistChanged - Quicklists have been changed since last sync.
        /// </summary>
        public const int FieldSettingsQuicklistChanged = 162;

        /// <summary>
        /// DB. Settings, Order_AllowToCreateWorkOrders - Order, Allow to create work orders.
        /// </summary>
        public const int FieldSettingsOrder_AllowToCreateWorkOrders = 163;

        /// <summary>
        /// DB. Settings, Order_AllowToCreateInstallationOrders - Order, Allow to create installation
        /// orders.
        /// </summary>
        public const int FieldSettingsOrder_AllowToCreateInstallationOrders = 164;

        /// <summary>
        /// DB. Settings, QuoteCreateAllowed - Create quotes allowed.
        /// </summary>
        public const int FieldSettingsQuoteCreateAllowed = 165;

        /// <summary>
        /// DB. Settings, Quote_AllowOnWorkOrders - Allow to create quotes on work orders.
        /// </summary>
        public const int FieldSettingsQuote_AllowOnWorkOrders = 166;

        /// <summary>
        /// DB. Settings, Quote_AllowOnInstallationOrders - Allow to create quotes on installation
        /// orders.
        /// </summary>
        public const int FieldSettingsQuote_AllowOnInstallationOrders = 167;

        /// <summary>
        /// DB. Settings, Quote_AllowOnRepairOrders - Allow to create quotes on repair orders.
        /// </summary>
        public const int FieldSettingsQuote_AllowOnRepairOrders = 168;

        /// <summary>
        /// DB. Settings, MobileQuoteCustomerSignatureRequired - Mobile quote customer signature
        /// is required.
        /// </summary>
        public const int FieldSettingsMobileQuoteCustomerSignatureRequired = 171;

        /// <summary>
        /// DB. Settings, AgreedPriceOnHoursAndCostsAllowed - Agreed price on hours and costs allowed.
        /// </summary>
        public const int FieldSettingsAgreedPriceOnHoursAndCostsAllowed = 172;

        /// <summary>
        /// DB. Ordre, OrdreDato - Job order Date.
        /// </summary>
        public const int FieldOrdreOrdreDato = 7;

        /// <summary>
        /// DB. Ordre, StartDato - Job order start date.
        /// </summary>
        public const int FieldOrdreStartDato = 8;

        /// <summary>
        /// DB. Ordre, SignaturDato - Job order signature date.
        /// </summary>
        public const int FieldOrdreSignaturDato = 27;

        /// <summary>
        /// DB. Ordre, SignaturDatoKunde - Job order signature by customer date.
        /// </summary>
        public const int FieldOrdreSignaturDatoKunde = 28;

        /// <summary>
        /// DB. Ordre, FerdigDato - Job order date of completion of the work.
        /// </summary>
        public const int FieldOrdreFerdigDato = 31;

        /// <summary>
        /// DB. Ordre, KBInputKreves - KB feed not required.
        /// </summary>
        public const int FieldOrdreKBInputKreves = 94;

        /// <summary>
        /// DB. Ordre, DatoEndretArbeidssted - The date of the last change to the job site.
        /// </summary>
        public const int FieldOrdreDatoEndretArbeidssted = 109;

        /// <summary>
        /// DB. Ordre, DatoEndretKunderef - The date of the last change to customer reference.
        /// </summary>
        public const int FieldOrdreDatoEndretKunderef = 110;

        /// <summary>
        /// DB. Ordre, ReellStartDatoDeltager - Start date, the first employee.
        /// </summary>
        public const int FieldOrdreReellStartDatoDeltager = 111;

        /// <summary>
        /// DB. Ordre, DateFirstSyncToPDA - Date first sync to PDA.
        /// </summary>
        public const int FieldOrdreDateFirstSyncToPDA = 112;

        /// <summary>
        /// DB. Ordre, KundeSigLaasCheckboxOn - When to lock customersignature on the handheld.
        /// </summary>
        public const int FieldOrdreKundeSigLaasCheckboxOn = 113;

        /// <summary>
        /// DB. Ordre, InvoiceCostTypeAdditions - Invoice costs, option Additions.
        /// </summary>
        public const int FieldOrdreInvoiceCostTypeAdditions = 116;

        /// <summary>
        /// DB. Ordre, InvoiceCostTypeChanges - Invoice costs, option Changes.
        /// </summary>
        public const int FieldOrdreInvoiceCostTypeChanges = 117;

        /// <summary>
        /// DB. Ordre, InvoiceCostTypeRework - Invoice costs, option Rework.
        /// </summary>
        public const int FieldOrdreInvoiceCostTypeRework = 118;

        /// <summary>
        /// DB. Ordre, InvoiceCostTypeWarranty - Invoice costs, option Warranty.
        /// </summary>
        public const int FieldOrdreInvoiceCostTypeWarranty = 119;

        /// <summary>
        /// DB. Ordre, InvoiceCostTypeAgreedWork - Invoice costs, option Agreed work.
        /// </summary>
        public const int FieldOrdreInvoiceCostTypeAgreedWork = 120;

        /// <summary>
        /// DB. Ordre, FinishedNotSigned - Signal that the order is non-signed, but completed.
        /// </summary>
        public const int FieldOrdreFinishedNotSigned = 124;

        /// <summary>
        /// DB. Beskrivelse, Dato - Date.
        /// </summary>
        public const int FieldBeskrivelseDato = 2;

        /// <summary>
        /// DB. Beskrivelse, Intern - Internal.
        /// </summary>
        public const int FieldBeskrivelseIntern = 4;

        /// <summary>
        /// DB. Beskrivelse, Slettet - Deleted.
        /// </summary>
        public const int FieldBeskrivelseSlettet = 6;

        /// <summary>
        /// DB. Beskrivelse, EndretDato - Changed date.
        /// </summary>
        public const int FieldBeskrivelseEndretDato = 10;

        /// <summary>
        /// DB. TidAnnet, Dato - Date.
        /// </summary>
        public const int FieldTidAnnetDato = 4;


        /// <summary>
        /// DB. TidAnnet, LokalID - Local ID.
        /// </summary>
        public const int FieldTidAnnetLokalID = 10;

        /// <summary>
        /// DB. TidAnnet, TidFra - Time from.
        /// </summary>
        public const int FieldTidAnnetTidFra = 13;

        /// <summary>
        /// DB. TidAnnet, TidTil - Time to.
        /// </summary>
        public const int FieldTidAnnetTidTil = 14;

        /// <summary>
        /// DB. TidAnnet, BilagFinnes - Document exists.
        /// </summary>
        public const int FieldTidAnnetBilagFinnes = 15;

        /// <summary>
        /// DB. TidAnnet, Tilhenger - Trailer.
        /// </summary>
        public const int FieldTidAnnetTilhenger = 20;

        /// <summary>
        /// DB. TidAnnet, DaarligVei - Bad roads.
        /// </summary>
        public const int FieldTidAnnetDaarligVei = 21;

        /// <summary>
        /// DB. TidAnnet, StartTid - Start time.
        /// </summary>
        public const int FieldTidAnnetStartTid = 26;

        /// <summary>
        /// DB. TidAnnet, Slutt Tid - End time.
        /// </summary>
        public const int FieldTidAnnetSluttTid = 27;

        /// <summary>
        /// DB. TidAnnet, ReellStartTid - Actual start time.
        /// </summary>
        public const int FieldTidAnnetReellStartTid = 28;

        /// <summary>
        /// DB. TidAnnet, SluttKmStand - End odometer reading.
        /// </summary>
        public const int FieldTidAnnetSluttKmStand = 29;

        /// <summary>
        /// DB. SluttReg, Endret - Changed.
        /// </summary>
        public const int FieldSluttRegEndret = 3;

        /// <summary>
        /// DB. SluttReg, Slettet - Deleted.
        /// </summary>
        public const int FieldSluttRegSlettet = 6;

        /// <summary>
        /// DB. SluttReg, Ferdig - Done.
        /// </summary>
        public const int FieldSluttRegFerdig = 7;

        /// <summary>
        /// DB. SluttReg, KanIkkeSlettes - Can not be deleted.
        /// </summary>
        public const int FieldSluttRegKanIkkeSlettes = 113;

        /// <summary>
        /// DB. SluttReg, KundeSignaturKreves - Customer signature, required.
        /// </summary>
        public const int FieldSluttRegKundeSignaturKreves = 138;

        /// <summary>
        /// DB. SluttReg, Signaturdato - Signature date.
        /// </summary>
        public const int FieldSluttRegSignaturdato = 109;

        /// <summary>
        /// DB. SluttReg, SignaturdatoKunde - Signature date Customer.
        /// </summary>
        public const int FieldSluttRegSignaturdatoKunde = 110;

        /// <summary>
        /// DB. Appointmnet, StartDate - Start date.
        /// </summary>
        public const int FieldAppointmentStartDate = 2;

        /// <summary>
        /// DB. Appointmnet, FinishDate - Finish date.
        /// </summary>
        public const int FieldAppointmentFinishDate = 3;

        /// <summary>
        /// DB. SigneHours, DateFrom - Date from.
        /// </summary>
        public const int FieldSignedHoursDateFrom = 4;

        /// <summary>
        /// DB. SignedHours, DateTo - Date to.
        /// </summary>
        public const int FieldSignedHoursDateTo = 5;

        /// <summary>
        /// DB. SignedHours, SignatureDate - Signature date.
        /// </summary>
        public const int FieldSignedHoursSignatureDate = 7;

        /// <summary>
        /// DB. Materiell, Dato - Date.
        /// </summary>
        public const int FieldMateriellDato = 2;

        /// <summary>
        /// DB. Materiell, AvtaltPris - Agreed price.
        /// </summary>
        public const int FieldMateriellAvtaltPris = 20;

        /// <summary>
        /// DB. Materiell, BilagFinnes - Document exists.
        /// </summary>
        public const int FieldMateriellBilagFinnes = 25;

        /// <summary>
        /// DB. Materiell, PlukkFerdig - Done.
        /// </summary>
        public const int FieldMateriellPlukkFerdig = 31;

        /// <summary>
        /// DB. Materiell, SerienummerKreves - Serial number needed.
        /// </summary>
        public const int FieldMateriellSerienummerKreves = 32;

        /// <summary>
        /// DB. Materiell, Installert - Installed.
        /// </summary>
        public const int FieldMateriellInnstalled = 40;

        /// <summary>
        /// DB. Materiell, Wastage - Wastage field - can be used for any purpose.
        /// </summary>
        public const int FieldMateriellWastage = 50;

        /// <summary>
        /// DB. Document, DocDate - Date (may be overridden on the server side).
        /// </summary>
        public const int FieldDocumentDocDate = 7;

        /// <summary>
        /// DB. Timeliste, Dato - Date.
        /// </summary>
        public const int FieldTimelisteDato = 1;

        /// <summary>
        /// DB. Timeliste, LokalId - Local ID.
        /// </summary>
        public const int FieldTimelisteLokalId = 4;

        /// <summary>
        /// DB. Timeliste, TidFra - Time from.
        /// </summary>
        public const int FieldTimelisteTidFra = 10;

        /// <summary>
        /// DB. Timeliste, TidTil - Time to.
        /// </summary>
        public const int FieldTimelisteTidTil = 11;

        /// <summary>
        /// DB. Timeliste, BilagFinnes - Document exists.
        /// </summary>
        public const int FieldTimelisteBilagFinnes = 13;

        /// <summary>
        /// DB. Timeliste, Tilhenger - Trailer.
        /// </summary>
        public const int FieldTimelisteTilhenger = 18;

        /// <summary>
        /// DB. Timeliste, DaarligVei - Bad roads.
        /// </summary>
        public const int FieldTimelisteDaarligVei = 19;

        /// <summary>
        /// DB. Timeliste, Signable - It is possible to register time for this event.
        /// </summary>
        public const int FieldTimelisteSignable = 24;

        /// <summary>
        /// DB. Timeliste, StartTid - Start time.
        /// </summary>
        public const int FieldTimelisteStartTid = 25;

        /// <summary>
        /// DB. Timeliste, SluttTid - End time.
        /// </summary>
        public const int FieldTimelisteSluttTid = 26;

        /// <summary>
        /// DB. Timeliste, ReellStartTid - Actual start time.
        /// </summary>
        public const int FieldTimelisteReellStartTid = 27;

        /// <summary>
        /// DB. Timeliste, ReellSluttTid - Actual end time.
        /// </summary>
        public const int FieldTimelisteReellSluttTid = 28;

        /// <summary>
        /// DB. TimerEvent, EventDate - The date the event started.
        /// </summary>
        public const int FieldTimerEventDate = 4;

        /// <summary>
        /// DB. TimerEvent, EventRealDate - The date the event ended.
        /// </summary>
        public const int FieldTimerEventRealDate = 5;

        /// <summary>
        /// DB. TimerEvent, GPSTimestamp - The GPS timestamp of the event.
        /// </summary>
        public const int FieldTimerEventGPSTimestamp = 12;

        /// <summary>
        /// DB. Eget lager, DatoSistBrukt - Last date used.
        /// </summary>
        public const int FieldEgetLagerDatoSistBrukt = 15;

        /// <summary>
        /// DB. PakkeVare, SerienummerKreves - Serial number needed.
        /// </summary>
        public const int FieldPakkeVareSerienummerKreves = 14;

        /// <summary>
        /// DB. BestillingVare, BestilltDato - Ordered date.
        /// </summary>
        public const int FieldBestillingBestilltDato = 7;

        /// <summary>
        /// DB. BestillingVare, LevDato - Release date.
        /// </summary>
        public const int FieldBestillingLevDato = 18;

        /// <summary>
        /// DB. BestillingVare, PakkseddelMottatt - Packing sheet received.
        /// </summary>
        public const int FieldBestillingPakkseddelMottatt = 19;

        /// <summary>
        /// DB. SyncBestilling, BestiltDato - Ordered date.
        /// </summary>
        public const int FieldSyncBestillingBestiltDato = 4;

        /// <summary>
        /// DB. SyncBestilling, LevDato - Release date.
        /// </summary>
        public const int FieldSyncBestillingLevDato = 20;

        /// <summary>
        /// DB. Mottak, Dato - Date of supply.
        /// </summary>
        public const int FieldMottakDato = 0;

        /// <summary>
        /// DB. Installation Changed - Installation Changed.
        /// </summary>
        public const int FieldInstallationChanged = 49;

        /// <summary>
        /// DB. BestillingVareal ItemAlreadyOnOrder - Item Already On Order.
        /// </summary>
        public const int FieldBestillingVareItemAlreadyOnOrder = 21;

        /// <summary>
        /// DB. Favorittvare, Datolagttil - Date added.
        /// </summary>
        public const int FieldFavorittvareDatolagttil = 6;

        /// <summary>
        /// DB. Favorittvare, Favoritt- Marked as favorite.
        /// </summary>
        public const int FieldFavorittvareFavoritt = 7;

        /// <summary>
        /// DB. Favorittvare, Status - Send to server.
        /// </summary>
        public const int FieldFavorittvareStatus = 14;

        /// <summary>
        /// QuoteOrder Creation date.
        /// </summary>
        public const int FieldQuoteOrderCreateDate = 50;

        /// <summary>
        /// QuoteOrder Status changed date.
        /// </summary>
        public const int FieldQuoteOrderStatusChangedDate = 51;

        /// <summary>
        /// QuoteOrder Valid until date.
        /// </summary>
        public const int FieldQuoteOrderValidUntil = 52;

        /// <summary>
        /// QuoteOrder Changed - 0 = not changed, 1 = changed. Is set to 0 when syncing to server.
        /// </summary>
        public const int FieldQuoteOrderChanged = 60;
        /// <summary>
        /// QuoteOrder PlannedStartDate.
        /// </summary>
        public const int FieldQuoteOrderPlannedStartDate = 64;
    
        /// <summary>
        /// QuoteOrder PlannedFinishDate.
        /// </summary>
        public const int FieldQuoteOrderPlannedFinishDate = 65;

        /// <summary>
        /// QuoteOrder AmountLimitExceededStatus.
        /// </summary>
        public const int FieldQuoteOrderAmountLimitExceededStatus = 71;

        /// <summary>
        /// QuoteOrderMaterial Agreed price.
        /// </summary>
        public const int FieldQuoteOrderMaterialAgreedPrice = 20;

        /// <summary>
        /// QuoteOrderMaterial Creation date.
        /// </summary>
        public const int FieldQuoteOrderMaterialCreationDate = 24;

        /// <summary>
        /// QuoteOrderMaterial Is set to 1 when user changes the entity in the local database.
        /// </summary>
        public const int FieldQuoteOrderMaterialChanged = 25;

        /// <summary>
        /// QuoteOrderMaterial Is set to 1 when user converts the quote to an order (either work, installation or repair order).
        /// </summary>
        public const int FieldQuoteOrderMaterialAddedToOrder = 26;

        /// <summary>
        /// QuoteOrderMaterial Flag indicating whether the prices are synced or not. 1 = prices synced, 0 = prices not synced.
        /// </summary>
        public const int FieldQuoteOrderMaterialPricesSynced = 27;

        /// <summary>
        /// QuoteOrderHoursAndCosts Creation date.
        /// </summary>
        public const int FieldQuoteOrderHoursAndCostsCreationDate = 16;

        /// <summary>
        /// QuoteOrderHoursAndCosts Value of 1 is used when user converts the quote to an order (either work, installation or repair order).
        /// </summary>
        public const int FieldQuoteOrderHoursAndCostsAddedToOrder = 17;

        /// <summary>
        /// QuoteOrderHoursAndCosts Flag indicating whether it was changed or not. 1 = changed, 0 = not changed.
        /// </summary>
        public const int FieldQuoteOrderHoursAndCostsChanged = 19;

        /// <summary>
        /// QuoteOrderHoursAndCosts Flag indicating whether the prices are synced or not. 1 = prices synced, 0 = prices not synced.
        /// </summary>
        public const int FieldQuoteOrderHoursAndCostsPricesSynced = 20;

        /// <summary>
        /// DB. SyncLagerStatus, DatoSistBrukt - Last used date.
        /// </summary>
        public const int FieldSyncLagerStatusDatoSistBrukt = 15;

        /// <summary>
        /// The global date time definitions.
        /// </summary>
        private static Dictionary<Type, List<int>> _dateTimeDefinitions;

        /// <summary>
        /// The boolean definitions.
        /// </summary>
        private static Dictionary<Type, List<int>> _booleanDefinitions;

        /// <summary>
        /// The metatables from SQLite.
        /// </summary>
        private static IEnumerable<TableMapping> _metaTables;

        /// <summary>
        /// The tables from SQLite.
        /// </summary>
        private static List<string> _tables;
        
        /// <summary>     
        /// Gets a dictionary of types and ordinals which may be Datetime
        /// fields. These fields have to be checked and possibly changed from
        /// integers to longs.     
        /// </summary>    
        /// <value> DateTime dictionary definitions for every known class / object.</value>     
        public static Dictionary<Type, List<int>> DateTimeDefinitions{
          get
          {
              // `?.Count == null` is true only while the dictionary is still null, so this is a
              // lazy one-time build. An empty dictionary does not trigger a rebuild. There is no
              // lock, so two threads reading this first can each build the dictionary; the last
              // one assigned wins.
              if (_dateTimeDefinitions?.Count == null)
                    {
                       // Each list holds column ordinals as counted by GetAllMappedFields. A type
                       // with an empty list is present but marks no column as a date.
                       _dateTimeDefinitions = new Dictionary<Type, List<int>>
                    {
                        //Settings
                        {
                            typeof(Settings), new List<int>
                            {
                            FieldSettingsInstallasjonID,     //InstallasjonID
                            FieldSettingsEgetLagerOppdatert, //EgetLagerOppdatert
                            FieldSettingsSistOrdreSync,      //SistOrdreSync
                            FieldSettingsDatoLagertelling    //DatoLagertelling
                            }
                        },
                        {
                            typeof(Ordre), new List<int>
                            {
                            FieldOrdreOrdreDato,               //OrdreDato 
                            FieldOrdreStartDato,               //StartDato
                            FieldOrdreSignaturDato,            //SignaturDato
                            FieldOrdreSignaturDatoKunde,       //SignaturDatoKunde
                            FieldOrdreFerdigDato,              //FerdigDato
                            FieldOrdreDatoEndretArbeidssted,   //DatoEndretArbeidssted
                            FieldOrdreDatoEndretKunderef,      // DatoEndretKunderef
                            FieldOrdreReellStartDatoDeltager,  // FieldOrdreReellStartDatoDeltager
                            FieldOrdreDateFirstSyncToPDA       // FieldOrdreDateFirstSyncToPDA
                            }
                        },
                        {
                            typeof(Beskrivelse), new List<int>
                            {
                            FieldBeskrivelseDato,           //Dato
                            FieldBeskrivelseEndretDato      //EndretDato
                            }
                        },
                        {
                            typeof(TidAnnet), new List<int>
                            {
                            FieldTidAnnetDato,          //Dato
                            FieldTidAnnetLokalID,       //LokalID
                            FieldTidAnnetTidFra,        //TidFra
                            FieldTidAnnetTidTil,        //TidTil
                            FieldTidAnnetStartTid,      //StartTid
                            FieldTidAnnetSluttTid,      //SluttTid
                            FieldTidAnnetReellStartTid, //ReellStartTid
                            FieldTidAnnetSluttKmStand,  //SluttKmStand
                            }
                        },
                        {
                            typeof(SluttReg), new List<int>
                            {
                            FieldSluttRegSignaturdato,      // Signaturdato
                            FieldSluttRegSignaturdatoKunde  // SignaturdatoKunde
                            }
                        },
                        {
                            typeof(Appointment), new List<int>
                            {
                            FieldAppointmentStartDate,      // StartDate
                            FieldAppointmentFinishDate      // FinishDate
                            }
                        },
                        {
                            typeof(SignedHours), new List<int>
                            {
                            FieldSignedHoursDateFrom,       // DateFrom
                            FieldSignedHoursDateTo,         // DateTo
                            FieldSignedHoursSignatureDate  // SignatureDate
                            }
                        },
                        {
                            typeof(Materiell), new List<int>
                            {
                            FieldMateriellDato,  //Dato
                            }
                        },
                        {
                            typeof(Document), new List<int>
                            {
                            FieldDocumentDocDate  //DocDate
                            }
                        },
                        {
                            typeof(ServerDeletes), new List<int> { }
                        },
                        {
                            typeof(Timeliste), new List<int>
                            {
                            FieldTimelisteDato,          // Dato
                            FieldTimelisteLokalId,       // LokalId      
                            FieldTimelisteTidFra,        // TidFra
                            FieldTimelisteTidTil,        // TidTil
                            FieldTimelisteStartTid,      // StartTid
                            FieldTimelisteSluttTid,      // SluttTid
                            FieldTimelisteReellStartTid, // ReellStartTid
                            FieldTimelisteReellSluttTid  // ReellSluttTid
                            }
                        },
                        {
                            typeof(OrderTask), new List<int> { }
                        },
                        {
                            typeof(TimerEvent), new List<int>
                            {
                            FieldTimerEventDate,        // EventDate
                            FieldTimerEventRealDate,    // EventRealDate
                            FieldTimerEventGPSTimestamp // GPSTimestamp
                            }
                        },
                        {
                            typeof(EgetLager), new List<int>
                            {
                                15                      // DatoSistBrukt
                            }
                        },
                        {
                            typeof(Bestilling), new List<int>
                            {
                            FieldBestillingBestilltDato,   // BestilltDato
                            FieldBestillingLevDato,        // LevDato
                            }
                        },
                        { typeof(SyncBestilling),   new List<int>
                        {
                        FieldSyncBestillingBestiltDato, // BestiltDato
                        FieldSyncBestillingLevDato      // LevDato
                        }
                        },
                        {
                            typeof(Mottak), new List<int>
                            {
                            FieldMottakDato         // Dato
                            }
                        },
                        {
                            typeof(Favorittvare), new List<int>
                            {
                            FieldFavorittvareDatolagttil // Datolagttil
                            }
                        },
                        {
                            typeof(QuoteOrder), new List<int>
                            {
                            FieldQuoteOrderCreateDate,        // CreateDate
                            FieldQuoteOrderStatusChangedDate, // StatusChangedDate
                            FieldQuoteOrderValidUntil ,        // ValidUntil
                            FieldQuoteOrderPlannedStartDate,      // PlannedStartDate
                            FieldQuoteOrderPlannedFinishDate      // PlannedFinishDate
                            }
                        },
                        {
                            typeof(QuoteOrderMaterial), new List<int>
                            {
                            FieldQuoteOrderMaterialCreationDate // CreationDate
                            }
                        },
                        {
                            typeof(QuoteOrderHoursAndCosts), new List<int>
                            {
                            FieldQuoteOrderHoursAndCostsCreationDate // CreationDate
                            }
                        },
                        {
                            typeof(SyncLagerStatus), new List<int>
                            {
                                FieldSyncLagerStatusDatoSistBrukt // DatoSistBrukt
                            }
                        }
                    };
                    }
                 return _dateTimeDefinitions;
               }
          }

        /// <summary>  
        /// Gets a dictionary of types and ordinals which contain Boolean
        /// fields. These fields have to be checked and possibly changed from
        /// integers to longs.   
        /// </summary>  
        /// <value> Boolean dictionary definitions for every known class / object. </value>   
        public static Dictionary<Type, List<int>> BooleanDefinitions{
            get
            {
                // Same lazy null test as DateTimeDefinitions. The dictionary is built once and
                // never rebuilt.
                if (_booleanDefinitions?.Count == null)
                {
                    // These ordinals only change the result of GetFieldType when the column's
                    // DbType is bool. Empty lists, such as the one for Appointment, mean no column
                    // of that type is sent as a boolean.
                    _booleanDefinitions = new Dictionary<Type, List<int>>
                {
                    //Settings
                    {
                        typeof(Settings), new List<int>
                        {
                            FieldSettingsErstattSoftware,
                            FieldSettingsKBBrukDefault,
                            FieldSettingsOrdrebekreftelseTilatt,
                            FieldSettingsFinnesBestillinger,              // FinnesBestillinger
                            FieldSettingsFinnesLagerbevegelser,           // FinnesLagerbevegelser
                            FieldSettingsFinnesKunder,                    // FinnesKunder
                            FieldSettingsFinnesPriser,                    // FinnesPriser
                            FieldSettingsFinnesHovedlager,                // FinnesHovedlager
                            FieldSettingsFinnesMottak,                    // FinnesMottak
                            FieldSettingsSkjulPriser,                     // SkjulPriser
                            FieldSettingsKjentKundeKreves,                // KjentKundeKreves
                            FieldSettingsDivVareKostKreves,               // DivVareKostKreves
                            FieldSettingsAllowDateCorrection,             // AllowDateCorrection
                            FieldSettingsUseOrderAddressInOrderPO,        // UseOrderAddressInOrderPO
                            FieldSettingsNELFOMember,                     // NELFOMember
                            FieldSettingsDisableOrderDelete,              // DisableOrderDelete
                            FieldSettingsAutoSyncEtterBestilling,         // AutoSyncEtterBestilling
                            FieldSettingsEnBeskrivelse,                   // EnBeskrivelse
                            FieldSettingsCategory0_EditAllowed,           // Category_0_EditAllowed
                            FieldSettingsCategory999_EditAllowed,         // Category_999_EditAllowed
                            FieldSettingsCategory1_EditAllowed,           // Category_1_EditAllowed
                            FieldSettingsShowInCalendarAllowed,           // ShowInCalendarAllowed
                            FieldSettingsStoppeklokkeVelgOrdre,           // StoppeklokkeVelgOrdre
                            FieldSettingsHoursMinutesInput,               // FieldSettingsHoursMinutesInput
                            FieldSettingsTimeReminderActivate,            // FieldSettingsTimeReminderActivate
                            FieldSettingsTimeReminderDailyMonday,         // FieldSettingsTimeReminderDailyMonday
                            FieldSettingsTimeReminderDailyTuesday,        // FieldSettingsTimeReminderDailyTuesday
                            FieldSettingsTimeReminderDailyWednesday,      // FieldSettingsTimeReminderDailyWednesday
                            FieldSettingsTimeReminderDailyThursday,       // FieldSettingsTimeReminderDailyThursday
                            FieldSettingsTimeReminderDailyFriday,         // FieldSettingsTimeReminderDailyFriday
                            FieldSettingsTimeReminderDailySaturday,       // FieldSettingsTimeReminderDailySaturday
                            FieldSettingsTimeReminderDailySunday,         // FieldSettingsTimeReminderDailySunday
                            FieldSettingsTimeReminderWeekRestrictAfterLast, // FieldSettingsTimeReminderWeekRestrictAfterLast
                            FieldSettingsTimeReminderTypeNormal,          // FieldSettingsTimeReminderTypeNormal
                            FieldSettingsTimeReminderTypeOvertime,        // FieldSettingsTimeReminderTypeOvertime
                            FieldSettingsTimeReminderTypeHoliday,         // FieldSettingsTimeReminderTypeHoliday
                            FieldSettingsTimeReminderTypeSickleave,       // FieldSettingsTimeReminderTypeSickleave
                            FieldSettingsAllowEditEquipment,              // FieldSettingsAllowEditEquipment
                            FieldSettingsForbidAddEditTasksOnPda,         // FieldSettingsForbidAddEditTasksOnPda
                            FieldSettingsForbidChangeInstallationForRoOnPda,// FieldSettingsForbidChangeInstallationForRoOnPda
                            FieldSettingsQuicklistChanged,                // FieldSettingsQuicklistChanged
                            FieldSettingsOrder_AllowToCreateWorkOrders, // FieldSettingsOrder_AllowToCreateWorkOrders
                            FieldSettingsOrder_AllowToCreateInstallationOrders, // FieldSettingsOrder_AllowToCreateInstallationOrders
                            FieldSettingsQuoteCreateAllowed, // FieldSettingsQuoteCreateAllowed
                            FieldSettingsQuote_AllowOnWorkOrders, // FieldSettingsQuote_AllowOnWorkOrders
                            FieldSettingsQuote_AllowOnInstallationOrders, // FieldSettingsQuote_AllowOnInstallationOrders
                            FieldSettingsQuote_AllowOnRepairOrders, // FieldSettingsQuote_AllowOnRepairOrders
                            FieldSettingsMobileQuoteCustomerSignatureRequired, // FieldSettingsMobileQuoteCustomerSignatureRequired
                            FieldSettingsAgreedPriceOnHoursAndCostsAllowed,  // FieldSettingsAgreedPriceOnHoursAndCostsAllowed
                        }
                    },
                    {
                        typeof(Ordre), new List<int>
                        {
                            FieldOrdreKBInputKreves,            // KBInputKreves
                            FieldOrdreKundeSigLaasCheckboxOn ,      // KundeSigLaasCheckboxOn
                            FieldOrdreInvoiceCostTypeAdditions, // InvoiceCostTypeAdditions
                            FieldOrdreInvoiceCostTypeChanges,   // InvoiceCostTypeChanges
                            FieldOrdreInvoiceCostTypeRework,    // InvoiceCostTypeRework
                            FieldOrdreInvoiceCostTypeWarranty,  // InvoiceCostTypeWarranty
                            FieldOrdreInvoiceCostTypeAgreedWork, // InvoiceCostTypeAgreedWork
                            FieldOrdreFinishedNotSigned         // FinishedNotSigned
                        }
                    },
                    {
                        typeof(Beskrivelse), new List<int>
                        {
                            FieldBeskrivelseIntern,
                            FieldBeskrivelseSlettet,
                        }
                    },
                    {
                        typeof(TidAnnet), new List<int>
                        {
                            FieldTidAnnetBilagFinnes,         // BilagFinnes
                            FieldTidAnnetTilhenger,           // Tilhenger
                            FieldTidAnnetDaarligVei,          // DaarligVei
                        }
                    },
                    {
                        typeof(SluttReg), new List<int>
                        {
                            FieldSluttRegEndret,            // Endret
                            FieldSluttRegSlettet,           // Slettet
                            FieldSluttRegFerdig,            // Ferdig
                            FieldSluttRegKanIkkeSlettes,    // KanIkkeSlettes
                            FieldSluttRegKundeSignaturKreves // KundeSignaturKreves
                        }
                    },
                    {
                        typeof(Appointment), new List<int>
                        {

                        }
                    },
                    {
                        typeof(SignedHours), new List<int>
                        {

                        }
                    },
                    {
                        typeof(Materiell), new List<int>
                        {
                            FieldMateriellAvtaltPris,
                            FieldMateriellBilagFinnes,
                            FieldMateriellPlukkFerdig,
                            FieldMateriellSerienummerKreves,
                            FieldMateriellInnstalled,

                            FieldMateriellWastage,
                        }
                    },
                    {
                        typeof(Document), new List<int>
                        {
                        }
                    },
                    {
                        typeof(ServerDeletes), new List<int> { }
                    },
                    {
                        typeof(Timeliste), new List<int>
                        {
                            FieldTimelisteBilagFinnes,  //BilagFinnes
                            FieldTimelisteTilhenger,    //Tilhenger
                            FieldTimelisteDaarligVei,   //DaarligVei
                            FieldTimelisteSignable      // Signable
                        }
                    },
                    {
                        typeof(OrderTask), new List<int> { }
                    },
                    {
                        typeof(PakkeVare), new List<int>
                        {
                            FieldPakkeVareSerienummerKreves
                        }
                    },
                    {
                        typeof(Plukkvare), new List<int>
                        {
                            14 // SerienummerKreves
                        }
                    },
                    {
                        typeof(Bestilling), new List<int>
                        {
                            FieldBestillingPakkseddelMottatt   // PakkseddelMottatt
                        }
                    },
                    {
                        typeof(Installation), new List<int>
                        {
                            FieldInstallationChanged      // Changed
                        }
                    },
                    {
                        typeof(BestillingVare), new List<int>
                        {
                            FieldBestillingVareItemAlreadyOnOrder,      // ItemAlreadyOnOrder
                        }
                    },
                    {
                        typeof(Favorittvare), new List<int>
                        {
                            FieldFavorittvareFavoritt,     // Favoritt
                            FieldFavorittvareStatus        // Status
                        }
                    },
                    {
                        typeof(QuoteOrder), new List<int>
                        {
                            FieldQuoteOrderChanged,      // Changed
                            FieldQuoteOrderAmountLimitExceededStatus, // AmountLimitExceededStatus
                        }
                    },
                    {
                        typeof(QuoteOrderMaterial), new List<int>
                        {
                            FieldQuoteOrderMaterialAgreedPrice,      // AgreedPrice
                            FieldQuoteOrderMaterialChanged,          // Changed
                            FieldQuoteOrderMaterialAddedToOrder,     // AddedToOrder
                            FieldQuoteOrderMaterialPricesSynced,     // PricesSynced
                        }
                    },
                    {
                        typeof(QuoteOrderHoursAndCosts), new List<int>
                        {
                            FieldQuoteOrderHoursAndCostsAddedToOrder,   // AddedToOrder
                            FieldQuoteOrderHoursAndCostsChanged,        // Changed
                            FieldQuoteOrderHoursAndCostsPricesSynced,   // PricesSynced
                        }
                    }
                };
                }
                return _booleanDefinitions;
               }
        }



        /// <summary>   
        /// Gets the meta tables.   
        /// </summary>  
        /// <value> The meta tables.</value>  
        public static IEnumerable<TableMapping> MetaTables
        {
            get
            {
                // The mappings are captured once. Tables mapped after the first read are not
                // included unless InitializeTableMappings already forced them in.
                if (_metaTables == null)
                {
                    using (var controller = new Controller())
                    {
                        // Forcing every table mapping to exist must happen before the snapshot on
                        // the next line, or types not yet touched in this context would be missing
                        // from MetaTables and GetTableType would return null for them.
                        InitializeTableMappings();
                        // ToList takes a copy, so the cached sequence does not track later changes
                        // to the context's mapping collection.
                        _metaTables = controller.Context.TableMappings.ToList();
                    }
                }
                return _metaTables;
            }
        }

        /// <summary>  
        /// I954: if the database is patched some tables do not map correctly
        /// until they are activated. This method makes sure they are all up
        /// to date.  
        /// </summary>  
        private static void InitializeTableMappings()
        {
            // Each block checks, case-insensitively, whether a mapping with that table name is
            // already registered. Only if it is missing does it call Find with key 0, which makes
            // SQLite-net create the mapping for the type. The result of Find is discarded; only
            // its side effect of registering the mapping is wanted. A new synchronised table needs
            // its own block here, or it may be missing from MetaTables.
            using (var controller = new Controller())
            {
                //SluttReg
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SluttReg", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    // The lookup's return value is ignored; any row with key 0 is not used.
                    controller.Context.Find<SluttReg>(0);
                }

                //ServerDeletes
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("ServerDeletes", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<ServerDeletes>(0);
                }

                //Kategori
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Kategori", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Kategori>(0);
                }

                //Terminologi
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Terminologi", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Terminologi>(0);
                }

                //Ansatte
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Ansatte", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Ansatte>(0);
                }

                //Avdeling
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Avdeling", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Avdeling>(0);
                }

                //LonnsArt
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("LonnsArt", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<LonnsArt>(0);
                }

                //Favorittvare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Favorittvare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Favorittvare>(0);
                }

                //OrderTask
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("OrderTask", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<OrderTask>(0);
                }

                //SignedHours
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SignedHours", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SignedHours>(0);
                }

                //SyncBestilling
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncBestilling", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncBestilling>(0);
                }

                //SyncBestillingVare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncBestillingVare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncBestillingVare>(0);
                }

                //TidAnnet
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TidAnnet", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TidAnnet>(0);
                }

                //Appointment
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Appointment", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Appointment>(0);
                }

                //Beskrivelse
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Beskrivelse", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Beskrivelse>(0);
                }

                //SettingsLocal
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SettingsLocal", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SettingsLocal>(0);
                }

                //Bestilling
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Bestilling", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Bestilling>(0);
                }

                //Plukkvare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Plukkvare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Plukkvare>(0);
                }

                //TimerEvent
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TimerEvent", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TimerEvent>(0);
                }

                //Timeliste
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Timeliste", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Timeliste>(0);
                }

                //Ordre
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Ordre", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Ordre>(0);
                }

                //BestillingVare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("BestillingVare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<BestillingVare>(0);
                }

                //Document
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Document", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Document>(0);
                }

                //File
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("File", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<File>(0);
                }

                //Installation
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Installation", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Installation>(0);
                }

                //OrderInstallation
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("OrderInstallation", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<OrderInstallation>(0);
                }

                //MateriellInstalled
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("MateriellInstalled", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<MateriellInstalled>(0);
                }

                //Kunde
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Kunde", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Kunde>(0);
                }

                //KundeOppd
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("KundeOppd", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<KundeOppd>(0);
                }

                //Prisliste
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Prisliste", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Prisliste>(0);
                }

                //PrisOppd
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("PrisOppd", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<PrisOppd>(0);
                }

                //Grossist
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Grossist", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Grossist>(0);
                }

                //QuoteOrderTermsOfPayment
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuoteOrderTermsOfPayment", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuoteOrderTermsOfPayment>(0);
                }

                //IncomeCategory
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("IncomeCategory", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<IncomeCategory>(0);
                }

                //EmployeeSalaryCode
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EmployeeSalaryCode", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<EmployeeSalaryCode>(0);
                }

                //TekstType
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TekstType", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TekstType>(0);
                }

                //TxtHva
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TxtHva", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TxtHva>(0);
                }

                //TxtHvor
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TxtHvor", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TxtHvor>(0);
                }

                //TxtOppgave
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("TxtOppgave", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<TxtOppgave>(0);
                }

                //SluttkontrollType
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SluttkontrollType", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SluttkontrollType>(0);
                }

                //Sluttkontroll
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Sluttkontroll", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Sluttkontroll>(0);
                }

                //Pakke
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Pakke", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Pakke>(0);
                }

                //PakkeVare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("PakkeVare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<PakkeVare>(0);
                }

                //ChecklistDefault
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("ChecklistDefault", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<ChecklistDefault>(0);
                }

                //InstallationSLA
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("InstallationSLA", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<InstallationSLA>(0);
                }

                //Contract
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Contract", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Contract>(0);
                }

                //InstallationContract
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("InstallationContract", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<InstallationContract>(0);
                }

                //EquipmentType
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EquipmentType", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<NorbeVio.Dal.Models.EquipmentType>(0);
                }

                //EquipmentTypeMaterial
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EquipmentTypeMaterial", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<EquipmentTypeMaterial>(0);
                }

                //LagerKategori
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("LagerKategori", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<LagerKategori>(0);
                }

                //MateriellKategori
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("MateriellKategori", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<MateriellKategori>(0);
                }

                //GrossistFTP
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("GrossistFTP", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<GrossistFTP>(0);
                }

                //GrossistLager
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("GrossistLager", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<GrossistLager>(0);
                }

                //GrossistProsjekt
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("GrossistProsjekt", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<GrossistProsjekt>(0);
                }

                //EgetLager
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EgetLager", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<EgetLager>(0);
                }

                //Hovedlager
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Hovedlager", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Hovedlager>(0);
                }

                //Settings
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Settings", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Settings>(0);
                }

                //Lager
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Lager", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Lager>(0);
                }

                //OrderEvent
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("OrderEvent", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<OrderEvent>(0);
                }

                //QuickList
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuickList", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuickList>(0);
                }

                //QuickListItem
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuickListItem", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuickListItem>(0);
                }

                //Materiell
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Materiell", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Materiell>(0);
                }

                //Varegruppe
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Varegruppe", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Varegruppe>(0);
                }

                //VaregruppeType
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("VaregruppeType", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<VaregruppeType>(0);
                }

                //OrderContact
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("OrderContact", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<OrderContact>(0);
                }

                //QuoteOrder
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuoteOrder", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuoteOrder>(0);
                }

                //QuoteOrderMaterial
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuoteOrderMaterial", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuoteOrderMaterial>(0);
                }

                //QuoteOrderHoursAndCosts
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("QuoteOrderHoursAndCosts", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<QuoteOrderHoursAndCosts>(0);
                }

                //Holiday
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Holiday", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Holiday>(0);
                }

                //SyncLagerEndring
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncLagerEndring", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncLagerEndring>(0);
                }

                //SyncLagerStatus
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncLagerStatus", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncLagerStatus>(0);
                }

                //Pakkseddel
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Pakkseddel", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Pakkseddel>(0);
                }

                //PakkseddelVare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("PakkseddelVare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<PakkseddelVare>(0);
                }

                //Lagerendring
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("Lagerendring", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<Lagerendring>(0);
                }

                //EquipmentComment
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EquipmentComment", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<EquipmentComment>(0);
                }

                //EquipmentCommentLastSync
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("EquipmentCommentLastSync", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<EquipmentCommentLastSync>(0);
                }

                //SyncMottak
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncMottak", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncMottak>(0);
                }

                //SyncMottakVare
                if (controller.Context.TableMappings.FirstOrDefault(tm => tm.TableName.Equals("SyncMottakVare", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    controller.Context.Find<SyncMottakVare>(0);
                }
            }
        }

        /// <summary>    
        /// Gets all table names in the sqlite database.     
        /// </summary>  
        /// <value> The table names. </value>   
        public static List<string> TableNames
        {
            get
            {
                if (_tables == null)
                {
                    using (var controller = new Controller())
                    {
                        // Reads sqlite_master, keeping only rows of type "table", so views,
                        // indexes and triggers are excluded. The list is cached, so tables created
                        // after the first read do not appear.
                        _tables = new List<string>(controller.Context.Table<sqlite_master>().Where(o => o.type == "table").Select(o => o.name));
                    }
                }
                return _tables;
            }
        }

        /// <summary>   
        /// Gets the base field type of the supplied field.  
        /// </summary>  
        /// <param name="tableField"> The table field to get the field type
        /// for.</param> <returns> Type of the field according to
        /// <see cref="FieldType" />.  
        /// </returns>  
        public static FieldType GetFieldType(TableField tableField)
        {
            // Order of tests matters. Integer, long, bool and enum columns are classified first,
            // so an ordinal listed in DateTimeDefinitions for such a column still yields
            // FieldTypeCevtI4. A bool column is FieldTypeCevtBool only when its ordinal is also
            // listed in BooleanDefinitions for that type; otherwise it falls back to
            // FieldTypeCevtI4. The date lookup is reached only for columns that are not integer,
            // bool, enum, floating point or byte[]. Anything left unmatched becomes
            // FieldTypeCevtLpwstr.
            return (tableField.DbType == typeof(int) || tableField.DbType == typeof(System.Int64) || tableField.DbType == typeof(bool) || tableField.DbType.GetTypeInfo().IsEnum) ?
                (tableField.DbType == typeof(bool) && BooleanDefinitions.ContainsKey(tableField.Type) && BooleanDefinitions[tableField.Type].Contains(tableField.Ordinal)) ? FieldType.FieldTypeCevtBool : FieldType.FieldTypeCevtI4 :
                (tableField.DbType == typeof(Double) || tableField.DbType == typeof(float)) ? FieldType.FieldTypeCevtR8 :
                (tableField.DbType == typeof(byte[])) ? FieldType.FieldTypeCevtBlob :
                DateTimeDefinitions.ContainsKey(tableField.Type) && DateTimeDefinitions[tableField.Type].Contains(tableField.Ordinal) ? FieldType.FieldTypeCevtFiletime :
                FieldType.FieldTypeCevtLpwstr;
        }

        /// <summary>   
        /// Gets the type of the object associated with a table.   
        /// </summary>  
        /// <param name="tableName"> Name of the table.</param>
        /// <returns> The table type.</returns> 
        public static Type GetTableType(string tableName)
        {
            // Stays null when no mapping matches, so callers must handle a null Type for unknown
            // table names.
            Type type = null;
            foreach (var metaTable in MetaTables)
            {
                // Table names compare case-insensitively, matching the checks in
                // InitializeTableMappings.
                if (string.Compare(metaTable.TableName, tableName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    {
                        type = metaTable.MappedType;
                        break;
                    }
                }
            }
            return type;
        }

        /// <summary>  
        /// The all the mapped fields for known objects.  
        /// </summary>  
        private static Dictionary<Type, List<TableField>> _allMappedfields = new Dictionary<Type, List<TableField>>();

        /// <summary>   
        /// Gets all mapped fields by a specific type.   
        /// </summary>  
        /// <param name="obType"> The ob type.</param> 
        /// <returns> All mapped fields.</returns>   
        public static List<TableField> GetAllMappedFields(Type obType)
        {
            // The per-type field list is built once and cached for the process lifetime. Later
            // schema changes to a type are not picked up without a restart.
            if (_allMappedfields.ContainsKey(obType) == false)
            {
                using (var controller = new Controller())
                {
                    var tableMapping = controller.Context.GetMapping(obType);
                    int ordinal = 0;
                    var fields = new List<TableField>();
                    foreach (var col in tableMapping.Columns)
                    {
                        // Only columns with a ColumnType get an ordinal. These ordinals start at 0
                        // and are the numbers that the Field* constants and the
                        // DateTimeDefinitions and BooleanDefinitions lists refer to. Adding,
                        // removing or reordering a mapped property shifts every later ordinal, and
                        // those constants must then be updated to match.
                        if (col.ColumnType != null)
                        {
                            fields.Add(new TableField(col, obType, ordinal) { IsPk = col.IsPK });
                            // The ordinal advances only for kept columns, so a skipped column does
                            // not leave a gap in the numbering.
                            ordinal++;
                        }
                    }
                    _allMappedfields[obType] = fields;
                }
            }
            // Returns a copy so that the RemoveAll calls in the GetFields overloads trim only the
            // caller's list and never the cached one.
            return new List<TableField>(_allMappedfields[obType]);
        }

        /// <summary>   
        /// Gets the fields.   
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in an Ordre.</returns>
        public static List<TableField> GetFields(Ordre ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // For a cancelled order, or one whose call was deleted, only the key, Tilstand and
            // Ledig are sent. Every other field is dropped whatever its changed state.
            if (ob.Tilstand == OrderStatus.Canceled || ob.Tilstand == OrderStatus.CallDeleted)
            {
                fields.RemoveAll(o => o.Name != "IdOrdre" && o.Name != "Tilstand" && o.Name != "Ledig");
                return fields;
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a SluttReg.</returns>
        public static List<TableField> GetFields(SluttReg ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // An unchanged record (Endret == 0) is still sent, but as its key, order number and
            // Endret only.
            if (ob.Endret == 0)
            {
                fields.RemoveAll(o => o.Name != "ID_Sluttkontrollreg" && o.Name != "Ordrenummer" && o.Name != "Endret");
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a Materiell.</returns>
        public static List<TableField> GetFields(Materiell ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // A locked material line that already has a positive server ID sends only its ID,
            // Locked and OrdreNummer. A locked line with IdMatr 0 or below is still sent in full.
            if (ob.Locked == 1 && ob.IdMatr > 0)
            {
                fields.RemoveAll(o => o.Name != "IdMatr" && o.Name != "Locked" && o.Name != "OrdreNummer");
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.  
        /// </summary>  
        /// <param name="ob"> The ob.</param> 
        /// <returns> The mapped fields in a TidAnnet.</returns> 
        public static List<TableField> GetFields(TidAnnet ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Same rule as Materiell. A locked time entry with a positive IdTid is reduced to
            // IdTid, Locked and Ordrenummer.
            if (ob.Locked == true && ob.IdTid > 0)
            {
                fields.RemoveAll(o => o.Name != "IdTid" && o.Name != "Locked" && o.Name != "Ordrenummer");
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a EquipmentComment.</returns>
        public static List<TableField> GetFields(EquipmentComment ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // An unflagged comment with a positive ID sends no fields at all. A new comment (ID 0
            // or below) is always sent in full.
            if (ob.ChangeFlag == EquipmentCommentChangeFlag.NotChanged && ob.ID_EquipmentComment > 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a OrderTask.</returns>
        public static List<TableField> GetFields(OrderTask ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Zero or negative RecordChanged sends nothing. Only positive values send the full
            // record.
            if (ob.RecordChanged <= 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a Appointment.</returns>
        public static List<TableField> GetFields(Appointment ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // When ChangeFlag is 0 or below, the appointment still sends its key and ChangeFlag,
            // so the record stays identifiable.
            if (ob.ChangeFlag <= 0)
            {
                fields.RemoveAll(o => o.Name != "IdAppointment" && o.Name != "ChangeFlag");
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a Timeliste.</returns>
        public static List<TableField> GetFields(Timeliste ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Any FR_SignedHours of 0 or above sends no fields. Only rows with a negative value
            // are sent, and then in full.
            if (ob.FR_SignedHours >= 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a SignedHours.</returns>
        public static List<TableField> GetFields(SignedHours ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Rows with a positive ID_SignedHours send nothing. Only rows with an ID of 0 or below
            // are sent.
            if (ob.ID_SignedHours > 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a TimerEvent.</returns>
        public static List<TableField> GetFields(TimerEvent ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Any positive Status suppresses the whole event. Only Status 0 or below is sent.
            if (ob.Status > 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a OrderEvent.</returns>
        public static List<TableField> GetFields(OrderEvent ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Exactly 0 suppresses the event. Any other value, including negative, sends it in
            // full.
            if (ob.RecordChanged == 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <param name="syncType"> Type of the synchronize.</param> 
        /// <returns> The mapped fields in a QuoteOrder.</returns>
        public static List<TableField> GetFields(QuoteOrder ob, SyncType syncType)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // A pricing request sends only the fields needed to price the quote: the key,
            // customer, contract, installation, quote type and department. This applies whether or
            // not the quote has changed.
            if (syncType  == SyncType.GetPricingInfo)
            {
                fields.RemoveAll(o => o.Name != "ID_QuoteOrder" && o.Name != "FR_Kunde" && o.Name != "FR_Contract" && o.Name != "FR_Installation" && o.Name != "QuoteOrderType" && o.Name != "FR_Department");
            }
            else
            {
                if (ob.Changed == 0)
                {
                    // An unchanged quote still sends its key, Status, ValidUntil and Changed.
                    fields.RemoveAll(o => o.Name != "ID_QuoteOrder" && o.Name != "Status" && o.Name != "ValidUntil" && o.Name != "Changed");
                }
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <param name="syncType"> Type of the synchronize.</param> 
        /// <returns> The mapped fields in a QuoteOrderMaterial.</returns>
        public static List<TableField> GetFields(QuoteOrderMaterial ob, SyncType syncType)
        {
            var fields = GetAllMappedFields(ob.GetType());
            if (syncType == SyncType.GetPricingInfo)
            {
                // For a pricing request, lines whose prices are already synced are skipped. For
                // other sync types, the Changed flag decides instead.
                if (ob.PricesSynced != 0)
                {
                    fields.RemoveAll(o => true);
                }
            }
            else
            {
                if (ob.Changed == 0)
                {
                    fields.RemoveAll(o => true);
                }
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <param name="syncType"> Type of the synchronize.</param> 
        /// <returns> The mapped fields in a QuoteOrderHoursAndCosts.</returns>
        public static List<TableField> GetFields(QuoteOrderHoursAndCosts ob, SyncType syncType)
        {
            var fields = GetAllMappedFields(ob.GetType());
            if (syncType == SyncType.GetPricingInfo)
            {
                // Mirrors the QuoteOrderMaterial rule, using bool flags in place of 0/1.
                if (ob.PricesSynced == true)
                {
                    fields.RemoveAll(o => true);
                }
            }
            else
            {
                if (ob.Changed == false)
                {
                    fields.RemoveAll(o => true);
                }
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <returns> The mapped fields in a Favorittvare.</returns>
        public static List<TableField> GetFields(Favorittvare ob)
        {
            var fields = GetAllMappedFields(ob.GetType());
            // Status 0 sends no fields. Any other value sends the whole record.
            if (ob.Status == 0)
            {
                fields.RemoveAll(o => true);
            }
            return fields;
        }

        /// <summary>   
        /// Gets the fields.    
        /// </summary>  
        /// <param name="ob"> The ob.</param>   
        /// <param name="syncType"> Type of the synchronize.</param> 
        /// <returns> The fields which have changed or are new in a given
        /// object.</returns>
        public static List<TableField> GetFields(object ob,SyncType syncType)
        {
            // The exact runtime type is compared, so a subclass of one of these types does not
            // match and falls through to the full field list. Only the quote types use syncType.
            var type = ob.GetType();
            if (type == typeof(Ordre))
            {
                return GetFields((Ordre)ob);
            }
            if (type == typeof(SluttReg))
            {
                return GetFields((SluttReg)ob);
            }
            if (type == typeof(Materiell))
            {
                return GetFields((Materiell)ob);
            }
            if (type == typeof(TidAnnet))
            {
                return GetFields((TidAnnet)ob);
            }
            if (type == typeof(OrderTask))
            {
                return GetFields((OrderTask)ob);
            }
            if (type == typeof(Appointment))
            {
                return GetFields((Appointment)ob);
            }
            if (type == typeof(Timeliste))
            {
                return GetFields((Timeliste)ob);
            }
            if (type == typeof(SignedHours))
            {
                return GetFields((SignedHours)ob);
            }
            if (type == typeof(TimerEvent))
            {
                return GetFields((TimerEvent)ob);
            }
            if (type == typeof(OrderEvent))
            {
                return GetFields((OrderEvent)ob);
            }
            if (type == typeof(Favorittvare))
            {
                return GetFields((Favorittvare)ob);
            }
            if (type == typeof(QuoteOrder))
            {
                return GetFields((QuoteOrder)ob, syncType);
            }
            if (type == typeof(QuoteOrderMaterial))
            {
                return GetFields((QuoteOrderMaterial)ob, syncType);
            }
            if (type == typeof(QuoteOrderHoursAndCosts))
            {
                return GetFields((QuoteOrderHoursAndCosts)ob, syncType);
            }
            if (type == typeof(EquipmentComment))
            {
                return GetFields((EquipmentComment)ob);
            }
            // Types without a rule here always send every mapped field.
            return GetAllMappedFields(type);
        }
    }
}
