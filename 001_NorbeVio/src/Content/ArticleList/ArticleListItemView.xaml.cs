/*
 * A Grid whose children are defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ArticleList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleListItemView : Grid
    {
        public ArticleListItemView()
        {
            // Creates the XAML-defined children, which don't exist before this call.
            InitializeComponent();
        }
    }
}
