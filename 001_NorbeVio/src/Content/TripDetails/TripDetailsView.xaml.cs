/*
 * Code-behind for a StackLayout whose content is defined in XAML compiled at build time; its
 * constructor only loads that markup.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Core.Enums;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared.TripDetails;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TripDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripDetailsView : StackLayout
    {
        public TripDetailsView()
        {
            // Builds the child views from the XAML, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
