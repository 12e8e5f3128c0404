/*
 * Code-behind for a StackLayout whose contents come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutView : StackLayout
    {
        public AboutView()
        {
            // Builds the children declared in XAML; without it the layout stays empty.
            InitializeComponent();
        }
    }
}
