/*
 * Code-behind for a StackLayout whose XAML is compiled; the constructor only loads its markup
 * through InitializeComponent.
 */
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherInformationView : StackLayout
    {
        public OtherInformationView()
        {
            InitializeComponent();
        }
    }
}
