/*
 * Compiled XAML view for the single-pin map, with no code of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Map
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SinglePinMapView : BaseMapView
    {
        public SinglePinMapView()
        {
        }
    }
}
