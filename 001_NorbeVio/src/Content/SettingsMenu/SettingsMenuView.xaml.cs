/*
 * Code-behind for a stack layout whose contents come from its build-time compiled XAML.
 */
namespace NorbeVio.Content.SettingsMenu
{
    using Resource.Graphics;
    using Resource.LocalizedStrings;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMenuView : StackLayout
    {
        public SettingsMenuView()
        {
            // Creates the XAML-declared children; the constructor does nothing else to set up this
            // view.
            InitializeComponent();
        }
    }
}
