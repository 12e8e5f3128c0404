/*
 * Xamarin.Forms stack layout whose constructor builds its XAML-declared content.
 */
using Xamarin.Forms;

namespace NorbeVio.Content.ArticleList
{
    public partial class ArticleListView : StackLayout
    {
        public ArticleListView()
        {
            InitializeComponent();
        }
    }
}
