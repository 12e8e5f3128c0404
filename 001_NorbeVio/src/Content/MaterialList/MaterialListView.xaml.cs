/*
 * Connects the view model to the list control: when the binding context changes, the view
 * registers itself as the view model's item updater. Once the list loads with more than one
 * installation, it restores the selection and groups and sorts the items by installation display
 * name. The remaining methods pass refresh, visibility and sorting requests straight to the list
 * control.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;

namespace NorbeVio.Content.MaterialList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MaterialListView : AbsoluteLayout, IListViewItemUpdate, IInvalidatableView
	{
		public MaterialListView()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Any other binding context type is ignored, so no updater is registered for it.
			var viewModel = BindingContext as MaterialListViewModel;
			if (viewModel != null)
			{
				viewModel.ListViewItemUpdater = this;
			}
		}

		private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
		{
			var viewModel = (MaterialListViewModel)ListView.BindingContext;
			// With one or no installations, the list stays ungrouped and the selection is not
			// restored here.
			if (viewModel._orderInstallationsCount > 1)
			{
				ListView.SelectedItem = viewModel.SelectedItem;
				ListView.DataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor("InstallationDisplayName"));
				ListView.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor("InstallationDisplayName"));
			}
		}

		/// <summary>
		/// Completes synchronously after the selection's visibility has been forced.
		/// </summary>
		public Task Invalidate(bool navigatedBackward)
		{
			ListView.ForceUpdateSelectionVisibility();

			return Task.FromResult(false);
		}

		public void RefreshListViewItem(object item)
		{
			ListView.RefreshItem(item);
		}
		public void ForceUpdateItemVisibility(object item)
		{
			ListView.ForceUpdateItemVisibility(item);
		}

		public void ForceUpdateSortings(IEnumerable<FieldDescriptor> sortings)
		{
			ListView.UpdateSorting(sortings, true);
		}
	}
}
