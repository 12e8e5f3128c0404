/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;

namespace NorbeVio.Content.MaterialList.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StandartMaterialItemViewCell : ViewCell
    {
        public StandartMaterialItemViewCell() {
            // Builds the XAML-defined views; without this call the cell has no content.
            this.InitializeComponent();
        }

    }
}
