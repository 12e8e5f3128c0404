/*
 * Backs one row of a customer list: it copies a customer's ids, name, address, contacts and
 * addresses from the model, and computes four icon flags. Each icon flag is stored raw but read
 * through IconsAreVisible. That lets the whole icon group be hidden or shown again without losing
 * the per-customer flags. The constructor's iconsAreVisible argument only gates the raw flags it
 * stores; IconsAreVisible itself starts as true.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Content.Customers
{
    public class CustomerListItemTemplateViewModelBase : BaseListItemViewModel
    {
        #region Variables

        private string _customerNumberAndName;
        private string _address;
        private bool _isContactVisible;
        private bool _isAddressVisible;
        private bool _isEquipmentVisible;
        private bool _isCommentVisible;

        /// <summary>
        /// Master switch read by all four Is*Visible getters; it defaults to true so a row shows
        /// its icons unless told otherwise.
        /// </summary>
        private bool _iconsAreVisible = true;

        #endregion

        #region Properties

        public string CustomerNumberAndName
        {
            get => _customerNumberAndName;
            set => SetField(ref _customerNumberAndName, value);
        }

        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        /// <summary>
        /// The getter combines the master switch with the stored flag, so the result can be false
        /// even after setting true.
        /// </summary>
        public bool IsContactVisible
        {
            get => IconsAreVisible && _isContactVisible;
            set => SetField(ref _isContactVisible, value);
        }

        public bool IsAddressVisible
        {
            get => IconsAreVisible && _isAddressVisible;
            set => SetField(ref _isAddressVisible, value);
        }

        public bool IsEquipmentVisible
        {
            get => IconsAreVisible && _isEquipmentVisible;
            set => SetField(ref _isEquipmentVisible, value);
        }

        public bool IsCommentVisible
        {
            get => IconsAreVisible && _isCommentVisible;
            set => SetField(ref _isCommentVisible, value);
        }

        /// <summary>
        /// Because the four Is*Visible getters depend on this value, the setter raises change
        /// notifications for each of them as well as for itself.
        /// </summary>
        public bool IconsAreVisible
        {
            get => _iconsAreVisible;
            set
            {
                SetField(ref _iconsAreVisible, value);
                OnPropertyChanged(nameof(IsContactVisible));
                OnPropertyChanged(nameof(IsAddressVisible));
                OnPropertyChanged(nameof(IsEquipmentVisible));
                OnPropertyChanged(nameof(IsCommentVisible));
            }
        }

        public IEnumerable<ContactModel> Contacts { get; }

        public IEnumerable<AddressModel> Addresses { get; }

        public int CustomerId { get; }
        public string OfficeId { get; }
        public string CustomerName { get; }

        #endregion

        #region Constructor

        public CustomerListItemTemplateViewModelBase(IListItemMenuSupport parent, CustomerListItemModel customer, bool iconsAreVisible = true) : base(parent)
        {
            CustomerId = customer.CustomerId;
            Contacts = customer.Contacts;
            Addresses = customer.Addresses;
            OfficeId = customer.CustomerIdBaksystem;
            CustomerName = customer.CustomerName;
            // Example: CustomerIdBaksystem "17" and CustomerName "Name" give "17 - Name".
            CustomerNumberAndName = customer.CustomerIdBaksystem + " - " + customer.CustomerName;
            Address = customer.Address;
            // An icon appears only with more than one contact; a null list makes the lifted
            // comparison false, so no icon is shown.
            IsContactVisible = iconsAreVisible && customer.Contacts?.Count() > 1;
            IsAddressVisible = iconsAreVisible && customer.Addresses?.Count() > 1;
            IsEquipmentVisible = iconsAreVisible && customer.EquipmentExists;
            // The comment icon appears for any non-empty comment text.
            IsCommentVisible = iconsAreVisible && !string.IsNullOrEmpty(customer.Comment);
        }

        #endregion
    }
}
