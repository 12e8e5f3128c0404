/*
 * Code-behind for a StackLayout whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemEditView : StackLayout
    {
        public StoreItemEditView()
        {
            // Builds the child elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
