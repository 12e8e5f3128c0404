/*
 * Wraps one supplier as a row of the delivery note supplier list and forwards taps on the row to
 * the parent list's item tapped command, passing the row itself.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.DeliveryNote
{
    public class DeliveryNoteSuppliersListItemViewModel : BaseListItemViewModel
    {
        private readonly DeliveryNoteSuppliersListViewModel _parent;
        public SupplierItemModel Item { get; }

        public string FormattedSupplierName
        {
            // Returns null when no supplier item is set.
            get { return Item?.FormattedSupplierName; }
        }

        public DeliveryNoteSuppliersListItemViewModel(DeliveryNoteSuppliersListViewModel parent, SupplierItemModel item) : base(parent)
        {
            _parent = parent;
            Item = item;
        }

        protected override async System.Threading.Tasks.Task ProcessTappedAsync()
        {
            // A tap is ignored when the parent has no command set.
            if (null != _parent.ItemTappedCommand)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
    }
}
