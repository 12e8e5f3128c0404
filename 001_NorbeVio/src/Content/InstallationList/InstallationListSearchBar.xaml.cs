/*
 * Builds a XAML-defined search bar and supplies its SearchBox element to the ListSearchBarBase
 * class through the overridden SearchTextControl property.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationListSearchBar : ListSearchBarBase
    {
        public InstallationListSearchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SearchBox is assigned by InitializeComponent, so reading this getter before construction
        /// finishes returns null.
        /// </summary>
        protected override SearchEntryBox SearchTextControl { get => this.SearchBox; }
    }
}
