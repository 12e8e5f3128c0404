/*
 * Order menu layout that, when navigation invalidates it, refreshes its menu and hands back an
 * already finished task.
 */
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderMenuView : AbsoluteLayout, IInvalidatableView
    {
		public OrderMenuView ()
		{
			InitializeComponent ();
		}

        public Task Invalidate(bool navigatedBackward)
        {
            // Runs the same whether navigation went forward or backward.
            MenuView.Refresh();
            return Task.CompletedTask;
        }
    }
}
