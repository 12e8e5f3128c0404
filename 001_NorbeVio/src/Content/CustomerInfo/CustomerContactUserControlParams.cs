/*
 * Holds the wizard contact model handed to the customer contact user control.
 */
using NorbeVio.Wizards.CustomerWizard.Models;

namespace NorbeVio.Content.CustomerInfo
{
  public class CustomerContactUserControlParams
  {
    public CustomerContactUserControlParams(CustomerWizardContactModel model)
    {
      Model = model;
    }

    public CustomerWizardContactModel Model { get; set; }

  }
}
