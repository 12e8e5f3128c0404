/*
 * Holds the display data for one address row in an address list. It keeps the source AddressModel
 * and its Id, and passes taps on to the owning list's item command. The owning list fills in the
 * text and menu flag when it builds the row.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using System.Threading.Tasks;

namespace NorbeVio.Content.Addresses
{
    public class AddressListItemTemplateViewModel : BaseListItemViewModel
    {
        private string _addressName;
        private string _address;
        private bool _showContextMenu;
        /// <summary>
        /// Kept so that taps can reach the owning list's ItemTappedCommand.
        /// </summary>
        private AddressListViewModelBase _parent { get; }

        public string AddressName
        {
            get => _addressName;
            set => SetField(ref _addressName, value);
        }

        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        public bool ShowContextMenu
        {
            get => _showContextMenu;
            set => SetField(ref _showContextMenu, value);
        }

        /// <summary>
        /// Copied from Model.Id once, at construction; context menu actions look up the address by
        /// this value.
        /// </summary>
        public long Id { get; }

        public AddressModel Model { get; }

        public AddressListItemTemplateViewModel(AddressListViewModelBase parent, AddressModel model) : base(parent)
        {
            _parent = parent;
            Model = model;
            Id = model.Id;
        }

        /// <summary>
        /// If the parent has no ItemTappedCommand, the tap is ignored.
        /// </summary>
        protected override async Task ProcessTappedAsync()
        {
            if (_parent.ItemTappedCommand != null)
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
        }
    }
}
