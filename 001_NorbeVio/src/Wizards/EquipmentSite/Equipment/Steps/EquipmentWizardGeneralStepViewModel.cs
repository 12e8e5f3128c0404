/*
 * Drives the equipment wizard's general step, where the user picks a status, an installed date, a
 * customer, a parent installation, preferred technicians and an optional photo. Sub-screens open
 * through Navigation and return their results through the ReactivateAsync overloads, which update
 * this step's fields or the shared wizard context. OnInitializeAsync seeds defaults, restores
 * values from an earlier save, then applies a preset customer. IsValid is recomputed whenever the
 * status, date, customer or parent editor changes, and SaveDataToContext copies the choices back
 * into Context.WizardContext.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.InstallationList;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared.Equipment;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Wizards.EquipmentSite.Equipment.Steps
{
	public class EquipmentWizardGeneralStepViewModel :
		WizardStepViewModel<EquipmentWizardController>,
		IAcceptsResult<InstallationListViewModel.ScreenResult>,
		IAcceptsResult<EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult>,
		IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>,
		IAcceptsResult<CustomerPickerViewModel.ScreenResult>
	{
		private PictureData _picture;
		/// <summary>
		/// Placeholder meaning no customer chosen; the customer rule rejects it, so the step stays
		/// invalid until a real customer is picked.
		/// </summary>
		private readonly Customer _noneCustomer;

		[JsonIgnore]
		private readonly ITakePictureService _takePictureService;
		[JsonIgnore]
		private readonly IInstallationManager _installationManager;

		private bool _hasPicture;
		private ImageSource _thumbnail;
		private bool _createsInstallationOrder;
		private bool _canCreateInstallationOrder;
		private PickerItem _selectedStatus;
		private DateTime? _installedDate;
		private bool _equipmentParentEditorIsVisible = true;

		public bool HasPicture
		{
			get => _hasPicture;
			private set
			{
				SetField(ref _hasPicture, value);
			}
		}

		public ImageSource Thumbnail
		{
			get => _thumbnail;
			private set
			{
				SetField(ref _thumbnail, value);
			}
		}

		public bool InstalledDateIsVisible => 
			SelectedStatus != null 
			&& (InstallationStatus) SelectedStatus.Key == InstallationStatus.Installed;

		/// <summary>
		/// True only for a CAD-origin installation with Installed status and no date; with no
		/// Context the comparison is false.
		/// </summary>
		public bool InstalledDateIsInvalid =>
			Context?.WizardContext.InstallationModel.InstallationOrigin == InstallationOriginType.CAD
			&& InstalledDateIsVisible
			&& !InstalledDate.HasValue;
		
		public bool CreatesInstallationOrder
		{
			get => _createsInstallationOrder;
			set
			{
				SetField(ref _createsInstallationOrder, value);
			}
		}

		/// <summary>
		/// Disabled once a customer parent was preset, so the preset customer cannot be replaced.
		/// </summary>
		public bool CustomerPickerIsEnabled => 
			Context?.WizardContext == null || !Context.WizardContext.HasPresetCustomerParent;

		public bool CanCreateInstallationOrder
		{
			get => _canCreateInstallationOrder;
			set
			{
				SetField(ref _canCreateInstallationOrder, value);
			}
		}

		public ObservableCollection<PickerItem> States { get; }

		public PickerItem SelectedStatus
		{
			get => _selectedStatus;
			set
			{
				// Dependents are raised and validity rechecked only when SetField reports an
				// actual change.
				if (SetField(ref _selectedStatus, value))
				{
					OnPropertyChanged(nameof(InstalledDateIsVisible));
					OnPropertyChanged(nameof(InstalledDateIsInvalid));
					EvaluateIsValid();
				}
			}
		}

		public DateTime? InstalledDate
		{
			get => _installedDate;
			set
			{
				if (SetField(ref _installedDate, value))
				{
					OnPropertyChanged(nameof(InstalledDateIsInvalid));
					EvaluateIsValid();
				}
			}
		}

		public bool EquipmentParentEditorIsVisible
		{
			get => _equipmentParentEditorIsVisible;
			private set => SetField(ref _equipmentParentEditorIsVisible, value);
		}

		public EquipmentParentEditorViewModel ParentInstallationEditorViewModel { get; }

		public Validatable<Customer> SelectedCustomer { get; }

		public ICommand TakePhotoCommand { get; }
		public ICommand PreferredTechniciansCommand { get; }
		public ICommand SelectCustomerCommand { get; }

		public EquipmentWizardGeneralStepViewModel(
			IInstallationManager installationManager,
			ITakePictureService takePictureService,
			IInstallationManager installationManager1)
		{
			_takePictureService = takePictureService;
			_installationManager = installationManager1;
			ParentInstallationEditorViewModel = new EquipmentParentEditorViewModel(installationManager, true, false);

			_noneCustomer = new Customer { CustomerName = SharedStrings.Common_OptionNone };
			// EquipmentWizardCustomerComparer decides whether a value counts as the placeholder.
			SelectedCustomer = new Validatable<Customer>()
				.AddRule(new IsNotSpecificValueRule<Customer>(_noneCustomer, new EquipmentWizardCustomerComparer()));

			ParentInstallationEditorViewModel.SubscribeValidityChange(EvaluateIsValid);
			SelectedCustomer.SubscribeValidityChange(EvaluateIsValid);

			// CanExecute follows CustomerPickerIsEnabled, which stays true until a context exists;
			// OnInitializeAsync raises CanExecuteChanged afterwards.
			SelectCustomerCommand = new CustomCommand(async () => await ExecuteSelectCustomerCommand(),
				() => CustomerPickerIsEnabled);
			PreferredTechniciansCommand = new CustomCommand(async () => await OnPreferredTechniciansEdit());
			TakePhotoCommand = new CustomCommand(async () => await ExecuteTakePhotoCommand());
			States = new ObservableCollection<PickerItem>
			{
				new PickerItem(InstallationStatus.New, SharedStrings.EquipmentWizard_NewStatus),
				new PickerItem(InstallationStatus.Installed, SharedStrings.EquipmentWizard_InstalledStatus)
			};
		}

		protected override async Task OnInitializeAsync()
		{
			// Defaults are set first so that TryRestoreSession and the preset customer below can
			// override them.
			SelectedStatus = States.FirstOrDefault(state => (InstallationStatus) state.Key == InstallationStatus.New);
			SelectedCustomer.Value = _noneCustomer;

			var wizardContext = Context.WizardContext;
			TryRestoreSession();
			SelectCustomerCommand.RaiseCanExecuteChanged();
			if (!CustomerPickerIsEnabled)
			{
				SelectedCustomer.Value = wizardContext.InstallationModel.Customer;
			}
			// Computed only when both type and category are known; otherwise
			// CanCreateInstallationOrder keeps its earlier value, false at first.
			if (wizardContext.InstallationModel.EquipmentTypeModel != null && wizardContext.InstallationModel.Category != null)
			{			
				CanCreateInstallationOrder = _installationManager.CanCreateInstallationOrder(
					wizardContext.InstallationModel.EquipmentTypeModel.Id,
					wizardContext.InstallationModel.Category.Id);
			}
			await InitializeChildAsync(ParentInstallationEditorViewModel, wizardContext.InstallationModel);
			EquipmentParentEditorIsVisible = !Context.WizardContext.HasPresetInstallationParent;
			UpdateThumbnail();
			
			await base.OnInitializeAsync();
		}

		private async Task ExecuteTakePhotoCommand()
		{
			if (!HasPicture)
			{
				// A null result leaves the step unchanged.
				var newPicture = await _takePictureService.TakePhoto();
				if (newPicture != null)
				{
					// Create mode with IsChanged set means saving there returns SaveItem and
					// IsChanged, which the document ReactivateAsync turns into the new picture.
					await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>(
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
				// With a picture already present, the existing image is opened instead of taking a
				// new one.
				var navigationData = new DocumentViewBaseViewModel.NavigationData(_picture.Image)
				{
					IsLocked = false
				};
				await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>(navigationData);
			}
		}

		private void TryRestoreSession()
		{
			var wizardContext = Context.WizardContext;
			if (wizardContext.SecondStepSaved)
			{
				var previousContextModel = wizardContext.InstallationModel;

				// Matched by integer value; with no match the status becomes null.
				SelectedStatus = States.FirstOrDefault(state => (int) state.Key == (int) previousContextModel.Status);
				InstalledDate = previousContextModel.InstallationDate;
				SelectedCustomer.Value = previousContextModel.Customer;
				CreatesInstallationOrder = Context.WizardContext.CreatesInstallationOrder;
				// A null saved picture leaves any current _picture in place.
				if (wizardContext.Picture != null)
				{
					_picture = wizardContext.Picture;
				}
				HasPicture = !string.IsNullOrEmpty(_picture?.FileName);
			}
		}

		public async Task ExecuteSelectCustomerCommand()
		{
			var navigationData = new CustomerPickerViewModel.NavigationData(true);
			await Navigation.NavigateToAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(navigationData);
		}

		public async Task ReactivateAsync(CustomerPickerViewModel.ScreenResult result)
		{
			// An Id of 0 marks a customer that has not been saved yet; it is refused and the
			// previous selection stays.
			if (result?.Customer?.Id == 0)
			{
				await Dialog.ShowMessage(SharedStrings.EquipmentWizard_NewCustomerUsedError, SharedStrings.Common_Sorry);
				return;
			}
			SelectedCustomer.Value = result.Customer;
		}
		
		private async Task OnPreferredTechniciansEdit()
		{
			await Navigation.NavigateToAsync<EquipmentPreferredTechnicianEditorViewModel,
				EquipmentPreferredTechnicianEditorViewModel.NavigationData>(
				new EquipmentPreferredTechnicianEditorViewModel.NavigationData(Context.WizardContext.InstallationModel, true));
		}

		private void EvaluateIsValid()
		{
			// All three must hold: a date where CAD requires one, a non-placeholder customer and a
			// valid parent editor.
			IsValid = !InstalledDateIsInvalid 
			          && SelectedCustomer.IsValid 
			          && ParentInstallationEditorViewModel.IsValid;
		}
		
		public override void SaveDataToContext()
		{
			Context.WizardContext.InstallationModel.Status = (InstallationStatus) (int) SelectedStatus.Key;
			// The date is written only for Installed status, so switching back to New leaves any
			// earlier date in the model.
			if (InstalledDateIsVisible)
			{
				Context.WizardContext.InstallationModel.InstallationDate = InstalledDate;
			}
			
			Context.WizardContext.InstallationModel.Customer = SelectedCustomer.Value;
			Context.WizardContext.CreatesInstallationOrder = CreatesInstallationOrder;
			Context.WizardContext.Picture = _picture;
			// Lets TryRestoreSession restore these values when this step is initialized again.
			Context.WizardContext.SecondStepSaved = true;
		}
		
		private void UpdateThumbnail()
		{
			ImageSource thumbnail = null;
			if (_picture?.Image?.Length > 0)
			{
				// The factory reads _picture each time a stream is requested and returns a fresh
				// MemoryStream over its bytes.
				thumbnail = ImageSource.FromStream(() =>
				{
					return new System.IO.MemoryStream(_picture.Image);
				});
			}

			// Null clears the thumbnail when there is no picture or its byte array is empty.
			Thumbnail = thumbnail;
		}

		public Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
		{
			// The parent editor handles the chosen id; a completed task is returned.
			ParentInstallationEditorViewModel.SetParent(result.InstallationId);
			return Task.FromResult(false);
		}

		public Task ReactivateAsync(EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult result)
		{
			// Written straight to the model rather than waiting for SaveDataToContext.
			Context.WizardContext.InstallationModel.PreferredTechnician = result.SelectedTechnician;
			Context.WizardContext.InstallationModel.PreferredTechnician2 = result.SelectedTechnician2;
			return Task.FromResult(false);
		}

		public Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult result)
		{
			// Save without changes keeps the current picture; delete clears it; the thumbnail is
			// refreshed in every case.
			if (result.SaveItem && result.IsChanged)
			{
				_picture = new PictureData(result.Content);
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
