/*
 * Search bar that builds its layout from compiled XAML and gives its base class the entry box that
 * holds the search text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form;
using NorbeVio.Controls;

namespace NorbeVio.Content.MaterialSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialSearchSearchBar : ListSearchBarBase
    {
        public MaterialSearchSearchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SearchBox is assigned inside InitializeComponent, so it stays null until the constructor
        /// has run.
        /// </summary>
        protected override SearchEntryBox SearchTextControl => SearchBox;
    }
}
