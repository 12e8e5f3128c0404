/*
 * Code-behind for a StackLayout view; the constructor loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TripDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CostDetailsView : StackLayout
    {
        public CostDetailsView()
        {
            InitializeComponent();
        }
    }
}
