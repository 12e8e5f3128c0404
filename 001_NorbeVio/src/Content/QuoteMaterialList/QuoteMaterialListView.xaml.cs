/*
 * Code-behind for a compiled XAML view that gives the ListViewBase it derives from access to the
 * SfListView declared in its markup.
 */
using NorbeVio.Controls;
using NorbeVio.Content.Shared;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteMaterialList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteMaterialListView : ListViewBase
    {
        public QuoteMaterialListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the field generated from the XAML name, which stays null until
        /// InitializeComponent has run in the constructor.
        /// </summary>
        public override SfListView ListViewControl => this.ListView;
    }
}
