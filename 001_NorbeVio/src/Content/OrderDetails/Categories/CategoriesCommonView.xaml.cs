/*
 * Code-behind for a StackLayout whose content comes entirely from compiled XAML.
 */
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorbeVio.Content.OrderDetails.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesCommonView : StackLayout
    {
        public CategoriesCommonView()
        {
            // Without this call the children declared in XAML are never created.
            InitializeComponent();
        }
    }
}
