/*
 * Code-behind for a Grid whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Customers.CustomerList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerListItemTemplate : Grid
    {
        public CustomerListItemTemplate()
        {
            // Builds the XAML-declared children, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
