/*
 * A StackLayout whose child views are declared in its paired XAML markup, built when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderDetails.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesUserControl : StackLayout
    {
        public CategoriesUserControl()
        {
            // Creates the XAML-declared children; without this call the layout would have no
            // content.
            InitializeComponent();
        }
    }
}
