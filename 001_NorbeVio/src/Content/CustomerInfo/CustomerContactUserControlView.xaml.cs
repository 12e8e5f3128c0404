/*
 * Code-behind for the customer contact control: a StackLayout whose content comes from XAML
 * compiled at build time.
 */
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CustomerInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerContactUserControlView : Xamarin.Forms.StackLayout
    {
        public CustomerContactUserControlView()
        {
            InitializeComponent();
        }
    }
}
