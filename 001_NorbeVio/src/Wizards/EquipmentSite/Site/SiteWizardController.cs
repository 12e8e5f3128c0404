/*
 * Finishes the site branch of the equipment-site wizard: it defines a two-step flow (add, then
 * customer), opens each step with this controller as its navigation parameter, and on save turns
 * the shared wizard context into a new site installation. Saving first stores any captured picture
 * as a file, then creates the installation, then replaces the wizard in place with the details
 * view of the new installation.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Wizards.EquipmentSite.Base;
using NorbeVio.Wizards.EquipmentSite.Site.Steps;

namespace NorbeVio.Wizards.EquipmentSite.Site
{
    public class SiteWizardController : AbstractEquipmentSiteController
    {
        /// <summary>
        /// Used when saving, to store the picture bytes captured in the wizard.
        /// </summary>
        private readonly IFileManager _fileManager;

        public SiteWizardController(INavigationService navigationService,
            IInstallationManager installationManager,
            IFileManager fileManager,
            ContentViewModel wizardOwner) : base(navigationService, installationManager, wizardOwner)
        {
            _fileManager = fileManager;
        }

        protected async override Task OnSave()
        {
            var installation = WizardContext.InstallationModel;
            installation.EquipmentType = InstallationType.Site;
            installation.Changed = 1;

            if (WizardContext.InstallationModel.ParentInstallation != null)
            {
                installation.ParentInstallation = WizardContext.InstallationModel.ParentInstallation;
            }

            // A picture is stored only when one exists and has at least one byte; otherwise no
            // file is written and PicturePath keeps whatever the model already held.
            if (WizardContext.Picture != null && WizardContext.Picture.Image.Length > 0)
            {
                var file = new Dal.Models.File
                {
                    FilePath = this.CreatePictureFilePath(),
                    Size = this.WizardContext.Picture.Image.Length,
                    Content = this.WizardContext.Picture.Image,
                    LastWriteTimeDt = System.DateTime.Now
                };

                // The file is created before the installation so that its path can be put on the
                // installation record saved below.
                this._fileManager.CreateFile(file);

                installation.PicturePath = file.FilePath;
            }

            // The id returned here is what the details view is opened with.
            var installationId = this.InstallationManager.CreateInstallation(installation);

            // The first recorded wizard step, cast to ContentViewModel, goes to the in-place
            // navigation; it is null if the history is empty or that step is not a
            // ContentViewModel.
            await this.NavigationService.NavigateInPlaceAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>
                (
                    new InstallationDetailsViewModel.NavigationData(installationId, 
                        true),
                    this.GetWizardStepHistory().FirstOrDefault() as ContentViewModel
                );
        }

        protected override void OnUpdateCurrentFlow()
        {
            this.CurrentFlow = new ObservableCollection<System.Type>
            {
                typeof(SiteWizardAddStepViewModel),
                typeof(SiteWizardCustomerStepViewModel)
            };
        }

        protected override async Task OnNavigateToStep(System.Type stepType)
        {
            // A step type outside this flow matches neither check, and no navigation happens.
            if (stepType == typeof(SiteWizardAddStepViewModel))
            {
                await this.NavigationService.NavigateToAsync<SiteWizardAddStepViewModel, SiteWizardController>(this);
            }
            else if (stepType == typeof(SiteWizardCustomerStepViewModel))
            {
                await this.NavigationService.NavigateToAsync<SiteWizardCustomerStepViewModel, SiteWizardController>(this);
            }
        }
    }
}
