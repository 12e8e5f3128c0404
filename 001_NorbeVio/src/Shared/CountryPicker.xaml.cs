/*
 * Code-behind for a country picker, a ListItemPicker whose content is built from compiled XAML by
 * InitializeComponent.
 */
using NorbeVio.Sync;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryPicker : ListItemPicker
    {
        public CountryPicker()
        {
            InitializeComponent();
        }
    }
}
