/*
 * Code-behind for a search bar view: it loads its compiled XAML and gives the base search-bar
 * class the SearchBox element as its text entry.
 */
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared.SearchBar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleTextSearchBarView : NorbeVio.Controls.ListSearchBarBase
    {
        public SimpleTextSearchBarView()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base class reaches the entry through this property, and SearchBox is the named XAML
        /// element that InitializeComponent sets up.
        /// </summary>
        protected override SearchEntryBox SearchTextControl
        {
            get { return SearchBox; }
        }
    }
}
