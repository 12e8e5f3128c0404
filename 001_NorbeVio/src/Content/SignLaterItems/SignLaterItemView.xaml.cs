/*
 * Grid-based view whose content is defined in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SignLaterItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignLaterItemView : Grid
    {
        public SignLaterItemView()
        {
            // Builds the XAML-defined children; must run before accessing them.
            InitializeComponent();
        }
    }
}
