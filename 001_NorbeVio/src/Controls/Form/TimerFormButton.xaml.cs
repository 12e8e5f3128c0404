/*
 * Presents a tappable stack layout whose image, text, small text and running and total time
 * strings come from bindable properties, so a parent page or view model can supply them through
 * bindings. A tap goes through OnButtonTapped to OpenSubform, which passes CommandParameter to the
 * bound Command. ShowSmallText has no stored value of its own; it is derived from SmallText, and
 * the SmallText change callback raises its change notification.
 */
using FFImageLoading.Forms;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerFormButton : StackLayout
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(
            nameof(Image), typeof(string), typeof(TimerFormButton));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(TimerFormButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(TimerFormButton));

        /// <summary>
        /// The default of true means the expand image is shown unless a setter or binding turns it
        /// off.
        /// </summary>
        public static readonly BindableProperty IsExpandImageVisibleProperty = BindableProperty.Create(
            nameof(IsExpandImageVisible), typeof(bool), typeof(TimerFormButton), defaultValue: true);

        public static readonly BindableProperty RunningTimeProperty = BindableProperty.Create(
            nameof(RunningTime), typeof(string), typeof(TimerFormButton));

        public static readonly BindableProperty TotalTimeProperty = BindableProperty.Create(
            nameof(TotalTime), typeof(string), typeof(TimerFormButton));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
              nameof(Text), typeof(string), typeof(TimerFormButton));

        /// <summary>
        /// ShowSmallText is a plain computed property, so bindings to it only refresh because this
        /// callback raises its change notification whenever SmallText changes.
        /// </summary>
        public static readonly BindableProperty SmallTextProperty = BindableProperty.Create(
            nameof(SmallText), typeof(string), typeof(TimerFormButton),
            propertyChanged: (bindable, oldValue, newValue) => ((TimerFormButton)bindable).RefreshSmallTextVisibility());

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool IsExpandImageVisible
        {
            get { return (bool)GetValue(IsExpandImageVisibleProperty); }
            set { SetValue(IsExpandImageVisibleProperty, value); }
        }

        public string RunningTime
        {
            get { return (string)GetValue(RunningTimeProperty); }
            set { SetValue(RunningTimeProperty, value); }
        }

        public string TotalTime
        {
            get { return (string)GetValue(TotalTimeProperty); }
            set { SetValue(TotalTimeProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private void RefreshSmallTextVisibility()
        {
            OnPropertyChanged(nameof(ShowSmallText));
        }

        public string SmallText
        {
            get { return (string)GetValue(SmallTextProperty); }
            set { SetValue(SmallTextProperty, value); }
        }

        /// <summary>
        /// Null or empty SmallText gives false, so "" hides the small text while "5 min" shows it.
        /// </summary>
        public bool ShowSmallText
        {
            get { return !string.IsNullOrEmpty(SmallText); }
        }

        public TimerFormButton()
        {
            // Builds the child views declared in the XAML half of this partial class.
            InitializeComponent();
        }

        /// <summary>
        /// Handles the tap by handing off to OpenSubform.
        /// </summary>
        private void OnButtonTapped(object sender, EventArgs e)
        {
            OpenSubform();
        }

        private void OpenSubform()
        {
            // Both checks must pass: with no Command bound, or with IsEnabled false, a tap does
            // nothing.
            if (Command != null && IsEnabled)
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
