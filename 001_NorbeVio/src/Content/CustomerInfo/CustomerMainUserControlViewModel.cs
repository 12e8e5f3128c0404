/*
 * Holds a customer's name, company and email for an entry form and keeps an IsValid flag up to
 * date. Private customers enter a first and last name, which are checked together as one
 * "Last,First" string. Business customers enter a single Name, which is checked by its own
 * validation rules. Switching IsBusinessCustomer copies values between the two sets of fields, and
 * every change that affects validity calls EvaluateIsValid again. On initialization the values are
 * loaded from the context model when one is present.
 */
using NorbeVio.Core;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Wizards.CustomerWizard.Models;
using System.Threading.Tasks;

using NorbeVio.Resource.LocalizedStrings;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.CustomerInfo
{
    public class CustomerMainUserControlViewModel : ContentViewModel<CustomerMainUserControlParams>
    {
        private const int InputCharacterLimit = 40;
        private const int AppendingCharacterOffset = 1;
        private const char NameSeparator = ',';

        private string _company;
        private string _firstName;
        private string _lastName;
        private string _email;

        private bool _isBusinessCustomer;

        public string ConcatenatedName
        {
            // The comma is always present, so when both names are null or empty the result is ","
            // with length 1.
            get => LastName + NameSeparator + FirstName;
        }

        public bool ConcatenatedNameIsValid
        {
            // Length must be above 1, so at least one name has a character, and below 41, which
            // allows 40 characters of names plus the comma; "Doe,John" (8) passes and "," (1)
            // fails.
            get => ConcatenatedName.Length > AppendingCharacterOffset &&
                   ConcatenatedName.Length < InputCharacterLimit + AppendingCharacterOffset;
        }

        public string Company
        {
            get => _company;
            set => SetField(ref _company, value);
        }

        public string FirstName
        {
            get => _firstName;
            set
            {
                // Derived properties are raised and validity is rechecked only when SetField
                // reports that the value actually changed.
                if (SetField(ref _firstName, value)) {
                    OnPropertyChanged(nameof(ConcatenatedName));
                    OnPropertyChanged(nameof(ConcatenatedNameIsValid));
                    EvaluateIsValid();
                }
            }
        }

        public Validatable<string> Name { get; }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (SetField(ref _lastName, value)) {
                    OnPropertyChanged(nameof(ConcatenatedName));
                    OnPropertyChanged(nameof(ConcatenatedNameIsValid));
                    EvaluateIsValid();
                }
            }
        }

        public string Email
        {
            get => _email;
            set => SetField(ref _email, value);
        }

        public bool IsBusinessCustomer
        {
            get => _isBusinessCustomer;
            set
            {
                if (SetField(ref _isBusinessCustomer, value))
                {
                    // Text is carried over when the mode changes, first name to Name and last name
                    // to Company, and back again, so entered values survive a toggle.
                    if (_isBusinessCustomer)
                    {
                        Name.Value = FirstName;
                        Company = LastName;
                    }
                    else
                    {
                        // Assigning through the properties also raises their own change
                        // notifications and validity checks.
                        FirstName = Name.Value;
                        LastName = Company;
                    }

                    OnPropertyChanged(nameof(ConcatenatedNameIsValid));
                    // Validity is recomputed because the mode decides which check applies.
                    EvaluateIsValid();
                }
            }
        }

        public CustomerMainUserControlViewModel()
        {
            // Name must be non-empty and at most 40 characters, and any change in its validity
            // calls EvaluateIsValid.
            Name = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>(LocalizedStrings.SharedStrings.Common_Validations_NameRequired))
                .AddRule(new MaxLengthValidationRule(InputCharacterLimit, string.Format(LocalizedStrings.SharedStrings.Common_Validations_CharacterLimit_Exceeded, InputCharacterLimit)));
            Name.SubscribeValidityChange(EvaluateIsValid);
        }

        protected override Task OnInitializeAsync()
        {
            // Without a model the fields keep their defaults, so ConcatenatedName is "," and is
            // invalid.
            if (Context.Model != null)
            {
                SetupFromModel();
            }

            // Raised on every initialization so the view gets the initial validity even when no
            // model was loaded.
            OnPropertyChanged(nameof(ConcatenatedNameIsValid));

            return Task.FromResult(false);
        }

        private void SetupFromModel()
        {
            CustomerWizardMainModel model = Context.Model;

            // The mode is set first, so the toggle copies the still-empty fields before the model
            // values below overwrite them; for business customers Company holds the model's
            // CompanyNumber.
            IsBusinessCustomer = model.BusinessCustomer;

            if (model.BusinessCustomer)
            {
                Name.Value = model.CustomerName;
                Company = model.CompanyNumber;
            }
            else
            {
                FirstName = model.FirstName;
                LastName = model.LastName;

            }

            Email = model.CustomerEmail;
        }

        private void EvaluateIsValid()
        {
            // Business customers are checked with Name's rules, and private customers with the
            // length check on the combined name.
            IsValid = IsBusinessCustomer ? Name.IsValid : ConcatenatedNameIsValid;
        }
    }
}
