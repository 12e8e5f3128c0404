/*
 * Code-behind for a compiled XAML layout that, when invalidated, refreshes its list's selection
 * visibility and finishes immediately.
 */
using System.Threading.Tasks;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistListView : AbsoluteLayout, IInvalidatableView
    {
        public ChecklistListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();
            // All work above is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }
    }
}
