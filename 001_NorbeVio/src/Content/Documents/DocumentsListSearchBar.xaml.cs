/*
 * Search bar view for the documents list; it builds its XAML-defined controls and gives the base
 * class its SearchBox entry as the search text control.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsListSearchBar : ListSearchBarBase
    {
        public DocumentsListSearchBar()
        {
            InitializeComponent();
        }

        protected override SearchEntryBox SearchTextControl => SearchBox;
    }
}
