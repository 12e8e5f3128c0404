/*
 * A row in the customer picker list that reuses the shared customer list item behaviour and, when
 * tapped, passes itself to the owning picker's item-tapped command.
 */
using NorbeVio.Bll.Models;
using System.Threading.Tasks;

namespace NorbeVio.Content.Customers.CustomerPicker
{
    public class CustomerPickerItemTemplateViewModel : CustomerListItemTemplateViewModelBase
    {
        #region Private variables
        /// <summary>
        /// Kept with its picker type so the tap override can reach the picker's ItemTappedCommand.
        /// </summary>
        private readonly CustomerPickerViewModel _parent;
        #endregion

        #region Constructors
        public CustomerPickerItemTemplateViewModel(CustomerPickerViewModel parent, CustomerListItemModel customer,
            bool iconsAreVisible = true)
            :base (parent, customer, iconsAreVisible)
        {
            _parent = parent;
        }
        #endregion

        #region Private methods
        protected override async Task ProcessTappedAsync()
        {
            // With no command set, a tap does nothing. Otherwise the row passes itself, so the
            // handler receives the tapped row.
            if (_parent.ItemTappedCommand != null)
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
        }
        #endregion
    }
}
