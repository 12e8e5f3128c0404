/*
 * Code-behind for a XAML-compiled list page that hands its Syncfusion SfListView to the shared
 * ListViewBase.
 */
using NorbeVio.Content.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostsListView : ListViewBase
    {
        public HoursAndCostsListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets ListViewBase reach this view's own SfListView through the overridden
        /// ListViewControl property.
        /// </summary>
        public override Syncfusion.ListView.XForms.SfListView ListViewControl => ListView;
    }
}
