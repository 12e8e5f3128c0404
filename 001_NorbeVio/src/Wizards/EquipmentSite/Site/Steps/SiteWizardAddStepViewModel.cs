/*
 * Backs the first wizard step for adding a site, where the user sets a name and category,
 * optionally picks a parent installation and preferred technicians, and attaches one photo.
 * OnInitializeAsync loads the child editors and any earlier photo from the shared wizard context.
 * The commands open other screens, and those screens report back through the ReactivateAsync
 * overloads, which update the photo, the parent or the technicians. SaveDataToContext copies the
 * name, category and photo back into the same context, so the step's state survives navigating
 * away and returning.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.InstallationList;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Services;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared.Equipment;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Wizards.EquipmentSite.Site.Steps
{
    public class SiteWizardAddStepViewModel
    : WizardStepViewModel<SiteWizardController>
        , IAcceptsResult<InstallationListViewModel.ScreenResult>
        , IAcceptsResult<EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult>
        , IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>
    {
        /// <summary>
        /// The photo currently attached to the step, or null. It feeds both HasPicture and the
        /// thumbnail, and SaveDataToContext writes it to the context.
        /// </summary>
        private PictureData _picture;
        [JsonIgnore] private readonly ITakePictureService _takePictureService;
        private bool _hasPicture;
        private ImageSource _thumbnail;

        public bool HasPicture
        {
            get => _hasPicture;
            private set => SetField(ref _hasPicture, value);
        }

        public ImageSource Thumbnail
        {
            get => _thumbnail;
            private set => SetField(ref _thumbnail, value);
        }

        public bool EquipmentParentEditorIsVisible
        {
            get => _equipmentParentEditorIsVisible;
            private set => SetField(ref _equipmentParentEditorIsVisible, value);
        }

        public ICommand PreferredTechniciansCommand { get; }
        public ICommand TakePhotoCommand { get; }

        public EquipmentNameAndTypeEditorViewModel
            EquipmentNameAndTypeEditorViewModel { get; }

        public EquipmentParentEditorViewModel
            ParentInstallationEditorViewModel { get; }

        /// <summary>
        /// Starts visible; OnInitializeAsync hides the parent editor when the wizard context
        /// already presets a parent installation.
        /// </summary>
        private bool _equipmentParentEditorIsVisible = true;

        public SiteWizardAddStepViewModel(
            IInstallationManager installationManager,
            ICategoryManager categoryManager,
            ITakePictureService takePictureService,
            ISettingsManager settingsManager)
        {
            _takePictureService = takePictureService;

            EquipmentNameAndTypeEditorViewModel =
                new EquipmentNameAndTypeEditorViewModel(
                    categoryManager, installationManager, settingsManager);
            // Step validity follows only the name and type editor; the parent editor is created
            // non-mandatory and does not affect IsValid.
            EquipmentNameAndTypeEditorViewModel.SubscribeValidityChange(EvaluateIsValid);

            ParentInstallationEditorViewModel =
                new EquipmentParentEditorViewModel(
                    installationManager, isMandatory: false, siteCreationMode: true);

            PreferredTechniciansCommand = new CustomCommand(OnPreferredTechniciansEdit);
            TakePhotoCommand = new CustomCommand(ExecuteTakePhotoCommand);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The installation is given to the name editor as a parent only once this step has
            // been saved before, as marked by SaveDataToContext.
            InstallationModel parentInstallation
                = Context.WizardContext.FirstStepSaved
                    ? Context.WizardContext.InstallationModel : null;

            await InitializeChildAsync(
                EquipmentNameAndTypeEditorViewModel,
                new EquipmentNameAndTypeEditorViewModel.NavigationData
                {
                    Installation = parentInstallation
                });

            await InitializeChildAsync(
                ParentInstallationEditorViewModel,
                Context.WizardContext.InstallationModel);

            // A null context picture does not clear _picture, so a photo already held by this
            // instance is kept.
            if (Context.WizardContext.Picture != null)
            {
                _picture = Context.WizardContext.Picture;
            }

            // HasPicture depends on the file name, while the thumbnail depends on the image bytes,
            // so the two flags are set by different rules.
            HasPicture = !string.IsNullOrEmpty(_picture?.FileName);
            UpdateThumbnail();

            EquipmentParentEditorIsVisible =
                !Context.WizardContext.HasPresetInstallationParent;
        }

        private async Task OnPreferredTechniciansEdit()
        {
            await Navigation.NavigateToAsync<EquipmentPreferredTechnicianEditorViewModel,
                EquipmentPreferredTechnicianEditorViewModel.NavigationData>(
                new EquipmentPreferredTechnicianEditorViewModel.NavigationData(
                    Context.WizardContext.InstallationModel,
                    isInEditMode: true));
        }

        private async Task ExecuteTakePhotoCommand()
        {
            // With no photo, a new one is taken and opened in create mode; if TakePhoto returns
            // null, nothing opens. The edited result comes back through
            // ReactivateAsync(DocumentViewBaseViewModel.ScreenResult).
            if (!HasPicture)
            {
                PictureData newPicture = await _takePictureService.TakePhoto();

                if (newPicture != null)
                {
                    await Navigation
                        .NavigateToAsync<DocumentPictureContentViewModel,
                            DocumentViewBaseViewModel.NavigationData>(
                            new DocumentViewBaseViewModel.NavigationData(newPicture.Image)
                            {
                                ModeCreate = true,
                                IsLocked = false,
                                IsChanged = true
                            });
                }
            }
            else
            {
                // With an existing photo, the viewer opens on its current bytes without create
                // mode, so the user can view, replace or delete it.
                DocumentViewBaseViewModel.NavigationData navigationData
                    = new DocumentViewBaseViewModel.NavigationData(_picture.Image)
                    { IsLocked = false };
                await Navigation
                    .NavigateToAsync<DocumentPictureContentViewModel,
                        DocumentViewBaseViewModel.NavigationData>(navigationData);
            }
        }

        private void EvaluateIsValid()
        {
            IsValid = EquipmentNameAndTypeEditorViewModel.IsValid;
        }

        public override void SaveDataToContext()
        {
            // Setting this flag makes a later OnInitializeAsync pass the installation to the name
            // editor as its parent.
            Context.WizardContext.FirstStepSaved = true;
            Context.WizardContext.InstallationModel.InstallationName =
                EquipmentNameAndTypeEditorViewModel.EquipmentName.Value;
            Context.WizardContext.InstallationModel.Category
                = EquipmentNameAndTypeEditorViewModel.SelectedCategory.Value;
            Context.WizardContext.Picture = _picture;
        }

        private void UpdateThumbnail()
        {
            ImageSource media = null;

            // The lifted comparison is false when _picture or Image is null, so both a missing
            // photo and a zero-length array give a null thumbnail.
            if (_picture?.Image?.Length > 0)
            {
                // The factory makes a new MemoryStream on each call, so the image source can read
                // the bytes again without reusing a consumed stream.
                media = ImageSource.FromStream(() => new MemoryStream(_picture.Image));
            }

            Thumbnail = media;
        }

        public Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
        {
            // The installation id picked in the installation list becomes the parent in the parent
            // editor.
            ParentInstallationEditorViewModel.SetParent(result.InstallationId);
            return Task.FromResult(false);
        }

        public Task ReactivateAsync(EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult result)
        {
            // Both technician slots are overwritten from the result, including with whatever empty
            // value the result holds.
            Context.WizardContext.InstallationModel.PreferredTechnician = result.SelectedTechnician;
            Context.WizardContext.InstallationModel.PreferredTechnician2 = result.SelectedTechnician2;
            return Task.FromResult(false);
        }

        public Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult result)
        {
            // A new photo is stored only when the viewer both saved and changed it; a delete
            // clears it; any other outcome, such as closing without saving, leaves the current
            // photo as it was. The thumbnail is refreshed in every case.
            if (result.SaveItem && result.IsChanged)
            {
                _picture = new PictureData(result.Content, null);
                HasPicture = true;
            }
            else if (result.DeleteItem)
            {
                _picture = null;
                HasPicture = false;
            }

            UpdateThumbnail();

            return Task.FromResult(false);
        }
    }
}
