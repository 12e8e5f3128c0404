/*
 * Code-behind for the delivery-note list layout; on each invalidation it refreshes how selection
 * is shown in its list.
 */
using System.Threading.Tasks;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DeliveryNote
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteListView : StackLayout, IInvalidatableView
    {
        public DeliveryNoteListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Returns an already completed task, so callers awaiting it carry on at once.
            return Task.FromResult(false);
        }
    }
}
