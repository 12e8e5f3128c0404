/*
 * Code-behind for a compiled XAML view which, when invalidated after navigation, refreshes its
 * list's selection visibility and finishes at once.
 */
namespace NorbeVio.Content.DocumentEdit
{
	using System.Threading.Tasks;
	using Xamarin.Forms.Xaml;
	using NorbeVio.Core.Navigation;
	using NorbeVio.Controls.Common;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentCircuitsListView : IInvalidatableView
	{
		public DocumentCircuitsListView()
		{
			InitializeComponent();
		}

		public Task Invalidate(bool navigatedBackward)
		{
			ListView.ForceUpdateSelectionVisibility();
			// Returns an already completed task, since the refresh runs synchronously.
			return Task.FromResult(false);
		}
	}
}
