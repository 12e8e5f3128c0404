/*
 * Code-behind for a document list that redraws its selection state when invalidated and sizes grid
 * items from the list's width and column count.
 */
using System.Threading.Tasks;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SortableListView = NorbeVio.Controls.SortableListView;

namespace NorbeVio.Content.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsListView : IInvalidatableView
    {
        public DocumentsListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            // The navigatedBackward flag is ignored, and the returned task is already completed.
            ListView.ForceUpdateSelectionVisibility();
            return Task.FromResult(false);
        }

        private void SortableListView_QueryItemSize(
            object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            // Any other sender or layout returns without setting Handled, leaving default sizing.
            if (!(sender is SortableListView listView) || !(listView.LayoutManager is Syncfusion.ListView.XForms.GridLayout gridLayout))
                return;

            int spanCount = gridLayout.SpanCount;
            // For example, a width of 600 with SpanCount 3 gives 200 per item.
            double itemSize = listView.Width / spanCount;

            e.ItemSize = itemSize;
            e.Handled = true;
        }
    }
}
