/*
 * Maps one settings row through sqlite-net. The plain get/set properties hold the stored columns,
 * and the [Ignore] members derive typed views from those columns. Dates are stored as text and
 * exposed through DateTime wrappers that parse on get and format on set, so assigning a wrapper
 * rewrites its backing string. Integer bitmasks are decoded by the Rettigheter and
 * LagerInnstillinger classes, which are built lazily and cached in private fields on first read.
 * Several permission properties combine license, sync and equipment-rule flag enums into single
 * yes-or-no answers.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class Settings
    {
        /// <summary>
        /// Cache for RettigheterFlags; it stays null until that property is first read.
        /// </summary>
        private Rettigheter _rettigheterFlags;
        /// <summary>
        /// Cache for LagerInnstillingerFlags, filled the same way on first read.
        /// </summary>
        private LagerInnstillinger _lagerInnstillingerFlags;

		/// <summary>
		/// Casts the raw TMSSettings integer to the TmsSettings enum on every read; [Ignore] keeps
		/// it out of the table.
		/// </summary>
		[Ignore]
		public TmsSettings TmsSettingsEnum => (TmsSettings)TMSSettings;

	    /// <summary>
	    /// Zero and negative LagerNr both count as no store, whereas DefaultStoreId treats only
	    /// exactly zero as unset.
	    /// </summary>
	    [Ignore]
	    public bool UserHasStore => this.LagerNr > 0;

        /// <summary>
        /// True when TMSSettings shares at least one bit with TmsAndContinuousTimersInUse; all
        /// other bits in TMSSettings are masked away before the comparison.
        /// </summary>
        public bool TmsAndContinuousTimersInUse => (TmsSettingsEnum & TmsSettings.TmsAndContinuousTimersInUse) > 0;
        /// <summary>
        /// Built on first read from the Rettigheter value at that moment and stored in
        /// _rettigheterFlags, so every later read returns that same object even if Rettigheter is
        /// reassigned afterwards. In the expression, (int)Rettigheter casts the SettingsRights
        /// property, while new Rettigheter names the decoding class declared below.
        /// </summary>
        [Ignore]
        public Rettigheter RettigheterFlags => _rettigheterFlags ?? (_rettigheterFlags = new Rettigheter((int)Rettigheter));

        /// <summary>
        /// Same lazy cache pattern as RettigheterFlags; the constructor argument is the int
        /// LagerInnstillinger column, not the class of the same name.
        /// </summary>
        [Ignore]
        public LagerInnstillinger LagerInnstillingerFlags => _lagerInnstillingerFlags ?? (_lagerInnstillingerFlags = new LagerInnstillinger(LagerInnstillinger));

        /// <summary>
        /// Falls back to EgetLagerHPC only when LagerNr is exactly 0: LagerNr 0 with EgetLagerHPC 7
        /// gives 7, and LagerNr 3 gives 3 whatever EgetLagerHPC holds.
        /// </summary>
        public int DefaultStoreId => LagerNr == 0 ? EgetLagerHPC : LagerNr;

        /// <summary>
        /// Needs both a positive ForetrukketGrossist and the value-4 bit of LagerInnstillinger. For
        /// example, ForetrukketGrossist 12 with LagerInnstillinger 5 (bits 1 and 4) gives true,
        /// while ForetrukketGrossist 0 gives false whatever the bits are.
        /// </summary>
        public bool UsePreferredSupplier => ForetrukketGrossist > 0 && LagerInnstillingerFlags.UsePreferredSupplier;
        /// <summary>
        /// Depends only on LicenseHoursAndCostsClient; LicenseHoursAndCostsIncludeChecklists is not
        /// consulted here.
        /// </summary>
        public bool LicenseHoursAndCostsClientWithOrWithoutChecklist => LisensInfo.HasFlag(LicenseInfo.LicenseHoursAndCostsClient);

        /// <summary>
        /// False only when all three conditions hold: the license has LicenseHoursAndCostsClient,
        /// AutoSyncInnstillinger has AutoSyncMultipleEquipmentEdit, and the license lacks
        /// LicenseHoursAndCostsIncludeChecklists. Every other combination yields true. In the
        /// middle term, the first AutoSyncInnstillinger is the property and the second resolves to
        /// the enum type of the same name.
        /// </summary>
        public bool ChecklistAvailableBasedOnHCLicense => !LisensInfo.HasFlag(LicenseInfo.LicenseHoursAndCostsClient) || !AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.AutoSyncMultipleEquipmentEdit) || LisensInfo.HasFlag(LicenseInfo.LicenseHoursAndCostsIncludeChecklists);

        /// <summary>
        /// Primary key of the mapped table; sqlite-net's Update and Delete locate the row by this
        /// value.
        /// </summary>
        [PrimaryKey]
        public int IdAns { get; set; }
		public int IdKl { get; set; }
		public string InstallasjonID { get; set; }
		public int LagerNr { get; set; }
		public string Versjon { get; set; }
		public int Produkt { get; set; }
		public int Hovedlager { get; set; }
		/// <summary>
		/// Raw rights bitmask; individual bits are read through RettigheterFlags.
		/// </summary>
		public SettingsRights Rettigheter { get; set; }
		public int TabellerSeriell { get; set; }
		public ReplaceBasicDataFlag TabellerRAS { get; set; }
		public ReplacePricesOrCustomersFlag ErstattPris { get; set; }
		public double MVASats { get; set; }
		public int EgetLagerHPC { get; set; }
		public LicenseInfo LisensInfo { get; set; }
		public int ForetrukketGrossist { get; set; }
		public int AktiverOrdre { get; set; }
		public int AktiverOrdreDeltager { get; set; }
		public bool OppdatEgetLager { get; set; }
		public string EgetLagerOppdatert { get; set; }
		public string FirmaNavn { get; set; }
		public string OrgNummer { get; set; }
		public int ErstattSoftware { get; set; }
		/// <summary>
		/// Raw store-settings bitmask decoded by LagerInnstillingerFlags; a class of the same name
		/// does the decoding.
		/// </summary>
		public int LagerInnstillinger { get; set; }
		public int TimelisteAntallUker { get; set; }
		public int SluttKonvertert { get; set; }
		public int DefKBFlagg { get; set; }
		public string DefKB1 { get; set; }
		public string DefKB2 { get; set; }
		public string DefKB3 { get; set; }
		public int RegelNyeOrdre { get; set; }
		public string SistOrdreSync { get; set; }
		public int ElementerVanlig { get; set; }
		public int ElementerIntern { get; set; }
		/// <summary>
		/// Stored date text that StockCountingDateTime reads and writes.
		/// </summary>
		public string DatoLagertelling { get; set; }
		public int FR_Avdeling { get; set; }
		public string AnsattGUID { get; set; }
		public int BackUpEnabled { get; set; }
		public bool KBBrukDefault { get; set; }
		public int Spraak { get; set; }
		public int SyncType { get; set; }
		public string SjekkVarenummer { get; set; }
		public bool OrdrebekreftelseTilatt { get; set; }
		public int FinnesBestillinger { get; set; }
		public int FinnesLagerbevegelser { get; set; }
		public int FinnesKunder { get; set; }
		public int FinnesPriser { get; set; }
		public int FinnesHovedlager { get; set; }
		public string DivVareMin { get; set; }
		public string DivVareMax { get; set; }
		public string EMVareNrDiv { get; set; }
		public string InstallasjonsGUID { get; set; }
		public string AvdAdresse1 { get; set; }
		public string AvdGateNummer { get; set; }
		public string AvdAdresse2 { get; set; }
		public string AvdPostnr { get; set; }
		public string AvdPoststed { get; set; }
		public int FinnesMottak { get; set; }
		public double SammenligningGrense { get; set; }
		public double SammenligningMinBelop { get; set; }
		public bool SkjulPriser { get; set; }
		public bool KjentKundeKreves { get; set; }
		public int DivVareKostKreves { get; set; }
		public int AllowDateCorrection { get; set; }
		public int UseOrderAddressInOrderPO { get; set; }
		public int NELFOMember { get; set; }
		public int DisableOrderDelete { get; set; }
		public int AutoSyncEtterBestilling { get; set; }
		public bool EnBeskrivelse { get; set; }
		public int BeskrivelseLengde { get; set; }
		public bool Category0_EditAllowed { get; set; }
		public bool Category999_EditAllowed { get; set; }

		/// <summary>
		/// Attributes like this map the underscore-free property names onto the underscored column
		/// names in the table.
		/// </summary>
		[Column("Category0_Label")]
		public string Category0Label { get; set; }

		[Column("Category1_Label")]
		public string Category1Label { get; set; }

		[Column("Category10_Label")]
		public string Category10Label { get; set; }

		[Column("Category999_Label")]
		public string Category999Label { get; set; }

		public bool Category1_EditAllowed { get; set; }
		public string SyncIP { get; set; }
		public string SyncIP2 { get; set; }
		public int SyncPort { get; set; }
		public int SyncPort2 { get; set; }
		public string SyncPassword { get; set; }
		/// <summary>
		/// The property and its enum type share the name AutoSyncInnstillinger, so member access on
		/// the enum type inside this class still resolves to the enum.
		/// </summary>
		public AutoSyncInnstillinger AutoSyncInnstillinger { get; set; }
		public bool ShowInCalendarAllowed { get; set; }
	    public string HandymanMenuSequence { get; set; }
		public bool StoppeklokkeVelgOrdre { get; set; }
		public string NumeriskFormat { get; set; }
		public int PurchaseOrderCounter { get; set; }
		public string ABAXUserID { get; set; }
		public string ABAXPassword { get; set; }

		public TimerAutoTaskActivationMode AutoTimerTaskActivation { get; set; }
		/// <summary>
		/// Raw integer behind TmsSettingsEnum and TmsAndContinuousTimersInUse.
		/// </summary>
		public int TMSSettings { get; set; }
        public string TMSStartDayPassw { get; set; }
        public int TMSDefaultOrderPause { get; set; }
        public int TMSDefaultSalCodeWork { get; set; }
        public int TMSDefaultSalCodeTravel { get; set; }
        public int TMSDefaultSalCodeBreak { get; set; }
        public int TMSDefaultChecklistTypeStartDay { get; set; }
		public int TMSDefaultOrderChecklistStartDay { get; set; }
		public int TMSDefaultChecklistTypeEndDay { get; set; }
		public int TMSDefaultOrderChecklistEndDay { get; set; }
        public int TMSRestrictAccessType { get; set; }
		public int MileageUnit { get; set; }
		public CustomerSignatureLockOptions KundeSigLaasType { get; set; }
		public bool LedigeVis { get; set; }
		public bool HoursMinutesInput { get; set; }
		public int WizardCustomerRefVisible { get; set; }
		public int WizardCustomerRefMandatory { get; set; }
		public int WizardRequisistionVisible { get; set; }
		public int WizardRequisistionMandatory { get; set; }
		public int WizardOrderLabelVisible { get; set; }
		public int WizardOrderLabelMandatory { get; set; }
		public int WizardInvoiceCostTypeAgreedWork { get; set; }
        public int WizardInvoiceCostTypeAdditions { get; set; }
        public int WizardInvoiceCostTypeChanges { get; set; }
        public int WizardInvoiceCostTypeRework { get; set; }
		public int WizardInvoiceCostTypewarantywork { get; set; }
        public string BrukerID { get; set; }
		public bool StoppeklokkePauseOverlap { get; set; }
		public int TMSDefaultSalCodeTravelKm { get; set; }
		public bool TMSTravelKmRequired { get; set; }
		public int AvdLongitude { get; set; }
		public int AvdLatitude { get; set; }
		public int UseSecondaryCustomer { get; set; }
		public string GCMRegistrationId { get; set; }
		public int TimeReminderActivate { get; set; }

        /// <summary>
        /// The TimeReminder times are kept as text and read through the DateTime wrappers further
        /// down.
        /// </summary>
        public string TimeReminderFirstTime { get; set; }
		public string TimeReminderLastTime { get; set; }
		public string TimeReminderRepeatAfter { get; set; }
		public int TimeReminderDailyMonday { get; set; }
		public int TimeReminderDailyTuesday { get; set; }
		public int TimeReminderDailyWednesday { get; set; }
		public int TimeReminderDailyThursday { get; set; }
		public int TimeReminderDailyFriday { get; set; }
		public int TimeReminderDailySaturday { get; set; }
		public int TimeReminderDailySunday { get; set; }
		public int TimeReminderDayMinimumHours { get; set; }
		public string TimeReminderDayMessage { get; set; }
		public int TimeReminderWeekMinimumHours { get; set; }
		public int TimeReminderWeekStartDay { get; set; }
		public int TimeReminderWeekLastReminderDay { get; set; }
        public string TimeReminderWeekLastReminderTime { get; set; }
		public string TimeReminderWeekMessage { get; set; }
		public int TimeReminderWeekRestrictAfterLast { get; set; }
		public int TimeReminderTypeNormal { get; set; }
		public int TimeReminderTypeOvertime { get; set; }
		public int TimeReminderTypeHoliday { get; set; }
		public int TimeReminderTypeSickleave { get; set; }
		public string TimeReminderSyncMessage { get; set; }


		/// <summary>
		/// Parses WorkDayStart on each read; the setter overwrites WorkDayStart, so the string
		/// column is the only stored state.
		/// </summary>
		[Ignore]
		public DateTime? WorkDayStartTime
		{
			get => DateHelper.GetNullableDateTime(WorkDayStart);
			set => WorkDayStart = DateHelper.GetDbDateTimeString(value, false);
		}

		/// <summary>
		/// Reads and writes the WorkDayEnd column the same way WorkDayStartTime uses WorkDayStart.
		/// </summary>
		[Ignore]
		public DateTime? WorkDateEndTime
		{
			get => DateHelper.GetNullableDateTime(WorkDayEnd);
			set => WorkDayEnd = DateHelper.GetDbDateTimeString(value, false);
		}

		/// <summary>
		/// Nullable wrapper like the two above, converting to and from DatoLagertelling.
		/// </summary>
		[Ignore]
		public DateTime? StockCountingDateTime
		{
			get => DateHelper.GetNullableDateTime(DatoLagertelling);
			set => DatoLagertelling = DateHelper.GetDbDateTimeString(value, false);
		}

		/// <summary>
		/// Unlike the nullable wrappers above, this wrapper and the three after it use
		/// ConvertToSqlDate and ConvertToSqlDateText and expose a non-nullable DateTime over their
		/// text columns.
		/// </summary>
		[Ignore]
		public DateTime TimeReminderRepeatAfterDateTime
		{
			get => DateHelper.ConvertToSqlDate(TimeReminderRepeatAfter);
			set => TimeReminderRepeatAfter = DateHelper.ConvertToSqlDateText(value, false);
		}

		[Ignore]
		public DateTime TimeReminderFirstTimeDateTime
		{
			get => DateHelper.ConvertToSqlDate(TimeReminderFirstTime);
			set => TimeReminderFirstTime = DateHelper.ConvertToSqlDateText(value, false);
		}

		[Ignore]
		public DateTime TimeReminderLastTimeDateTime
		{
			get => DateHelper.ConvertToSqlDate(TimeReminderLastTime);
			set => TimeReminderLastTime = DateHelper.ConvertToSqlDateText(value, false);
		}

		[Ignore]
		public DateTime TimeReminderWeekLastReminderDateTime
		{
			get => DateHelper.ConvertToSqlDate(TimeReminderWeekLastReminderTime);
			set => TimeReminderWeekLastReminderTime = DateHelper.ConvertToSqlDateText(value, false);
		}

		public int InstallationNumberTemplate { get; set; }
        public int InstallationNumberOnlyOwn { get; set; }
        public int InstallationOrigin { get; set; }
        public int OrderCategoryHistoricalIO { get; set; }
        public ExternalNumberServiceTypeEnum ExternalOrderNumberServiceType { get; set; }
        public int UniqueInstallationIdB { get; set; }
        public int WizardPageWorkOrderInvoicing { get; set; }
        public int WizardPageInstallationInvoicing { get; set; }
        public int WizardPageRepairOrderInvoicing { get; set; }
        public bool AllowEditEquipment { get; set; }
		public bool DisplayEquipmentNumber { get; set; }
		public bool CreateOrdersOnEquipmentOnly { get; set; }
		public bool ForbidAddEditTasksOnPda { get; set; }
		public bool ForbidChangeInstallationForRoOnPda { get; set; }
		public bool QuicklistChanged { get; set; }

		/// <summary>
		/// Maps to the underscored Order_ column; the Quote_ properties below follow the same
		/// pattern.
		/// </summary>
		[Column("Order_AllowToCreateWorkOrders")]
		public bool OrderAllowToCreateWorkOrders { get; set; }

		[Column("Order_AllowToCreateInstallationOrders")]
		public bool OrderAllowToCreateInstallationOrders { get; set; }

		public bool QuoteCreateAllowed { get; set; }

		[Column("Quote_AllowOnWorkOrders")]
		public bool QuoteAllowOnWorkOrders { get; set; }

		[Column("Quote_AllowOnInstallationOrders")]
		public bool QuoteAllowOnInstallationOrders { get; set; }

		[Column("Quote_AllowOnRepairOrders")]
		public bool QuoteAllowOnRepairOrders { get; set; }

		public double QuotePriceLimit { get; set; }
		public MobilePriceShowingRulesEnum MobilePriceShowingRules { get; set; }
		public bool MobileQuoteCustomerSignatureRequired { get; set; }
		public bool AgreedPriceOnHoursAndCostsAllowed { get; set; }
		public int DefaultIncomeCategory { get; set; }
		/// <summary>
		/// Text columns behind WorkDayStartTime and WorkDateEndTime; code elsewhere in this class
		/// reaches them through those wrappers.
		/// </summary>
		public string WorkDayStart { get; set; }
		public string WorkDayEnd { get; set; }
		public bool WizardDescriptionRequired { get; set; }
		public string ElectronicTravelLogToken { get; set; }
		public MultideviceEnum Multidevice { get; set; }
        public bool ChecklistSignedReadonly { get; set; }
		public AllowPDAToEditCategoryEnum AllowPDAToEditMainOrderCategory { get; set; }
		public AllowPDAToEditCategoryEnum AllowPDAToEditExtraOrderCategory1 { get; set; }
		public AllowPDAToEditCategoryEnum AllowPDAToEditExtraOrderCategory2 { get; set; }
		public bool MaterialUpdateStockFromPlannedQuantity { get; set; }
		public EditEquipmentRulesEnum EditEquipmentRules { get; set; }
		public bool CreateOrdersOnSiteEquipmentOnContractOnly { get; set; }
        public bool RequireStoreForNotUsedMaterials { get; set; }
        public bool StoreAdjustmentsRequiresFromToStore { get; set; }
        public bool ArticleNumberMustBeFromPriceListOrMisc { get; set; }
		public bool DefaultSecondaryCustomerLocked { get; set; }
        /// <summary>
        /// The company's default texts for a new equipment's Placed and Serves.
        /// </summary>
        public string PlacedText { get; set; }
        public string ServesText { get; set; }


        /// <summary>
        /// Each of the eight EditEquipmentRules_ properties grants its permission when the
        /// AllowEditEquipment bool is true or when the matching EditEquipmentRules flag is set. For
        /// example, AllowEditEquipment false with only AllowAddEquipment set makes
        /// EditEquipmentRules_AllowAddEquipment true and EditEquipmentRules_AllowChangeComments
        /// false, while AllowEditEquipment true makes all eight true.
        /// </summary>
        [Ignore]
		public bool EditEquipmentRules_AllowEditEquipment => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowEditEquipment);

		
        [Ignore]
		public bool EditEquipmentRules_AllowAddEquipment => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowAddEquipment);

		
        [Ignore]
		public bool EditEquipmentRules_AllowChangeDatesAndWarranty => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowChangeDatesAndWarranty);

		
        [Ignore]
		public bool EditEquipmentRules_AllowChangeSiteRelation => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowChangeSiteRelation);

		
        [Ignore]
		public bool EditEquipmentRules_AllowChangePreferredTechnicians => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowChangePreferredTechnicians);

		
        [Ignore]
		public bool EditEquipmentRules_AllowChangeComments => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowChangeComments);

		
        [Ignore]
		public bool EditEquipmentRules_AllowChangeOtherInfo => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowChangeOtherInfo);

		
        [Ignore]
		public bool EditEquipmentRules_AllowedEditEquipmentDocuments => AllowEditEquipment || EditEquipmentRules.HasFlag(EditEquipmentRulesEnum.AllowedEditEquipmentDocuments);

		
        /// <summary>
        /// True when LisensInfo includes the LicenseService flag.
        /// </summary>
        [Ignore]
		public bool ServiceModuleLicense => LisensInfo.HasFlag(LicenseInfo.LicenseService);
    }

	/// <summary>
	/// Read-only view over the rights integer. Each of its 21 properties tests one bit, from value
	/// 1 up to 1048576, and higher bits are ignored. The stored value cannot change, so a different
	/// mask needs a new instance.
	/// </summary>
	public class Rettigheter
	{
		private readonly int _val;

		public bool HPCLager => (_val & 1) != 0;
		public bool HPCLagerAdvarsel => (_val & 2) != 0;
		public bool HPCTidAnnet => (_val & 4) != 0;
		public bool HPCTidAnnetAdvarsel => (_val & 8) != 0;
		public bool HPCBestilling => (_val & 16) != 0;
		public bool HPCBestillingGros => (_val & 32) != 0;
		public bool HPCBestillingOrdre => (_val & 64) != 0;
		public bool OppdatLager => (_val & 128) != 0;
		public bool AvtalPris => (_val & 256) != 0;
		public bool SignaturKreves => (_val & 512) != 0;
		public bool HPCTidAnnetLisens => (_val & 1024) != 0;
		public bool KundeSigLaas => (_val & 2048) != 0;
		public bool EndreAlleSjekklister => (_val & 4096) != 0;
		public bool AvsluttUtenSjekkliste => (_val & 8192) != 0;
		public bool OrdreSignaturKreves => (_val & 16384) != 0;
		public bool SocketScannerEnabled => (_val & 32768) != 0;
		public bool ResourcePlannerLicence => (_val & 65536) != 0;
		public bool UseAddress34 => (_val & 131072) != 0;
		public bool AllowSetOrderToFree => (_val & 262144) != 0;
		public bool AllowNewOrderWithKnownIDUndefined => (_val & 524288) != 0;
		public bool PurchaseToCompanyStore => (_val & 1048576) != 0;

		/// <summary>
		/// Stores the value as given, without masking or validating any bits.
		/// </summary>
		public Rettigheter(int val)
		{
			_val = val;
		}


	}

	/// <summary>
	/// Same pattern for the store-settings integer, with four bits from value 1 to 8. For example,
	/// 6 makes PurchaseOrderCheckedByOfficialInCharge and UsePreferredSupplier true and the other
	/// two false.
	/// </summary>
	public class LagerInnstillinger
	{
		private readonly int _val;

		public bool UsePackageSize => (_val & 1) != 0;
		public bool PurchaseOrderCheckedByOfficialInCharge => (_val & 2) != 0;
		public bool UsePreferredSupplier => (_val & 4) != 0;
		public bool NumericPurchaseOrderId => (_val & 8) != 0;

		public LagerInnstillinger(int val)
		{
			_val = val;
		}
	}
}
