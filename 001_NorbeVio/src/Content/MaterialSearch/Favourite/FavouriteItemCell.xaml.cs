/*
 * A Xamarin.Forms list cell whose layout is declared in its XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch.Favourite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavouriteItemCell : ViewCell
    {
        public FavouriteItemCell()
        {
            // Loads the views declared in the XAML; without this call the cell shows none of them.
            InitializeComponent();
        }
    }
}
