/*
 * Holds the customer wizard's main fields for either a business or a personal customer.
 */
namespace NorbeVio.Wizards.CustomerWizard.Models
{
    public class CustomerWizardMainModel
    {
        public bool BusinessCustomer { get; set; }
        public string CustomerName { get; set; }
        public string CompanyNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CustomerEmail { get; set; }

        /// <summary>
        /// Only the chosen kind's fields count, so a business with no name and no company number is
        /// empty even if FirstName is set.
        /// </summary>
        public bool IsEmpty => BusinessCustomer
            ? string.IsNullOrEmpty(CustomerName) && string.IsNullOrEmpty(CompanyNumber)
            : string.IsNullOrEmpty(FirstName) && string.IsNullOrEmpty(LastName);
    }
}
