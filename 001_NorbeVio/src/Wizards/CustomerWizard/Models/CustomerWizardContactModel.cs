/*
 * Plain data holder for a customer wizard contact: name, two phones and email.
 */
namespace NorbeVio.Wizards.CustomerWizard.Models
{
    public class CustomerWizardContactModel
    {
        public string Name { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Email { get; set; }
    }
}
