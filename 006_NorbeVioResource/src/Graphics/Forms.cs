/*
 * Maps fixed icon names to path strings through static expression-bodied getters, each handing one
 * literal to PathResolver.GetSvgPath and returning the result unchanged. No value is cached: every
 * read calls the resolver again, so there is no state to reset and no order of access to respect.
 * Many properties are aliases that pass the same literal, such as Van and OwnStore, and some
 * literals also appear in Controls. A change to one literal therefore affects only the property
 * that holds it, leaving its twins on the old name.
 */
namespace NorbeVio.Resource.Graphics
{
    /// <summary>
    /// Like Controls, the class can be instantiated but has only static properties; callers refer
    /// to them through the type name, for example Forms.Worker.
    /// </summary>
    public class Forms
    {
        public static string Internal => PathResolver.GetSvgPath("home_red");
        /// <summary>
        /// InternalYellow passes home_yellow_roof, the same literal DepartmentStore passes below,
        /// so those two return equal strings.
        /// </summary>
        public static string InternalYellow => PathResolver.GetSvgPath("home_yellow_roof");
        public static string Grouping => PathResolver.GetSvgPath("elements_tree");
        public static string GroupingDefaultValue => PathResolver.GetSvgPath("elements_tree_colours");
        /// <summary>
        /// Van and OwnStore both pass van; editing only one of the literals splits them onto
        /// different icons.
        /// </summary>
        public static string Van => PathResolver.GetSvgPath("van");
        public static string Factory => PathResolver.GetSvgPath("factory");
        public static string Equipment => PathResolver.GetSvgPath("cubes_colors");
        public static string EquipmentPreinstalled => PathResolver.GetSvgPath("cubes_yellow");
        public static string Site => PathResolver.GetSvgPath("signal_flag_blue");
        public static string Installed => PathResolver.GetSvgPath("hammer_sledge");
        public static string EquipmentLastService => PathResolver.GetSvgPath("recycle");
        public static string EquipmentLastRepair => PathResolver.GetSvgPath("wrench");
        public static string Warranty => PathResolver.GetSvgPath("handshake");
        public static string EquipmentAdditionalInfo => PathResolver.GetSvgPath("box_open");
        public static string EquipmentCustomer => PathResolver.GetSvgPath("businesspeople");
        /// <summary>
        /// These two pass check_grey and check_green, the same literals as Controls.CheckGrey and
        /// Controls.CheckGreen, so each pair returns the same string.
        /// </summary>
        public static string EquipmentNoPicture => PathResolver.GetSvgPath("check_grey");
        public static string EquipmentHasPicture => PathResolver.GetSvgPath("check_green");
        public static string Order => PathResolver.GetSvgPath("clipboard");
        public static string Participant => PathResolver.GetSvgPath("worker");
        public static string Info => PathResolver.GetSvgPath("information");
        public static string HoursAndCosts => PathResolver.GetSvgPath("clock");
        public static string OwnStore => PathResolver.GetSvgPath("van");
        public static string DepartmentStore => PathResolver.GetSvgPath("home_yellow_roof");
        /// <summary>
        /// SuppliersCatalogue passes box_open like EquipmentAdditionalInfo, and ItemGroup below
        /// passes elements_tree like Grouping; each alias is its own getter, so changing one
        /// literal leaves its twin unchanged.
        /// </summary>
        public static string SuppliersCatalogue => PathResolver.GetSvgPath("box_open");
        public static string FavouriteMaterial => PathResolver.GetSvgPath("star");
        public static string Picklist => PathResolver.GetSvgPath("shopping_cart_full");
        public static string ItemPackage => PathResolver.GetSvgPath("package");
        public static string ItemGroup => PathResolver.GetSvgPath("elements_tree");
        public static string BusinessPeople => PathResolver.GetSvgPath("businesspeople");
        public static string Contract => PathResolver.GetSvgPath("contract");
        /// <summary>
        /// Clock repeats HoursAndCosts (clock) and Worker repeats Participant (worker);
        /// BusinessPeople likewise repeats EquipmentCustomer (businesspeople).
        /// </summary>
        public static string Clock => PathResolver.GetSvgPath("clock");
        public static string Worker => PathResolver.GetSvgPath("worker");
        public static string Pricing => PathResolver.GetSvgPath("currency_dollar");
        public static string IncomeCategory => PathResolver.GetSvgPath("hand_money");
        public static string AddSmall => PathResolver.GetSvgPath("plus_green");
        public static string Remove => PathResolver.GetSvgPath("delete");
        public static string ListArrow => PathResolver.GetSvgPath("arrow-right-thin");
        /// <summary>
        /// The two logo names are the only literals with capital letters among these classes; they
        /// are passed exactly as written, so their casing must be kept when edited.
        /// </summary>
        public static string HandymanLogoSmallWhite => PathResolver.GetSvgPath("Handyman_Logo_small_white");
        public static string HandymanLogoWatermark => PathResolver.GetSvgPath("Handyman_Logo_watermark");
        public static string Close => PathResolver.GetSvgPath("close");
        public static string CloseCircleGray => PathResolver.GetSvgPath("close-circle_gray");
        public static string DeleteWhite => PathResolver.GetSvgPath("delete_white");
        public static string CloseCircleRed => PathResolver.GetSvgPath("close-circle_red");
        public static string ListWhite => PathResolver.GetSvgPath("list-white");
        public static string Workers => PathResolver.GetSvgPath("workers");
        public static string Invoice => PathResolver.GetSvgPath("credit_cards");
        public static string WorkLocation => PathResolver.GetSvgPath("earth_location");
        public static string WorkLocationWhite => PathResolver.GetSvgPath("earth_location_white");
        public static string PhotoLandscape => PathResolver.GetSvgPath("photo_landscape");
        /// <summary>
        /// EventDone, EventDismiss and EventPostpone pass media_play, media_stop and media_pause;
        /// StopTimer also passes media_stop, so it returns the same string as EventDismiss.
        /// </summary>
        public static string EventDone => PathResolver.GetSvgPath("media_play");
        public static string EventDismiss => PathResolver.GetSvgPath("media_stop");
        public static string StopTimer => PathResolver.GetSvgPath("media_stop");
        public static string EventPostpone => PathResolver.GetSvgPath("media_pause");
        public static string History => PathResolver.GetSvgPath("history");
        public static string HistoryScrollWhite => PathResolver.GetSvgPath("history_scroll_white");
        public static string Formula => PathResolver.GetSvgPath("formula");
        /// <summary>
        /// SetWorker passes worker_white, the white variant of the literal Worker uses, while
        /// WorkerGrey passes worker_grey.
        /// </summary>
        public static string SetWorker => PathResolver.GetSvgPath("worker_white");
        public static string WorkerGrey => PathResolver.GetSvgPath("worker_grey");
        public static string Upload => PathResolver.GetSvgPath("upload");
        public static string NotePinned => PathResolver.GetSvgPath("note_pinned");
        public static string Circuits => PathResolver.GetSvgPath("graph_connection");
        public static string Sun => PathResolver.GetSvgPath("sun");
        public static string Unlock => PathResolver.GetSvgPath("lock_open");
        public static string CarSedan => PathResolver.GetSvgPath("car_sedan");
        public static string CarSedanWhite => PathResolver.GetSvgPath("car_sedan_white");
        public static string Stopwatch => PathResolver.GetSvgPath("stopwatch");
        public static string StopwatchWhite => PathResolver.GetSvgPath("stopwatch_white");
        public static string Cup => PathResolver.GetSvgPath("cup");
        public static string CupWhite => PathResolver.GetSvgPath("cup_white");
        public static string MoonHalf => PathResolver.GetSvgPath("moon_half");
        /// <summary>
        /// Clipboard passes clipboard, the same literal as Order near the top of the class.
        /// </summary>
        public static string Clipboard => PathResolver.GetSvgPath("clipboard");
        public static string ClipboardChecksWhite => PathResolver.GetSvgPath("clipboard_checks_white");
        public static string DocumentTextStopwatch => PathResolver.GetSvgPath("document_text_stopwatch");
        public static string PalmTree => PathResolver.GetSvgPath("palm_tree");
        public static string Doctor => PathResolver.GetSvgPath("doctor");
    }
}
