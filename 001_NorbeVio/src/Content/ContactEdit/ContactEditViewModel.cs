/*
 * Shows a contact's details, taken either from a ContactModel or from a Customer's contact fields.
 * Editing is allowed only for an order's main contact, when the caller permits it and the license
 * setting does not forbid it. Submitting an editable form writes the name, phone, mobile and email
 * onto the order, marks it changed and returns a ScreenResult flagged as modified. Otherwise it
 * returns the contact unchanged with IsModified false.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.ContactEdit
{
    public class ContactEditViewModel : ContentViewModel<ContactEditViewModel.NavigationData>
    {
        #region Inner Classes

        /// <summary>
        /// Each constructor sets only one of Customer or Contact, and OnInitializeAsync checks
        /// Contact first.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(Customer customer, bool canEditContact)
            {
                Customer = customer;
                CanEditContact = canEditContact;
            }

            public NavigationData(ContactModel contact, bool canEditContact)
            {
                Contact = contact;
                CanEditContact = canEditContact;
            }

            public Customer Customer { get; }

            public ContactModel Contact { get; }

            public bool CanEditContact { get; }
        }

        /// <summary>
        /// Handed back to the previous screen by NavigateBackAsync. IsModified is set only when the
        /// order was actually updated.
        /// </summary>
        public class ScreenResult
        {
            public ContactModel Contact { get; set; }

            public bool IsModified { get; set; }
        }

        #endregion

        [JsonIgnore]
        private IOrderManager _orderManager;

        private readonly ISettingsManager _settingsManager;

        private string _name;
        private string _role;
        private string _phone;
        private string _mobile;
        private string _email;
        private string _comment;

        #region Properties

        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }

        public string Role
        {
            get => _role;
            set => SetField(ref _role, value);
        }

        public string Phone
        {
            get => _phone;
            set => SetField(ref _phone, value);
        }

        public string Mobile
        {
            get => _mobile;
            set => SetField(ref _mobile, value);
        }

        public string Email
        {
            get => _email;
            set => SetField(ref _email, value);
        }

        public string Comment
        {
            get => _comment;
            set => SetField(ref _comment, value);
        }

        public ICommand CancelCommand { get; }

        public ICommand SubmitCommand { get; }

        /// <summary>
        /// A plain auto-property that raises no change notification itself. OnInitializeAsync
        /// therefore raises it, and every visibility property that depends on it, explicitly.
        /// </summary>
        public bool FormIsEditable { get; set; }

        #endregion

        /// <summary>
        /// Name, phone, mobile and email stay visible while editable so empty fields can be filled
        /// in. Role and comment show only when they have text, since submit never writes them back.
        /// </summary>
        public bool NameIsVisible => !string.IsNullOrEmpty(Name) || FormIsEditable;

        public bool RoleIsVisible => !string.IsNullOrEmpty(Role);

        public bool PhoneIsVisible => !string.IsNullOrEmpty(Phone) || FormIsEditable;

        public bool MobileIsVisible => !string.IsNullOrEmpty(Mobile) || FormIsEditable;

        public bool EmailIsVisible => !string.IsNullOrEmpty(Email) || FormIsEditable;

        public bool CommentIsVisible => !string.IsNullOrEmpty(Comment);

        #region Constructors

        public ContactEditViewModel(IOrderManager orderManager, ISettingsManager settingsManager)
        {
            _orderManager = orderManager;
            _settingsManager = settingsManager;

            CancelCommand = new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });
            // No can-execute delegate is passed, so Submit always runs. On a read-only form it
            // simply navigates back with an unmodified result.
            SubmitCommand = new CustomCommand(async () => { await ExecuteSubmitCommand(); });
        }

        #endregion

        protected override Task OnInitializeAsync()
        {
            if (Context.Contact != null)
            {
                Name = Context.Contact.Name;
                Role = Context.Contact.Role;
                Phone = Context.Contact.Telephone;
                Mobile = Context.Contact.Mobile;
                Email = Context.Contact.Email;
                Comment = Context.Contact.Comment;
                // Editing requires all three conditions. When the form opens from a Customer, this
                // branch is skipped and FormIsEditable stays false.
                FormIsEditable = Context.CanEditContact && Context.Contact.IsMainContact && !_settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist;
            }
            else if (Context.Customer != null)
            {
                // A customer carries no role or comment, so both are cleared to empty strings and
                // their rows stay hidden.
                Name = Context.Customer.ContactName;
                Role = string.Empty;
                Phone = Context.Customer.ContactPhone;
                Mobile = Context.Customer.ContactMobile;
                Email = Context.Customer.ContactEmail;
                Comment = string.Empty;
            }

            // The visibility properties are computed and raise no notifications, so they are
            // raised here once all fields have been set.
            OnPropertyChanged(nameof(FormIsEditable));
            OnPropertyChanged(nameof(NameIsVisible));
            OnPropertyChanged(nameof(RoleIsVisible));
            OnPropertyChanged(nameof(PhoneIsVisible));
            OnPropertyChanged(nameof(MobileIsVisible));
            OnPropertyChanged(nameof(EmailIsVisible));
            OnPropertyChanged(nameof(CommentIsVisible));

            return Task.FromResult(false);
        }

        private async Task ExecuteSubmitCommand()
        {
            // Contact is null when the screen was opened from a Customer. This is harmless here
            // because FormIsEditable is then false and Context.Contact.OrderId is never read.
            var screenResult = new ScreenResult { Contact = Context.Contact };

            if (FormIsEditable)
            {
                // Loads the order the contact belongs to. Only the fields shown in the form are
                // copied, and the email goes into both email fields of the order.
                var order = _orderManager.GetOrder(Context.Contact.OrderId);
                order.Kontakt = Name;
                order.Telefon1 = Phone;
                order.Telefon2 = Mobile;
                order.ePostAdresse = Email;
                order.ContactEmail = Email;
                _orderManager.Update(order);
                // Marks the order as changed after the update, using the order's own id.
                _orderManager.MarkOrderAsChanged(order.IdOrdre);

                screenResult.IsModified = true;
            }

            await Navigation.NavigateBackAsync(screenResult);
        }
    }
}
