/*
 * Creates a new installation and starts an equipment wizard flow on it, optionally under a preset
 * parent installation or customer. RunCreateNewFlow replaces WizardContext, then calls
 * OnUpdateCurrentFlow and navigates to the first step. Subclasses and steps share the installation
 * through WizardContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using Newtonsoft.Json;

namespace NorbeVio.Wizards.EquipmentSite.Base
{
	public abstract class AbstractEquipmentSiteController : WizardControllerBase
	{
		/// <summary>
		/// Excluded from Newtonsoft serialization, unlike the public WizardContext property.
		/// </summary>
		[JsonIgnore]
		protected IInstallationManager InstallationManager;

		public EquipmentWizardContext WizardContext { get; set; }

		protected AbstractEquipmentSiteController(
			INavigationService navigationService,
			IInstallationManager installationManager,
			ContentViewModel wizardOwner) : base(navigationService, wizardOwner)
		{
			InstallationManager = installationManager;
		}

		protected string CreatePictureFilePath()
		{
			// Local time in 14 digits, year to second, after an "I" and before ".jpg"; two calls
			// within one second give the same name.
			var fileName = string.Format("I{0:yyyy}{0:MM}{0:dd}{0:HH}{0:mm}{0:ss}.jpg", DateTime.Now);
			return InstallationManager.FilePathPrefix + fileName;
		}

		public async Task RunCreateNewFlow(InstallationModel parentInstallationModel = null, Customer parentCustomer = null)
		{
			var installationModel = new InstallationModel
			{
				Customer = parentCustomer,
				ParentInstallation = parentInstallationModel
			};
			// Each call replaces the previous context, so state from an earlier run is dropped.
			WizardContext = new EquipmentWizardContext
			{
				InstallationModel = installationModel,
				HasPresetCustomerParent = parentCustomer != null,
				HasPresetInstallationParent = parentInstallationModel != null
			};
			OnUpdateCurrentFlow();
			// First throws if OnUpdateCurrentFlow left CurrentFlow empty.
			await NavigateToStep(CurrentFlow.First());
		}
	}
}
