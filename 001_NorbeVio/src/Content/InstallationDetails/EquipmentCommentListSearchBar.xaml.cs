/*
 * Code-behind for a search bar control. InitializeComponent builds the XAML-declared elements, and
 * the override gives the base class its SearchBox entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentCommentListSearchBar : Controls.ListSearchBarBase
    {
        public EquipmentCommentListSearchBar()
        {
            InitializeComponent();
        }

        protected override Controls.Form.SearchEntryBox SearchTextControl => SearchBox;
    }
}
