/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes entirely from its compiled XAML.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch.OwnStore
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnStoreItemCell : ViewCell
    {
        public OwnStoreItemCell()
        {
            // Builds the XAML-declared views; named element fields stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
