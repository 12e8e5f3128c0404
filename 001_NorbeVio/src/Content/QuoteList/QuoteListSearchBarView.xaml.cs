/*
 * Code-behind for the quote list search bar: it loads its compiled XAML and gives the shared
 * search-bar base its SearchBox as the text entry.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuoteListSearchBarView : ListSearchBarBase
    {
        public QuoteListSearchBarView()
        {
            this.InitializeComponent();
        }

        protected override SearchEntryBox SearchTextControl => this.SearchBox;
    }
}
