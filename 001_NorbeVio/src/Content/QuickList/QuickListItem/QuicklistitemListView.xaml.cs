/*
 * Code-behind for a compiled XAML list view that loads its markup and returns the markup's
 * Syncfusion list control through the base type's property.
 */
using Xamarin.Forms.Xaml;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.QuickList.QuickListItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuicklistitemListView : ListViewBase
    {
        public QuicklistitemListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the ListView element from the XAML, which is only set once InitializeComponent
        /// has run in the constructor.
        /// </summary>
        public override Syncfusion.ListView.XForms.SfListView ListViewControl { get { return ListView; } }
    }
}
