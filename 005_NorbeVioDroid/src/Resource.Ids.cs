/*
 * Resource ids for two animations and two drawables, plus int[] slots for styleable attribute
 * groups, all declared in partial classes so that other declarations of Resource and its nested
 * classes merge with these into one type at compile time. Code names a resource through these
 * fields, for example Resource.Animation.slide_in_left_animation, instead of the raw number. The
 * animation and drawable ids are compile-time constants. The styleable arrays are mutable static
 * fields with no initializer in these declarations.
 */
namespace NorbeVio.Droid
{
    public partial class Resource
    {
        public partial class Animation
        {
            /// <summary>
            /// Being const, each value is copied into every assembly that reads it when that
            /// assembly is compiled, so a changed number here only reaches callers after they are
            /// rebuilt.
            /// </summary>
            public const int slide_in_left_animation = 2130771968;
            public const int slide_in_right_animation = 2130771969;
            public const int slide_out_left_animation = 2130771970;
            /// <summary>
            /// The four animation ids are consecutive integers: 2130771968 for slide_in_left up to
            /// 2130771971 for slide_out_right, each one more than the one before.
            /// </summary>
            public const int slide_out_right_animation = 2130771971;
        }

        public partial class Drawable
        {
            /// <summary>
            /// Like the animation ids these are constants, so they can serve as case labels in a
            /// switch, which the styleable arrays below cannot; the two values, 2131165300 and
            /// 2131165557, are not adjacent.
            /// </summary>
            public const int clear = 2131165300;
            public const int remove_icon = 2131165557;
        }

        public partial class Styleable
        {
            /// <summary>
            /// Each styleable field is a static int[] with no initializer, so it holds null until
            /// something assigns it, and reading Length or an element before then throws
            /// NullReferenceException. The fields are neither readonly nor const, so any code can
            /// replace an array or change its elements, and every reader sees the change.
            /// </summary>
            public static int[] ActionBar;
            public static int[] ActionBarLayout;
            public static int[] ActionMenuItemView;
            public static int[] ActionMenuView;
            public static int[] ActionMode;
            public static int[] ActivityChooserView;
            public static int[] AlertDialog;
            public static int[] AnimatedStateListDrawableCompat;
            public static int[] AnimatedStateListDrawableItem;
            public static int[] AnimatedStateListDrawableTransition;
            public static int[] AppBarLayout;
            public static int[] AppBarLayoutStates;
            public static int[] AppBarLayout_Layout;
            public static int[] AppCompatImageView;
            public static int[] AppCompatSeekBar;
            public static int[] AppCompatTextHelper;
            public static int[] AppCompatTextView;
            /// <summary>
            /// On Android a styleable array lists attribute resource ids and is passed to
            /// ObtainStyledAttributes, which returns the values in the same order as the array, so
            /// the order of elements matters to any code that reads the result by index.
            /// </summary>
            public static int[] AppCompatTheme;
            public static int[] AppDataSearch;
            public static int[] Badge;
            public static int[] BottomAppBar;
            public static int[] BottomNavigationView;
            public static int[] BottomSheetBehavior_Layout;
            public static int[] ButtonBarLayout;
            public static int[] CardView;
            public static int[] Chip;
            public static int[] ChipGroup;
            public static int[] CollapsingToolbarLayout;
            public static int[] CollapsingToolbarLayout_Layout;
            public static int[] ColorStateListItem;
            public static int[] CompoundButton;
            public static int[] CoordinatorLayout;
            public static int[] CoordinatorLayout_Layout;
            public static int[] Corpus;
            public static int[] DrawableStates;
            public static int[] DrawerArrowToggle;
            public static int[] DrawerLayout;
            public static int[] ExtendedFloatingActionButton;
            public static int[] ExtendedFloatingActionButton_Behavior_Layout;
            public static int[] FeatureParam;
            public static int[] FloatingActionButton;
            public static int[] FloatingActionButton_Behavior_Layout;
            public static int[] FlowLayout;
            public static int[] FontFamily;
            public static int[] FontFamilyFont;
            public static int[] ForegroundLinearLayout;
            public static int[] Fragment;
            public static int[] FragmentContainerView;
            public static int[] GlobalSearch;
            public static int[] GlobalSearchCorpus;
            public static int[] GlobalSearchSection;
            public static int[] GradientColor;
            public static int[] GradientColorItem;
            public static int[] IMECorpus;
            public static int[] ItemsViewRendererTheme;
            public static int[] LinearLayoutCompat;
            public static int[] LinearLayoutCompat_Layout;
            public static int[] ListPopupWindow;
            public static int[] LoadingImageView;
            public static int[] MapAttrs;
            public static int[] MaterialAlertDialog;
            public static int[] MaterialAlertDialogTheme;
            public static int[] MaterialButton;
            public static int[] MaterialButtonToggleGroup;
            public static int[] MaterialCalendar;
            public static int[] MaterialCalendarItem;
            public static int[] MaterialCardView;
            public static int[] MaterialCheckBox;
            public static int[] MaterialRadioButton;
            public static int[] MaterialShape;
            public static int[] MaterialTextAppearance;
            public static int[] MaterialTextView;
            public static int[] MediaRouteButton;
            public static int[] MenuGroup;
            public static int[] MenuItem;
            public static int[] MenuView;
            public static int[] NavigationView;
            public static int[] PopupWindow;
            public static int[] PopupWindowBackgroundState;
            public static int[] RecycleListView;
            public static int[] RecyclerView;
            public static int[] ScrimInsetsFrameLayout;
            public static int[] ScrollingViewBehavior_Layout;
            public static int[] ScrollViewRendererTheme;
            public static int[] SearchView;
            public static int[] Section;
            public static int[] SectionFeature;
            public static int[] SfBusyIndicator;
            public static int[] SfCheckBox;
            public static int[] SfPicker;
            public static int[] SfSchedule;
            public static int[] SfSegmentedControl;
            public static int[] ShapeAppearance;
            public static int[] SignaturePadView;
            public static int[] SignInButton;
            public static int[] Snackbar;
            public static int[] SnackbarLayout;
            public static int[] Spinner;
            public static int[] StateListDrawable;
            public static int[] StateListDrawableItem;
            public static int[] SwitchCompat;
            public static int[] SwitchMaterial;
            public static int[] TabItem;
            public static int[] TabLayout;
            public static int[] TextAppearance;
            public static int[] TextInputLayout;
            public static int[] ThemeEnforcement;
            public static int[] Toolbar;
            /// <summary>
            /// Inside Styleable, an unqualified View, like Fragment, Spinner, Toolbar or MenuItem,
            /// binds to this int[] field rather than to the Android type of the same name, so code
            /// in this class must qualify those types.
            /// </summary>
            public static int[] View;
            public static int[] ViewBackgroundHelper;
            public static int[] ViewPager2;
            public static int[] ViewStubCompat;
        }
    }
}
