using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ArticleList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleListView
    {
    }
}
