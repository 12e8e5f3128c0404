/*
 * Code-behind that loads the compiled XAML layout and gives the base search bar its entry control.
 */
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistList
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ChecklistListSearchBar : Controls.ListSearchBarBase
    {
        public ChecklistListSearchBar ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SearchBox is assigned by InitializeComponent, so this property is only meaningful after
        /// construction.
        /// </summary>
        protected override Controls.Form.SearchEntryBox SearchTextControl => SearchBox;
    }

}
