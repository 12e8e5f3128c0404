/*
 * Loads the compiled XAML for the order list search bar and gives ListSearchBarBase its SearchBox
 * as the search text control.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Controls;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListSearchBar : ListSearchBarBase
    {
        public OrderListSearchBar()
        {
            InitializeComponent();
        }

        protected override SearchEntryBox SearchTextControl => SearchBox;
    }
}
