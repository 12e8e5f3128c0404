/*
 * Code-behind for a XAML-defined StackLayout that only builds its compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteInfoView : StackLayout
    {
        public QuoteInfoView()
        {
            InitializeComponent();
        }
    }
}
