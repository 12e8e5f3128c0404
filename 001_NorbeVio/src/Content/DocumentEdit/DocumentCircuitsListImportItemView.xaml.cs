/*
 * Code-behind for a Grid view whose layout comes entirely from compiled XAML, adding no behavior.
 */
using NorbeVio.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitsListImportItemView : Grid {
        public DocumentCircuitsListImportItemView() {
            // Builds the XAML-declared children; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
