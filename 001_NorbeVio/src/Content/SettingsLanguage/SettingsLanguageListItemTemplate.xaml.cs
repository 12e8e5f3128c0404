/*
 * Code-behind for a Grid-based list row; the constructor only loads the row's layout, which is
 * compiled from XAML at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsLanguage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsLanguageListItemTemplate : Grid
    {
        public SettingsLanguageListItemTemplate()
        {
            InitializeComponent();
        }
    }
}
