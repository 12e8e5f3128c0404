using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch.ItemPackage
{
    /// <summary>
    /// visual representation of the item cell.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackageItemCell : ViewCell
    {
        #region Constructors

        /// <summary>
        /// initializes a new instance of the <see cref="PackageItemCell"/> class.
        /// </summary>
        public PackageItemCell()
        {
            // Builds the cell's layout from the XAML. The named ContextMenuButton, which is passed
            // as the menu command parameter, exists only after this call.
            this.InitializeComponent();
        }

        #endregion
    }
}
