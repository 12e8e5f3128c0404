using NorbeVio.Content.AddressLocation;
using NorbeVio.Wizards.CustomerWizard.Models;

namespace NorbeVio.Wizards.CustomerWizard
{
    /// <summary>
    /// Carrier of data between the wizard steps. Holds data shared across the whole wizard.
    /// </summary>
    public class CustomerWizardContext
    {
        /// <summary>
        /// Steps read this to decide between creating a new customer and editing one.
        /// </summary>
        public bool IsEditMode { get; set; }
        public bool IsSecondaryCustomer { get; set; }
        /// <summary>
        /// Sub-models start non-null so steps can write into them without checks.
        /// </summary>
        public CustomerWizardMainModel MainInfo { get; set; } = new CustomerWizardMainModel();
        public AddressLocationModel Address { get; set; } = new AddressLocationModel();
        public AddressLocationModel WorkLocation { get; set; } = new AddressLocationModel();
        public CustomerWizardContactModel Contact { get; set; } = new CustomerWizardContactModel();
    }
}
