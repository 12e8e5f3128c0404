/*
 * Compiled XAML view that loads its markup and gives the shared list search base its SearchBox
 * entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Customers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerListSearchBar : Controls.ListSearchBarBase
    {
        public CustomerListSearchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base class reads search text through this override.
        /// </summary>
        protected override Controls.Form.SearchEntryBox SearchTextControl => SearchBox;
    }
}
