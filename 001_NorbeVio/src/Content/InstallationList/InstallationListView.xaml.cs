/*
 * Code-behind for a compiled XAML view whose invalidation makes its list re-evaluate selection
 * visibility, then completes at once.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;
using NorbeVio.Controls.Common;

namespace NorbeVio.Content.InstallationList
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class InstallationListView : IInvalidatableView
    {
        public InstallationListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();
            // The already-completed task lets awaiting callers resume without waiting.
            return Task.FromResult(false);
        }
    }
}
