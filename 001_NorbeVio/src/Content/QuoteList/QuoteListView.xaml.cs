/*
 * Compiled XAML list view that loads its markup in the constructor and hands the markup's
 * Syncfusion list to its ListViewBase base.
 */
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.Templates;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Resource.Graphics;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteListView : ListViewBase
    {
        public QuoteListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ListView field is set by InitializeComponent, so this is null if read before the
        /// constructor finishes.
        /// </summary>
        public override SfListView ListViewControl => ListView;
    }
}
