/*
 * Code-behind for the customer list page, which loads its XAML layout and, when invalidated,
 * redraws the list's selection state and finishes synchronously.
 */
using NorbeVio.Content.Customers.CustomerList;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Customers.CustomerList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerListView : IInvalidatableView
    {
        #region Methods

        public CustomerListView() => InitializeComponent();

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Returns an already-completed task, so callers awaiting Invalidate continue at once.
            return Task.FromResult(false);
        }

        #endregion
    }
}
