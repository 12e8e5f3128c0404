/*
 * Grid-based view whose layout comes entirely from its compiled XAML markup.
 */
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog.Credentials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogCredentialsView : Grid
    {
        public TravelLogCredentialsView()
        {
            // Builds the XAML-declared children, so it must run before anything touches those
            // elements.
            InitializeComponent();
        }
    }
}
