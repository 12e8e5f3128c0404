/*
 * A stack layout whose invalidation, called through IInvalidatableView, only reapplies the inner
 * list's selection visibility, whatever the navigation direction, and finishes synchronously.
 */
using System.Threading.Tasks;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DeliveryNote
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteSuppliersListView : StackLayout, IInvalidatableView
    {
        public DeliveryNoteSuppliersListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();
#pragma warning disable 1998
            // Returns an already completed task, so callers awaiting Invalidate go on without
            // yielding.
            return Task.FromResult(false);
#pragma warning restore 1998
        }
    }
}
