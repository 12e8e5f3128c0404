/*
 * Backs one customer row in a list and turns its taps and icon commands into calls on the owning
 * list view model. The three show commands pass the row's CustomerId and a detail topic to the
 * parent, which selects that customer and opens the matching topic. A tap runs the parent's
 * item-tapped command with this row as its argument.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Customers.CustomerList
{
    public class CustomerListItemTemplateViewModel : CustomerListItemTemplateViewModelBase
    {
        /// <summary>
        /// Kept so that every command and tap can hand navigation and messages to the list that
        /// owns this row.
        /// </summary>
        private readonly CustomerListViewModel _parent;

        public ICommand ShowContactCommand { get; }

        public ICommand ShowAddressCommand { get; }

        public ICommand ShowEquipmentCommand { get; }

        public ICommand ShowCommentCommand { get; }

        public CustomerListItemModel Model { get; }

        public string[] AddressesWithLocation { get; set; }


        public CustomerListItemTemplateViewModel(CustomerListViewModel parent, CustomerListItemModel customer, bool iconsAreVisible = true) : base(parent, customer, iconsAreVisible)
        {
            _parent = parent;
            Model   = customer;

            ShowContactCommand   = new CustomCommand(ShowContact);
            ShowAddressCommand   = new CustomCommand(ShowAddress);
            ShowEquipmentCommand = new CustomCommand(ShowEquipment);
            ShowCommentCommand   = new CustomCommand(async () => await ShowComment());
        }


        protected override async Task ProcessTappedAsync()
        {
            // A parent without an item-tapped command ignores taps instead of throwing.
            if (_parent.ItemTappedCommand != null)
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
        }


        private async Task ShowContact()
        {
            await _parent.SelectAndShowCustomerDetails(CustomerId, CustomerMainViewModel.CustomerTopicType.Contact);
        }


        private async Task ShowAddress()
        {
            await _parent.SelectAndShowCustomerDetails(CustomerId, CustomerMainViewModel.CustomerTopicType.Address);
        }


        private async Task ShowEquipment()
        {
            await _parent.SelectAndShowCustomerDetails(CustomerId, CustomerMainViewModel.CustomerTopicType.Equipment);
        }


        private async Task ShowComment()
        {
            // A null or empty comment opens no message, so tapping the comment icon then does
            // nothing.
            if (!string.IsNullOrEmpty(Model.Comment))
                await _parent.ShowNoteMessage(Model.Comment);
        }
    }
}
