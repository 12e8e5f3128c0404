/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled and loaded in its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsPicture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPictureView : ContentView
    {
        public SettingsPictureView()
        {
            InitializeComponent();
        }
    }
}
