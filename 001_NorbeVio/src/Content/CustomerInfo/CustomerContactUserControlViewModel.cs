/*
 * Holds a customer's contact name, phone, mobile and email, copied once from the context's contact
 * model during initialization, with every setter going through SetField.
 */
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using NorbeVio.Wizards.CustomerWizard.Models;

namespace NorbeVio.Content.CustomerInfo
{
	public class CustomerContactUserControlViewModel : ContentViewModel<CustomerContactUserControlParams>
	{
		private string _contactName;
		private string _contactPhone;
		private string _contactMobile;
		private string _contactEmail;

		public string ContactEmail
		{
			get { return _contactEmail; }
			set { SetField(ref _contactEmail, value); }
		}

		public string ContactMobile
		{
			get { return _contactMobile; }
			set { SetField(ref _contactMobile, value); }
		}

		public string ContactPhone
		{
			get { return _contactPhone; }
			set { SetField(ref _contactPhone, value); }
		}

		public string ContactName
		{
			get { return _contactName; }
			set { SetField(ref _contactName, value); }
		}

		protected override Task OnInitializeAsync()
		{
			// Without a model the four fields stay null, yet initialization still completes.
			if (Context.Model != null)
			{
				SetupFromModel();
			}
			// All work runs synchronously, so an already completed task is returned.
			return Task.FromResult(false);
		}

		private void SetupFromModel()
		{
			CustomerWizardContactModel customerWizardContactModel = Context.Model;
			ContactName = customerWizardContactModel.Name;
			// Phone1 feeds ContactPhone and Phone2 feeds ContactMobile, so a model with only
			// Phone2 set shows just a mobile number.
			ContactPhone = customerWizardContactModel.Phone1;
			ContactMobile = customerWizardContactModel.Phone2;
			ContactEmail = customerWizardContactModel.Email;
		}
	}
}
