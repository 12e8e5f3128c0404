/*
 * Carries a main customer wizard model as parameters; the settable Model can be swapped later.
 */
using NorbeVio.Wizards.CustomerWizard.Models;

namespace NorbeVio.Content.CustomerInfo
{
	public class CustomerMainUserControlParams
	{
		public CustomerMainUserControlParams(CustomerWizardMainModel model)
		{
			Model = model;
		}
		public CustomerWizardMainModel Model { get; set; }
	}
}
