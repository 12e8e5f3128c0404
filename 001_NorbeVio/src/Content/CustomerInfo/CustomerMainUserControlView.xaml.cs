/*
 * Code-behind for a StackLayout defined in XAML that is compiled at build time; it only loads that
 * markup.
 */
using NorbeVio.Converters;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorbeVio.Bll.Constants.MaxLength;

namespace NorbeVio.Content.CustomerInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerMainUserControlView : StackLayout
    {
        public CustomerMainUserControlView()
        {
            // Builds the child views from the XAML, so named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
