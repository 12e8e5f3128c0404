/*
 * Wraps a XAML-compiled view as a ListViewBase, loading its markup on construction and handing the
 * base class its ListView member as the SfListView.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListListView : ListViewBase
    {
        public QuickListListView()
        {
            // Loads the compiled XAML before the view is used.
            InitializeComponent();
        }

        public override SfListView ListViewControl => ListView;
    }
}
