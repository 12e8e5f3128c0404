/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialList.ViewCells {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstalledMaterialItemViewCell : ViewCell {
        
        public InstalledMaterialItemViewCell() {
            // Builds the cell's view from that XAML.
            this.InitializeComponent();
        }
    }
}
