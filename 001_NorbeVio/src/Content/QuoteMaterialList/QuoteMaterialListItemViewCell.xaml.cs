/*
 * Defines a Xamarin.Forms list cell whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteMaterialList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteMaterialListItemViewCell : ViewCell
    {
        public QuoteMaterialListItemViewCell()
        {
            // Builds the views declared in the XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
