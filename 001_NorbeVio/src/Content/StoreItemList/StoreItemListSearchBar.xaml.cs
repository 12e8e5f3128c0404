/*
 * Search bar for the store item list, built from compiled XAML, which gives its base class the
 * markup's SearchBox as the search text control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Controls;
using NorbeVio.Controls.Form;

namespace NorbeVio.Content.StoreItemList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemListSearchBar : ListSearchBarBase
    {
        public StoreItemListSearchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null until InitializeComponent has run and assigned SearchBox.
        /// </summary>
        protected override SearchEntryBox SearchTextControl => SearchBox;
    }
}
