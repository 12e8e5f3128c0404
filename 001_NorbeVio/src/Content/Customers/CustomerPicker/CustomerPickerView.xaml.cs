/*
 * Code-behind for a XAML view built on AbsoluteLayout, with no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Customers.CustomerPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerPickerView : AbsoluteLayout
    {
        public CustomerPickerView()
        {
            // Builds the child elements declared in the compiled XAML, so it must run before they
            // are used.
            InitializeComponent();
        }
    }
}
