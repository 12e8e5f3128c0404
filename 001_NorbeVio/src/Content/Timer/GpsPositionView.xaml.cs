/*
 * Code-behind for a StackLayout view whose constructor only loads its compiled XAML.
 */
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GpsPositionView : StackLayout
    {
        public GpsPositionView()
        {
            InitializeComponent();
        }
    }
}
