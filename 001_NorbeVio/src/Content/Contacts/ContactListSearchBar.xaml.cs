/*
 * Code-behind for the contact search bar: InitializeComponent builds the XAML-defined controls,
 * and SearchTextControl hands the SearchBox entry to ListSearchBarBase.
 */
using FFImageLoading.Svg.Forms;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Resource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactListSearchBar : ListSearchBarBase
    {
        public ContactListSearchBar()
        {
            InitializeComponent();
        }

        #region Protected Property Accessors
        protected override SearchEntryBox SearchTextControl => SearchBox;
        #endregion
    }
}
