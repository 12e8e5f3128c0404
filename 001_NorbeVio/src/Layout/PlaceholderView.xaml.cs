/*
 * Code-behind for a XAML content view. Its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Layout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceholderView : ContentView
    {
        public PlaceholderView()
        {
            InitializeComponent();
        }
    }
}
