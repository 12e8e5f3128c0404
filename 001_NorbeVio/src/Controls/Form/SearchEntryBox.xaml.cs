/*
 * Search input control whose XAML half binds to bindable properties for the text, an optional
 * button (icon, width and command) and an Enter-key command. The text flows two-way between the
 * control and its bound source, so clearing it through ClearSearchCommand also empties the source
 * value. Focus requests pass through to an inner named element.
 */
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchEntryBox
    {
        /// <summary>
        /// The default mode is TwoWay, so a binding that sets no mode still writes the typed text
        /// back to the source. The default value is an empty string, not null.
        /// </summary>
        public static BindableProperty SearchTextProperty = BindableProperty.Create(
          nameof(SearchText),
          typeof(string),
          typeof(SearchEntryBox),
          string.Empty,
          BindingMode.TwoWay);

        /// <summary>
        /// Defaults to false until a consumer sets it.
        /// </summary>
        public static BindableProperty HasButtonProperty = BindableProperty.Create(
            nameof(HasButton),
            typeof(bool),
            typeof(SearchEntryBox),
            false);

        /// <summary>
        /// No default value is given, so the icon stays null until it is set.
        /// </summary>
        public static BindableProperty ButtonIconProperty = BindableProperty.Create(
          nameof(ButtonIcon),
          typeof(string),
          typeof(SearchEntryBox));

        /// <summary>
        /// The width defaults to 24 units.
        /// </summary>
        public static BindableProperty ButtonIconWidthProperty = BindableProperty.Create(
          nameof(ButtonIconWidth),
          typeof(double),
          typeof(SearchEntryBox),
          24d);

        public static BindableProperty ButtonCommandProperty = BindableProperty.Create(
            nameof(ButtonCommand),
            typeof(ICommand),
            typeof(SearchEntryBox));

        public static BindableProperty EnterKeyCommandProperty = BindableProperty.Create(
            nameof(EnterKeyCommand),
            typeof(ICommand),
            typeof(SearchEntryBox));


        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => this.SetValue(SearchTextProperty, value);
        }

        public bool HasButton
        {
            get => (bool)GetValue(HasButtonProperty);
            set => SetValue(HasButtonProperty, value);
        }

        public string ButtonIcon
        {
            get => (string)GetValue(ButtonIconProperty);
            set => SetValue(ButtonIconProperty, value);
        }

        public double ButtonIconWidth
        {
            get => (double)GetValue(ButtonIconWidthProperty);
            set => SetValue(ButtonIconWidthProperty, value);
        }

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public ICommand EnterKeyCommand
        {
            get => (ICommand)GetValue(EnterKeyCommandProperty);
            set => SetValue(EnterKeyCommandProperty, value);
        }

        private ICommand _clearSearchCommand;
        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearch));

        public SearchEntryBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns an already completed task because the work is synchronous. Setting the property
        /// raises the change that the two-way binding pushes to the source.
        /// </summary>
        private System.Threading.Tasks.Task ClearSearch()
        {
            SearchText = string.Empty;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Delegates focus to the element named Editor in the XAML half.
        /// </summary>
        public void Focus()
        {
            Editor.Focus();
        }
    }
}
