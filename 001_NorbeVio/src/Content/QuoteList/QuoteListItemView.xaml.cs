/*
 * Code-behind for a Grid-based list item whose XAML layout is compiled at build time.
 */
namespace NorbeVio.Content.QuoteList {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class QuoteListItemView : global::Xamarin.Forms.Grid {
        
        public QuoteListItemView() {
            // Builds the elements declared in the paired XAML, so it must run before they are
            // used.
            this.InitializeComponent();
        }
    }
}
