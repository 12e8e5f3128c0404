/*
 * Hosts the store item list layout built from its compiled XAML, and on invalidation refreshes how
 * the list shows its selection.
 */
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Controls.Common;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.StoreItemList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StoreItemListView : AbsoluteLayout
	{
		public StoreItemListView()
		{
			InitializeComponent();
		}

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Returns an already completed task, because the refresh above runs synchronously.
            return Task.FromResult(false);
        }
    }
}
