/*
 * Wraps one ContactModel as a list-row view model. The constructor keeps the model, copies its Id
 * into ContactId and holds the typed parent. The display properties are backed by private fields
 * written through the base class's SetField. A tap reaches ProcessTappedAsync, which passes this
 * row to the parent's ItemTappedCommand, so the list decides what a tap does.
 */
using NorbeVio.Core.Services;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;

namespace NorbeVio.Content.Contacts
{
    /// <summary>
    /// Template viewmodel for a <see cref="ContactModel"/>.
    /// </summary>
    public class ContactListItemTemplateViewModel : BaseListItemViewModel
    {
        #region Private Data Members
        #region Private Static Data Members
        #endregion

        #region Private Member Variables
        private string _contactName;
        private string _phoneNumbers;
        private string _email;
        private bool _showContextMenu;
        #endregion

        #region Private Property Accessors
        #endregion
        #endregion

        #region Protected Data Members
        #region Protected Static Data Members
        #endregion

        #region Protected Event Accessors
        #endregion

        #region Protected Property Accessors
        /// <summary>
        /// Stored as the concrete ContactListViewModelBase, besides the parent given to the base
        /// constructor, so ProcessTappedAsync can reach ItemTappedCommand.
        /// </summary>
        private ContactListViewModelBase Parent { get; }
        #endregion

        #region Protected Member Variables
        #endregion
        #endregion

        #region Public Data Members
        #region Public Static Data Members
        #endregion

        #region Public Event Accessors
        #endregion

        #region Public Property Accessors
        public string ContactName
        {
            get => _contactName;
            set => SetField(ref _contactName, value);
        }

        public string PhoneNumbers
        {
            get => _phoneNumbers;
            set => SetField(ref _phoneNumbers, value);
        }

        public string Email
        {
            get => _email;
            set => SetField(ref _email, value);
        }

        public bool ShowContextMenu
        {
            get => _showContextMenu;
            set => SetField(ref _showContextMenu, value);
        }

        /// <summary>
        /// Falls back to false for a null Model, although the constructor reads model.Id first, so
        /// a constructed item always has a Model.
        /// </summary>
        public bool IsMainOrderContact => Model?.IsMainContact ?? false;

        /// <summary>
        /// Gets the associated <see cref="ContactModel.Id"/>.
        /// </summary>
        public long ContactId { get; }

        /// <summary>
        /// Gets the view model's model.
        /// </summary>
        public ContactModel Model { get; }
        #endregion

        #region Public Member Variables
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// A null model throws on model.Id before anything is stored. ContactId is a copied long
        /// and does not follow later changes to Model.Id.
        /// </summary>
        public ContactListItemTemplateViewModel(ContactListViewModelBase parent, ContactModel model) : base(parent)
        {
            Parent = parent;
            ContactId = model.Id;
            Model = model;
        }
        #endregion

        #region Private Member Methods
        #endregion

        #region Protected Member Methods
        protected override async Task ProcessTappedAsync()
        {
            // A parent without a command makes the tap a no-op; otherwise this row is the command
            // parameter and the returned task is awaited.
            if (Parent.ItemTappedCommand != null)
                await Parent.ItemTappedCommand.ExecuteAwaitable(this);
        }
        #endregion

        #region Public Member Methods
        #endregion
    }
}
