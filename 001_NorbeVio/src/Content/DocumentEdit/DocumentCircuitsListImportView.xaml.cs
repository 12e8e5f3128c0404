/*
 * Code-behind for the import list layout; the constructor only loads the compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitsListImportView : StackLayout
    {
        #region Methods

        public DocumentCircuitsListImportView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
