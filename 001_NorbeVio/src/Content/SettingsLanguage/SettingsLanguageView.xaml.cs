/*
 * Code-behind for the language settings view: it builds the XAML components, then hooks the list's
 * selection-changing event so a tap can switch the language but can never leave the list with
 * nothing selected.
 */
using NorbeVio.Controls;
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsLanguage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsLanguageView
    {
        public SettingsLanguageView()
        {
            InitializeComponent();

            LanguageListView.SelectionChanging += ListView_SelectionChanging;
        }

        private void ListView_SelectionChanging(object sender, Syncfusion.ListView.XForms.ItemSelectionChangingEventArgs e)
        {
            // Disable to deselect current item.
            e.Cancel = e.AddedItems.Count == 0;
        }
    }
}
