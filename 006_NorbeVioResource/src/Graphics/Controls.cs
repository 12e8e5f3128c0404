/*
 * Maps fixed icon names to path strings. Every property is a static expression-bodied getter that
 * passes one literal name to PathResolver.GetSvgPath and returns the result unchanged. Nothing is
 * stored, so each read calls the resolver again and there is no shared state or call order to
 * respect. Several literals recur, both inside this class and in Forms, so two properties
 * returning equal strings is expected and not a sign of a single source.
 */
namespace NorbeVio.Resource.Graphics
{
    /// <summary>
    /// The class is not static but has only static members, so an instance adds nothing; callers go
    /// through the type name, for example Controls.CheckGreen.
    /// </summary>
    public class Controls
    {
        /// <summary>
        /// MenuViewExapanded and MenuViewCollapsed differ only in the direction word of their icon
        /// name, arrow_up_thin versus arrow_down_thin.
        /// </summary>
        public static string MenuViewExapanded => PathResolver.GetSvgPath("arrow_up_thin");
        public static string MenuViewCollapsed => PathResolver.GetSvgPath("arrow_down_thin");
        /// <summary>
        /// SyncWork passes stopwatch, the same literal Forms.Stopwatch passes, so both calls hand
        /// the resolver an identical argument.
        /// </summary>
        public static string SyncUploaded => PathResolver.GetSvgPath("nav_up");
        public static string SyncDownloaded => PathResolver.GetSvgPath("nav_down_green");
        public static string SyncWork => PathResolver.GetSvgPath("stopwatch");
        /// <summary>
        /// Each Nav property passes a name ending in _white; NavTimer's stopwatch_white is also the
        /// literal behind Forms.StopwatchWhite.
        /// </summary>
        public static string NavHamburger => PathResolver.GetSvgPath("menu_white");
        public static string NavLeftArrow => PathResolver.GetSvgPath("arrow_back_white");
        public static string NavFastNav => PathResolver.GetSvgPath("arrow_drop_down_white");
        public static string NavMagnify => PathResolver.GetSvgPath("magnifying_white");
        public static string NavTimer => PathResolver.GetSvgPath("stopwatch_white");
        public static string NavPageMenu => PathResolver.GetSvgPath("dots_vertical_white");
        public static string SearchMagnifyBlack => PathResolver.GetSvgPath("magnify");
        public static string SearchDelete => PathResolver.GetSvgPath("delete");
        public static string SortAscending => PathResolver.GetSvgPath("sort_up");
        public static string SortDescending => PathResolver.GetSvgPath("sort_down");
        /// <summary>
        /// SortAscendingBlackSmall passes sort_up exactly like SortAscending, and the descending
        /// pair both pass sort_down, so each pair yields the same string and nothing in the call
        /// distinguishes them.
        /// </summary>
        public static string SortAscendingBlackSmall => PathResolver.GetSvgPath("sort_up");
        public static string SortDescendingBlackSmall => PathResolver.GetSvgPath("sort_down");
        public static string CheckGrey => PathResolver.GetSvgPath("check_grey");
        public static string CheckGreen => PathResolver.GetSvgPath("check_green");
        /// <summary>
        /// Literals mix hyphens (arrow-right-thin, close-circle) with underscores (calendar_red),
        /// so edits must keep each name exactly as written, since a changed separator is a
        /// different argument to GetSvgPath.
        /// </summary>
        public static string PopupArrow => PathResolver.GetSvgPath("arrow-right-thin");
        public static string DatePicker => PathResolver.GetSvgPath("calendar_red");
        public static string Dictionary => PathResolver.GetSvgPath("book_tabs");
        public static string ValidationWarning => PathResolver.GetSvgPath("sign_warning_filled_yellow");
        public static string ClearButton => PathResolver.GetSvgPath("close-circle");
        public static string PickerExpandButton => PathResolver.GetSvgPath("arrow-down-drop-circle-outline");
        public static string PickerContextMenu => PathResolver.GetSvgPath("dots_vertical");
        public static string ListViewGroupExpanded => PathResolver.GetSvgPath("nav-arrow-up");
        public static string ListViewGroupCollapsed => PathResolver.GetSvgPath("nav-arrow-down");
        /// <summary>
        /// Radio icons span on/off by enabled/disabled across four properties; the fourth,
        /// RadioOffDisabled, sits further down the class but completes this set.
        /// </summary>
        public static string RadioOnEnabled => PathResolver.GetSvgPath("radiobox-marked");
        public static string RadioOnDisabled => PathResolver.GetSvgPath("radiobox-marked-disabled");
        public static string RadioOffEnabled => PathResolver.GetSvgPath("radiobox-blank");
        public static string BarcodeWhite => PathResolver.GetSvgPath("barcode_white");
        public static string CheckBoxMultipleMarkedWhite => PathResolver.GetSvgPath("checkbox_multiple_marked_white");
        public static string CheckBoxMultipleBlankWhite => PathResolver.GetSvgPath("checkbox_multiple_blank_outline_white");
        public static string PlusWhite => PathResolver.GetSvgPath("plus_white");
        public static string CameraWhite => PathResolver.GetSvgPath("camera_white");
        public static string SignatureWhite => PathResolver.GetSvgPath("signature_white");
        public static string WrenchPlusWhite => PathResolver.GetSvgPath("wrench_plus_white");
        public static string WorkersPlusWhite => PathResolver.GetSvgPath("workers_plus_white");
        public static string CheckWhite => PathResolver.GetSvgPath("check_white");
        public static string CheckWhiteThick => PathResolver.GetSvgPath("check_white_thick");
        /// <summary>
        /// The checkbox-* names here are separate from the check_* names used by CheckGrey,
        /// CheckGreen and CheckWhite above.
        /// </summary>
        public static string CheckboxMarked => PathResolver.GetSvgPath("checkbox-marked");
        public static string CheckboxBlank => PathResolver.GetSvgPath("checkbox-blank");
        public static string CheckboxBlankDisabled => PathResolver.GetSvgPath("checkbox-blank-outline-disabled");
        public static string RadioOffDisabled => PathResolver.GetSvgPath("radiobox-blank-disabled");
        public static string EmailWhite => PathResolver.GetSvgPath("email-outline-white");
        public static string FilterWhite => PathResolver.GetSvgPath("filter-white");
        public static string CloseWhite => PathResolver.GetSvgPath("close_white");
        public static string ClipboardPlusWhite => PathResolver.GetSvgPath("clipboard-plus");
        public static string PencilWhite => PathResolver.GetSvgPath("pencil_white");
        public static string PrinterWhite => PathResolver.GetSvgPath("printer_white");
        public static string ListViewModeTree => PathResolver.GetSvgPath("text_tree");
        public static string ListViewModeList => PathResolver.GetSvgPath("text_list");
        public static string ListViewModeTimeLine => PathResolver.GetSvgPath("text_timeline");
        /// <summary>
        /// The four Schedule properties pass names beginning with calendar_, distinct from
        /// DatePicker's calendar_red.
        /// </summary>
        public static string ScheduleDay => PathResolver.GetSvgPath("calendar_1");
        public static string ScheduleWeek => PathResolver.GetSvgPath("calendar_7");
        public static string ScheduleMonth => PathResolver.GetSvgPath("calendar_31");
        public static string ScheduleTimeline => PathResolver.GetSvgPath("calendar_timeline");
        public static string RefreshWhite => PathResolver.GetSvgPath("refresh-white");
        public static string CalculatorWrenchWhite => PathResolver.GetSvgPath("calculator_wrench");
        public static string RefreshBlue => PathResolver.GetSvgPath("refresh_blue");
        public static string Lock => PathResolver.GetSvgPath("lock");
        public static string NFC => PathResolver.GetSvgPath("nfc-combined");
        public static string RefreshGrey => PathResolver.GetSvgPath("nav_refresh_grey");
        public static string SettingsWhite => PathResolver.GetSvgPath("gearwheel_white");
        public static string AcceptWhite => PathResolver.GetSvgPath("hand_thumb_up_white");
    }
}
