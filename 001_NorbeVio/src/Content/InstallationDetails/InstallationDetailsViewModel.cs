/*
 * Drives the installation detail screen, which has an Equipment tab and a Notes tab.
 * OnInitializeAsync loads the installation named in the navigation data into Model, builds the two
 * tabs and selects one. The tab setter then fills either the comment list child or the bindable
 * equipment fields from Model, and this depends on Model already being loaded. Sub-editors and the
 * picture viewer receive the same Model and hand their edits back through the ReactivateAsync
 * overloads, which only change it in memory. Save copies the bindable fields back into Model,
 * persists it, marks any order as changed and navigates back with a ScreenResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.Nfc;
using NorbeVio.Services.TakePicture;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Shared;
using NorbeVio.Shared.Equipment;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;
// ReSharper disable InconsistentNaming

namespace NorbeVio.Content.InstallationDetails
{
	public class InstallationDetailsViewModel : NavigationContentViewModel<InstallationDetailsViewModel.NavigationData>,
		IAcceptsResult<InstallationListViewModel.ScreenResult>,
		IAcceptsResult<EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult>,
		IAcceptsResult<InstallationAdditionalInfoEditorViewModel.InfoDetailsResult>,
		IAcceptsResult<InstallationCustomerEditorViewModel.CustomerDetailsResult>,
		IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>
	{
		/// <summary>
		/// Set after a save, an equipment swap or opening the service tasks, and OR'd with
		/// Context.IsNewFromWizard into ScreenResult.ShouldReload so the previous screen learns
		/// whether to reload.
		/// </summary>
		private bool _isEquipmentChanged = false;

		[JsonIgnore]
		private readonly IInstallationManager _installationManager;

		[JsonIgnore]
		private readonly IOrderManager _orderManager;

		[JsonIgnore]
		private readonly IContractManager _contractManager;

		[JsonIgnore]
		private readonly ITakePictureService _takePictureService;

		[JsonIgnore]
		private readonly ISettingsManager _settingsManager;

		[JsonIgnore]
		private readonly ISyncManager _syncManager;

		[JsonIgnore]
		private readonly IFileManager _fileManager;

		private readonly INfcListenerService _nfcListenerService;

		private readonly IUrlHandlingService _urlHandlingService;

		private readonly ISharedPreferences _sharedPreferences;

		[JsonIgnore]
		private readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;

		/// <summary>
		/// Loaded only in InitializeEquipmentTab when Context.OrderId is non-zero; while it stays
		/// null, both the change-equipment and service-task buttons are hidden.
		/// </summary>
		private OrderModel OrderModelForInstallation;

		private bool _isInEditMode;

		public bool IsInEditMode
		{
			get => _isInEditMode;
			set
			{
				// Runs only when SetField reports a real change; it refreshes Save's enabled
				// state, the date-row visibilities, the parent editor's enablement and the
				// computed flags that read the edit mode.
				if (SetField(ref _isInEditMode, value))
				{
					SaveCommand.RaiseCanExecuteChanged();
					UpdateVisibilities();
					OnPropertyChanged(nameof(IsAllowChangeDatesAndWarranty));
					OnPropertyChanged(nameof(IsAllowChangeAdditionalInfo));
					OnPropertyChanged(nameof(IsEditButtonVisible));
				}
			}
		}

		/// <summary>
		/// Settings are read again on each get, so this is true only while editing and while the
		/// setting allows date and warranty changes.
		/// </summary>
		public bool IsAllowChangeDatesAndWarranty =>
			IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeDatesAndWarranty;

		public bool IsAllowChangeAdditionalInfo =>
			IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeOtherInfo;

		public InstallationModel Model { get; set; }

		private string _iconSourcePath;

		public string IconSourcePath
		{
			get => _iconSourcePath;
			set => SetField(ref _iconSourcePath, value);
		}

		private InstallationType _equipmentType;

		public InstallationType EquipmentType
		{
			get => _equipmentType;
			set
			{
				if (SetField(ref _equipmentType, value))
				{
					UpdateVisibilities();
				}
			}
		}

		private string _name;

		public string Name
		{
			get => _name;
			set => SetField(ref _name, value);
		}

		private DateTime? _installationDate;

		public DateTime? InstallationDate
		{
			get => _installationDate;
			set => SetField(ref _installationDate, value);
		}

		private DateTime? _lastServiceDate;

		public DateTime? LastServiceDate
		{
			get => _lastServiceDate;
			set
			{
				if (SetField(ref _lastServiceDate, value))
				{
					UpdateVisibilities();
				}
			}
		}

		private DateTime? _lastRepairDate;

		public DateTime? LastRepairDate
		{
			get => _lastRepairDate;
			set
			{
				if (SetField(ref _lastRepairDate, value))
				{
					UpdateVisibilities();
				}
			}
		}

		private DateTime? _warrantyStartDate;

		public DateTime? WarrantyStartDate
		{
			get => _warrantyStartDate;
			set
			{
				if (SetField(ref _warrantyStartDate, value))
				{
					// WarrantyEndDate is computed from both start and period, so a change to
					// either has to raise it.
					OnPropertyChanged(nameof(WarrantyEndDate));
				}
			}
		}

		/// <summary>
		/// Null unless there is a start date and a non-zero period; the int cast truncates, so a
		/// period of 12.9 adds 12 months and one of 0.5 adds none.
		/// </summary>
		public DateTime? WarrantyEndDate =>
			WarrantyStartDate != null && WarrantyPeriod != 0
				? WarrantyStartDate.Value.AddMonths((int)WarrantyPeriod)
				: (DateTime?)null;

		private double _warrantyPeriod;

		public double WarrantyPeriod
		{
			get => _warrantyPeriod;
			set
			{
				if (SetField(ref _warrantyPeriod, value))
				{
					// Same notification as the start date setter, because the end date depends on
					// both values.
					OnPropertyChanged(nameof(WarrantyEndDate));
				}
			}
		}

		private ObservableCollection<ContractModel> _linkedContractList;

		public ObservableCollection<ContractModel> LinkedContractList
		{
			get => _linkedContractList;
			set => SetField(ref _linkedContractList, value);
		}

		public EquipmentParentEditorViewModel ParentInstallationEditorViewModel { get; }

		private bool _isInfoSpecified;

		public bool IsInfoSpecified
		{
			get => _isInfoSpecified;
			set => SetField(ref _isInfoSpecified, value);
		}

		private bool _hasPicture;

		public bool HasPicture
		{
			get => _hasPicture;
			private set => SetField(ref _hasPicture, value);
		}

		public CustomCommand CancelCommand { get; }

		public CustomCommand EditCommand { get; }

		public CustomCommand SaveCommand { get; }

		public CustomCommand CommentEditCommand { get; }
		public CustomCommand PreferredTechniciansCommand { get; }

		public CustomCommand AdditionalInfoCommand { get; }

		public CustomCommand CustomerCommand { get; }

		public CustomCommand PictureCommand { get; }

		public CustomCommand ChangeEquipmentCommand { get; }

		public CustomCommand HistoryMenuCommand { get; }

		public CustomCommand NfcWriteCommand { get; }

		public CustomCommand ShowServiceTasksCommand { get; }

		/// <summary>
		/// Hidden on the Notes tab, while already editing, or when settings forbid editing
		/// equipment.
		/// </summary>
		public bool IsEditButtonVisible => EquipmentTabVisible && !_isInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowEditEquipment;

		/// <summary>
		/// Shown only on the Equipment tab, for a loaded order of type Service, and only when
		/// neither the settings flag nor the ForceNfcChange sync flag blocks changing the
		/// installation.
		/// </summary>
		public bool IsChangeButtonVisible => EquipmentTabVisible
		                                     && OrderModelForInstallation != null
		                                     && OrderModelForInstallation.Type == OrderType.Service
		                                     && !_settingsManager.GetSettings().ForbidChangeInstallationForRoOnPda
		                                     && !_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.ForceNfcChange);

		private bool _isPictureOnlyOnServer;

		public bool IsPictureOnlyOnServer
		{
			get => _isPictureOnlyOnServer;
			private set => SetField(ref _isPictureOnlyOnServer, value);
		}

		private ImageSource _thumbnail;

		public ImageSource Thumbnail
		{
			get => _thumbnail;
			private set => SetField(ref _thumbnail, value);
		}

		private bool _isLastServiceDateVisible;

		public bool IsLastServiceDateVisible
		{
			get => _isLastServiceDateVisible;
			private set => SetField(ref _isLastServiceDateVisible, value);
		}

		private bool _isLastRepairDateVisible;

		public bool IsLastRepairDateVisible
		{
			get => _isLastRepairDateVisible;
			private set => SetField(ref _isLastRepairDateVisible, value);
		}

		/// <summary>
		/// Matches the three identifiers NfcWriteCommandHandler can offer: the button needs
		/// Android, the Equipment tab and at least one of them being non-empty.
		/// </summary>
		public bool IsNfcWriteVisible => EquipmentTabVisible
		                                 && Device.RuntimePlatform == Device.Android
		                                 && Model != null
		                                 && (!string.IsNullOrEmpty(Model.BackSystemId)
		                                     || !string.IsNullOrEmpty(Model.SerialNumber)
		                                     || !string.IsNullOrEmpty(Model.ScanningValue));

		/// <summary>
		/// Uses OrderType.ServiceOrder, unlike IsChangeButtonVisible, which needs
		/// OrderType.Service.
		/// </summary>
		public bool IsShowServiceTasksVisible => OrderModelForInstallation != null
		                                         && OrderModelForInstallation.Type == OrderType.ServiceOrder;

		private List<RadioButtonModel> _installationTabs;
		public List<RadioButtonModel> InstallationTabs
		{
			get => _installationTabs;
			set => SetField(ref _installationTabs, value);
		}

		private RadioButtonModel _selectedInstallationTab;
		public RadioButtonModel SelectedInstallationTab
		{
			get => _selectedInstallationTab;
			set
			{
				// On a real change the chosen tab is stored in shared preferences so the next
				// visit can restore it, and the matching content is initialized on a background
				// thread.
				if (SetField(ref _selectedInstallationTab, value))
				{
					ThreadHelper.BeginInvokeOnBackgrounThreadAsync(async () =>
					{
						if (CommentsTabVisible)
						{
							_sharedPreferences.LastInstallationDetailsTab = InstallationDetailsTabs.Comments;
							// The search button is shown only for Notes because the navigation
							// bar's search just forwards to the comment list.
							NavigationBarVM.ShowSearchButton = true;
							await InitializeNotesTab();
						}
						else
						{
							_sharedPreferences.LastInstallationDetailsTab = InstallationDetailsTabs.Equipment;
							NavigationBarVM.ShowSearchButton = false;
							await InitializeEquipmentTab();
						}

						// Raised after the awaited tab initialization so the bindings see the
						// newly selected tab and the freshly loaded order and model.
						OnPropertyChanged(nameof(EquipmentTabVisible));
						OnPropertyChanged(nameof(CommentsTabVisible));
						OnPropertyChanged(nameof(IsChangeButtonVisible));
						OnPropertyChanged(nameof(IsNfcWriteVisible));
						OnPropertyChanged(nameof(IsEditButtonVisible));
					});
				}
			}
		}

		/// <summary>
		/// A null selection counts as Equipment, so before a tab is chosen the equipment-dependent
		/// flags behave as if that tab were shown, while CommentsTabVisible stays false.
		/// </summary>
		public bool EquipmentTabVisible => SelectedInstallationTab == null || (InstallationDetailsTabs)SelectedInstallationTab.Tag == InstallationDetailsTabs.Equipment;

		public bool CommentsTabVisible => SelectedInstallationTab != null && (InstallationDetailsTabs) SelectedInstallationTab.Tag == InstallationDetailsTabs.Comments;

		public EquipmentCommentListViewModel EquipmentCommentListViewModel { get; set; }

		/// <summary>
		/// Builds the commands, the history menu handler, the parent editor and the comment list
		/// child. It also wires the validity chain: a change in the parent editor's validity
		/// re-evaluates IsValid, and a change in IsValid refreshes whether Save can execute.
		/// </summary>
		public InstallationDetailsViewModel(
			IInstallationManager installationManager,
			IOrderManager orderManager,
			IContractManager contractManager,
			ITakePictureService takePictureService,
			ISettingsManager settingsManager,
			ISyncManager syncManager,
			IFileManager fileManager,
			MenuController menuController,
			IEquipmentHistoryManager equipmentHistoryManager,
			INfcListenerService nfcListenerService,
			IUrlHandlingService urlHandlingService,
			ISharedPreferences sharedPreferences,
			ISyncHelper syncHelper)
			: base(menuController)
		{
			_installationManager = installationManager;
			_orderManager = orderManager;
			_contractManager = contractManager;
			_takePictureService = takePictureService;
			_settingsManager = settingsManager;
			_syncManager = syncManager;
			_fileManager = fileManager;

			_equipmentHistoryMenuHandler = new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this);
			_nfcListenerService = nfcListenerService;
			_urlHandlingService = urlHandlingService;
			_sharedPreferences = sharedPreferences;

			CancelCommand = new CustomCommand(OnCancelExecute);
			// Re-evaluates validity right after entering edit mode so Save's enabled state
			// reflects the parent editor's current validity.
			EditCommand = new CustomCommand(() =>
			{
				IsInEditMode = true;

				EvaluateIsValid();

				return Task.CompletedTask;
			});
			// Save can run only while editing and while IsValid is true.
			SaveCommand = new CustomCommand(OnSaveExecute, parameter => IsInEditMode && IsValid);
			CommentEditCommand = new CustomCommand(OnEditComment);
			PreferredTechniciansCommand = new CustomCommand(OnPreferredTechniciansEdit);
			AdditionalInfoCommand = new CustomCommand(OnAdditionalInfoEdit);
			CustomerCommand = new CustomCommand(OnCustomerEdit);
			PictureCommand = new CustomCommand(OnPictureToolExecute);
			ChangeEquipmentCommand = new CustomCommand(ChangeEquipment);
			HistoryMenuCommand = new CustomCommand(async () => await HistoryMenuCommandHandler());
			NfcWriteCommand = new CustomCommand(async () => await NfcWriteCommandHandler());
			ShowServiceTasksCommand = new CustomCommand(async () => await ShowServiceTasksCommandHandler());

			ParentInstallationEditorViewModel = new EquipmentParentEditorViewModel(_installationManager, false, false);
			ParentInstallationEditorViewModel.IsValidChanged += (sender, args) => EvaluateIsValid();

			IsValidChanged += (sender, args) => SaveCommand.RaiseCanExecuteChanged();

			EquipmentCommentListViewModel = new EquipmentCommentListViewModel(_sharedPreferences, menuController, settingsManager, _installationManager, syncHelper);
		}

		/// <summary>
		/// Model has to be loaded before a tab is selected, because both tab initializers read it.
		/// This method runs again after an equipment swap with a new Context, and the tab list is
		/// rebuilt with new RadioButtonModel instances each time.
		/// </summary>
		protected override Task OnInitializeAsync()
		{
			Model = _installationManager.GetInstallationById(Context.InstallationId);

			InstallationTabs = new List<RadioButtonModel>()
			{
				new RadioButtonModel(SharedStrings.InstallationTab_Equipment)
				{
					Tag = InstallationDetailsTabs.Equipment
				},
				new RadioButtonModel(SharedStrings.InstallationTab_Notes)
				{
					Tag = InstallationDetailsTabs.Comments
				},
			};

			NavigationBarVM.Title = SharedStrings.InstallationDetails_Title;
			NavigationBarVM.CanGoBack = true;
			NavigationBarVM.ShowSearchButton = true;
			// Forwards search to the comment list's own search command only when that list is the
			// active child; on the Equipment tab it does nothing.
			NavigationBarVM.SearchActivatedCommand = new CustomCommand(() =>
			{
				if (GetActiveChildViewModel() is EquipmentCommentListViewModel commentListVM)
				{
					commentListVM.NavigationBarVM.SearchActivatedCommand.Execute(null);
				}

				return Task.CompletedTask;
			});
			NavigationBarVM.BackCommand = new CustomCommand(OnCancelExecute);

			// An explicit PreselectedTab wins over the remembered tab; any value other than
			// Comments selects Equipment.
			var newsTab = Context.PreselectedTab ?? _sharedPreferences.LastInstallationDetailsTab;

			if (newsTab == InstallationDetailsTabs.Comments)
			{
				SelectedInstallationTab = InstallationTabs.First(x => (InstallationDetailsTabs) x.Tag == InstallationDetailsTabs.Comments);
			}
			else
			{
				SelectedInstallationTab = InstallationTabs.First(x => (InstallationDetailsTabs) x.Tag == InstallationDetailsTabs.Equipment);
			}

			return Task.CompletedTask;
		}

		private async Task InitializeNotesTab()
		{
			// The comment list gets the installation id and the model's last comment server date
			// as its navigation data.
			var initData = new EquipmentCommentListViewModel.NavigationData(Context.InstallationId, Model.LastCommentDateServerDate);
			await InitializeChildAsync(EquipmentCommentListViewModel, initData);
		}

		private async Task InitializeEquipmentTab()
		{
			OnPropertyChanged(nameof(Model));

			// An OrderId of 0 means there is no order, so OrderModelForInstallation keeps whatever
			// value it already had.
			if (Context.OrderId != 0)
			{
				OrderModelForInstallation = _orderManager.GetOrderModel(Context.OrderId);
			}

			// Each time the Equipment tab is initialized, edit mode is reset and the bindable
			// fields are reloaded from Model, so field edits that were not saved are replaced.
			IsInEditMode = false;

			OnPropertyChanged(nameof(IsEditButtonVisible));
			OnPropertyChanged(nameof(IsChangeButtonVisible));

			Title = Model.EquipmentName;
			IconSourcePath = EquipmentHelper.GetIconSourceForEquipmentType(Model.EquipmentType, Model.InstallationOrigin);

			EquipmentType = Model.EquipmentType;
			Name = Model.InstallationName;
			InstallationDate = Model.InstallationDate;
			LastServiceDate = Model.LastServiceDate;
			LastRepairDate = Model.LastRepairDate;
			WarrantyStartDate = Model.WarrantyStartDate;
			WarrantyPeriod = Model.WarrantyPeriod;
			UpdateIsInfoSpecified();
			UpdateVisibilities();

			// A local picture path means HasPicture; with no local path, the server flag decides
			// IsPictureOnlyOnServer. Together these pick the branch in OnPictureToolExecute.
			HasPicture = !string.IsNullOrEmpty(Model.PicturePath);
			IsPictureOnlyOnServer = !HasPicture && Model.IsPictureExistsOnServer;
			await UpdateThumbnail();

			var contracts = _contractManager.GetContractsForEquipment(Model.Id).ToList();
			// An empty contract list becomes null rather than an empty collection.
			LinkedContractList = contracts.Count > 0 ? new ObservableCollection<ContractModel>(contracts) : null;

			// Done after the field setup so the parent editor gets the same Model instance;
			// EvaluateIsValid then picks up its validity.
			await InitializeChildAsync(ParentInstallationEditorViewModel, Model);

			OnPropertyChanged(nameof(IsNfcWriteVisible));

			EvaluateIsValid();
		}

		private void EvaluateIsValid()
		{
			// Validity comes only from the parent editor; none of this view model's own fields are
			// checked.
			IsValid = ParentInstallationEditorViewModel.IsValid;
		}
		
		/// <summary>
		/// Only the comment list counts as an active child; the Equipment tab returns null.
		/// </summary>
		protected override ContentViewModel GetActiveChildViewModel()
		{
			if (CommentsTabVisible)
			{
				return EquipmentCommentListViewModel;
			}

			return null;
		}


		/// <summary>
		/// Like the other editor results, this writes into the in-memory Model only; nothing is
		/// persisted until OnSaveExecute saves it.
		/// </summary>
		public Task ReactivateAsync(EquipmentPreferredTechnicianEditorViewModel.PreferredTechnicianResult result)
		{
			Model.PreferredTechnician = result.SelectedTechnician;
			Model.PreferredTechnician2 = result.SelectedTechnician2;

			OnPropertyChanged(nameof(Model));
			return Task.FromResult(false);
		}

		/// <summary>
		/// Info flags and NFC visibility are refreshed because serial number and scanning value
		/// feed both of them.
		/// </summary>
		public Task ReactivateAsync(InstallationAdditionalInfoEditorViewModel.InfoDetailsResult result)
		{
			Model.Manufacturer = result.Manufacturer;
			Model.Model = result.Model;
			Model.SerialNumber = result.SerialNumber;
			Model.ScanningValue = result.ScanningValue;
			Model.EquipmentPlaced = result.Placed;
			Model.EquipmentServes = result.Serves;
			Model.ManufacturingDate = result.ManufacturingDate;

			UpdateIsInfoSpecified();

			OnPropertyChanged(nameof(IsNfcWriteVisible));

			return Task.FromResult(false);
		}

		/// <summary>
		/// Copies the customer editor's address, coordinates and travel values into Model without
		/// saving.
		/// </summary>
		public Task ReactivateAsync(InstallationCustomerEditorViewModel.CustomerDetailsResult result)
		{
			Model.AddressName = result.WorkLocationName;
			Model.Address1 = result.Address;
			Model.StreetNumber = result.StreetNumber;
			Model.Address2 = result.Address2;
			Model.PostalNumber = result.PostalCode;
			Model.PostalPlace = result.Town;
			Model.Address3 = result.Address3;
			Model.Address4 = result.Address4;
			Model.Country = result.Country;
			Model.Latitude = result.Latitude;
			Model.Longitude = result.Longitude;
			Model.TravelDistance = result.TravelDistance;
			Model.EstimatedTravelTime = result.EstimatedTravelTime;

			return Task.FromResult(false);
		}

		/// <summary>
		/// Saving a changed image stores it through ModifyPicture and marks it local. Deleting
		/// clears the local path, and the picture falls back to server-only if the server still has
		/// one. Any other result only refreshes the thumbnail.
		/// </summary>
		public async Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult result)
		{
			if (result.SaveItem && result.IsChanged)
			{
				await _installationManager.ModifyPicture(Model, result.Content);
				HasPicture = true;
				IsPictureOnlyOnServer = false;
			}
			else if (result.DeleteItem)
			{
				CleanupPicture();
				HasPicture = false;
				IsPictureOnlyOnServer = Model.IsPictureExistsOnServer;
			}
			
			await UpdateThumbnail();
		}

		public async Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
		{
			// The CallerMethodName set in ChangeEquipment tells an equipment swap for an order
			// apart from a picker result meant to choose the parent installation.
			if (result.CallerMethodName == "ChangeEquipment" && Context.OrderId != 0)
			{
				var order = _orderManager.GetOrderModel(Context.OrderId);
				// The order's old InstallationID is passed here before it is overwritten on the
				// next line, so the swap sees both the old and the new id.
				_installationManager.ChangeOrderEquipment(Context.OrderId, order.InstallationID, result.InstallationId);
				order.InstallationID = result.InstallationId;
				_orderManager.SaveOrderModel(order);
				_orderManager.MarkOrderAsChanged(Context.OrderId);

				_isEquipmentChanged = true;

				// The rebuilt context keeps only the order id and save callback; PreselectedTab
				// and IsNewFromWizard are not carried over before reinitializing.
				Context = new NavigationData(result.InstallationId, Context.OrderId, Context.SaveCallback);
				await OnInitializeAsync();
			}
			else
			{
				ParentInstallationEditorViewModel.SetParent(result.InstallationId);
			}
		}

		private async Task HistoryMenuCommandHandler()
		{
			await _equipmentHistoryMenuHandler.ShowPopupMenu(Context.InstallationId);
		}

		private async Task ShowServiceTasksCommandHandler()
		{
			// The flag is set before navigating so that a later back navigation reports
			// ShouldReload as true.
			_isEquipmentChanged = true;
			await Navigation.NavigateToAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>
				(new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks
				 {
					 OrderId = Context.OrderId,
					 InstallationId = Context.InstallationId
				 });
		}

		/// <summary>
		/// Builds one label, value and URL triple for each non-empty identifier and shows them in a
		/// popup. The confirm action writes the chosen text and URL to an NFC tag, and it skips the
		/// write when both are empty.
		/// </summary>
		private async Task NfcWriteCommandHandler()
		{
			var valuesToWrite = new List<Tuple<string, string, string>>();

			if (!string.IsNullOrEmpty(Model.BackSystemId))
			{
				var encodedUrl = _urlHandlingService.GetEquipmentIdUrl(Model.BackSystemId);
				valuesToWrite.Add(new Tuple<string, string, string>(SharedStrings.WriteToNfcTag_BackofficeID, Model.BackSystemId, encodedUrl));
			}

			if (!string.IsNullOrEmpty(Model.SerialNumber))
			{
				var encodedUrl = _urlHandlingService.GetEquipmentSerialNumberUrl(Model.SerialNumber);
				valuesToWrite.Add(new Tuple<string, string, string>(SharedStrings.EquipmentEditor_InfoSerialNumber, Model.SerialNumber, encodedUrl));
			}

			if (!string.IsNullOrEmpty(Model.ScanningValue))
			{
				var encodedUrl = _urlHandlingService.GetEquipmentScanningValueUrl(Model.ScanningValue);
				valuesToWrite.Add(new Tuple<string, string, string>(SharedStrings.EquipmentEditor_InfoScanningValue, Model.ScanningValue, encodedUrl));
			}

			var npp = new WriteValuesToNfcPopupViewModel.NavigationParameter
					  {
						  Title = SharedStrings.WriteToNfcTag,
						  ValuesToWrite = valuesToWrite,
						  ConfirmAction = async (text, url) =>
						  {
							  if (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(url))
							  {
								  // The platform NFC service is resolved through DependencyService
								  // and initialized with this screen's dialog and the listener
								  // service on every confirm.
								  var nfcService = DependencyService.Get<INfcService>();
								  nfcService.Init(Dialog, _nfcListenerService);

								  await nfcService.WriteString(text, url);
							  }
						  }
					  };

			await Dialog.ShowPopupAsync<WriteValuesToNfcPopupViewModel, WriteValuesToNfcPopupViewModel.NavigationParameter>(npp, PopupStyles.Auto(), true);
		}



		private async Task OnEditComment(object parameters)
		{
			// Each editor navigation passes the shared Model and the current edit flag, so outside
			// edit mode an editor gets false.
			await Navigation.NavigateToAsync<InstallationDetailsCommentEditorViewModel, InstallationDetailsCommentEditorViewModel.NavigationData>(new InstallationDetailsCommentEditorViewModel.NavigationData(Model, IsInEditMode));
		}

		private async Task OnPreferredTechniciansEdit(object parameters)
		{
			// The result comes back through the PreferredTechnicianResult overload of
			// ReactivateAsync.
			await Navigation.NavigateToAsync<EquipmentPreferredTechnicianEditorViewModel, EquipmentPreferredTechnicianEditorViewModel.NavigationData>(new EquipmentPreferredTechnicianEditorViewModel.NavigationData(Model, IsInEditMode));
		}

		private async Task OnAdditionalInfoEdit(object parameter)
		{
			await Navigation.NavigateToAsync<InstallationAdditionalInfoEditorViewModel, InstallationAdditionalInfoEditorViewModel.NavigationData>(new InstallationAdditionalInfoEditorViewModel.NavigationData(Model, IsInEditMode));
		}

		private async Task OnCustomerEdit(object parameters)
		{
			await Navigation.NavigateToAsync<InstallationCustomerEditorViewModel, InstallationCustomerEditorViewModel.NavigationData>(new InstallationCustomerEditorViewModel.NavigationData(Model, IsInEditMode));
		}

		private async Task OnPictureToolExecute(object paramters)
		{
			// There are three branches: fetch a picture that exists only on the server, take a new
			// photo when there is none, or open the existing local picture.
			if (IsPictureOnlyOnServer)
			{
				await GetPictureFromServer();
			}
			else if (!HasPicture)
			{
				var takePictureResult = await _takePictureService.TakePhoto();

				// A null result from TakePhoto leads to no navigation.
				if(takePictureResult != null)
				{
					// A new photo is opened with IsChanged set, so saving it in the viewer goes
					// through the ModifyPicture branch of ReactivateAsync; the viewer is locked
					// unless additional info may be changed.
					await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>
					(
						new DocumentViewBaseViewModel.NavigationData(takePictureResult.Image)
						{
							ModeCreate = IsAllowChangeAdditionalInfo,
							IsLocked = !IsAllowChangeAdditionalInfo,
							IsChanged = true
						}
					);
				}
			}
			else 
			{
				// The existing picture is opened unchanged; if it cannot be loaded, the user gets
				// a message instead.
				var file = await _installationManager.GetPicture(Model.PicturePath);
				if (file == null)
				{
					await Dialog.ShowMessage(SharedStrings.EquipmentEditor_CannotOpenPicture);
					return;
				}

				await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>
				(
					new DocumentViewBaseViewModel.NavigationData(file.Content)
					{
						ModeCreate = IsAllowChangeAdditionalInfo,
						IsLocked = !IsAllowChangeAdditionalInfo,
						IsChanged = false
					}
				);
			}
		}

		/// <summary>
		/// Copies the bindable fields back into Model, persists it, marks any linked order as
		/// changed, runs the caller's callback and navigates back.
		/// </summary>
		private async Task OnSaveExecute(object parameter)
		{
			Model.InstallationName = Name;
			Model.InstallationDate = InstallationDate;
			// Status is derived from the date: no installation date gives New, and any date gives
			// Installed.
			Model.Status = InstallationDate == null ? InstallationStatus.New : InstallationStatus.Installed;
			Model.LastServiceDate = LastServiceDate;
			Model.LastRepairDate = LastRepairDate;
			Model.WarrantyStartDate = WarrantyStartDate;
			// The cast truncates, so a period of 6.5 is stored as 6.
			Model.WarrantyPeriod = (int)WarrantyPeriod;
			Model.Changed = 1;
			_installationManager.SaveInstallation(Model);
			if (Context.OrderId != 0)
			{
				_orderManager.MarkOrderAsChanged(Context.OrderId);
			}

			// The callback runs before navigation, and only when the caller supplied one.
			Context.SaveCallback?.Invoke();

			_isEquipmentChanged = true;

			// _isEquipmentChanged was just set, so ShouldReload is always true after a save.
			await Navigation.NavigateBackAsync(new ScreenResult(_isEquipmentChanged || Context.IsNewFromWizard, Model.Id));
		}

		private async Task OnCancelExecute()
		{
			// Picture edits are discarded on the way out: CleanupPicture deletes an unsaved local
			// image and clears the in-memory path before going back.
			CleanupPicture();

			await Navigation.NavigateBackAsync(new ScreenResult(_isEquipmentChanged || Context.IsNewFromWizard, Model.Id));
		}

		private async Task ChangeEquipment()
		{
			// The picker is opened with this installation's customer and id; when orders may only
			// be created on equipment, it shows installed items only.
			var navigationData = InstallationListViewModel.NavigationData.Picker(Model.Customer.Id, Model.Id);
			if(_settingsManager.GetSettings().CreateOrdersOnEquipmentOnly)
			{
				navigationData.ShowInstalledOnly = true;
			}
			// ReactivateAsync checks this name to treat the picker result as an equipment swap.
			navigationData.CallerMethodName = nameof(ChangeEquipment);
			await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(navigationData);
		}

		private void UpdateIsInfoSpecified()
		{
			// A serial number or scanning value counts for any type; for the Equipment type,
			// manufacturer, model, placement, what it serves or a manufacturing date also count.
			IsInfoSpecified = !string.IsNullOrEmpty(Model.SerialNumber) || !string.IsNullOrEmpty(Model.ScanningValue);

			if (Model.EquipmentType == InstallationType.Equipment)
			{
				IsInfoSpecified = IsInfoSpecified
								  || !string.IsNullOrEmpty(Model.Manufacturer)
								  || !string.IsNullOrEmpty(Model.Model)
								  || !string.IsNullOrEmpty(Model.EquipmentPlaced)
								  || !string.IsNullOrEmpty(Model.EquipmentServes)
								  || Model.ManufacturingDate != null;
			}
		}

		private async Task GetPictureFromServer()
		{
			// IsBusy covers the server request; a result that is not Success only clears it again.
			IsBusy = true;

			var result = await _syncManager.GetInstallationPicture(Model.Id);
			if(result.GetSyncResultCode().Equals(SyncResultEnum.Success))
			{
				// The returned ResultText is used as the local picture path and saved straight
				// away, so the path is kept even if the viewer is closed without saving.
				Model.PicturePath = result.ResultText;
				_installationManager.SaveInstallation(Model);
				var file = await _installationManager.GetPicture(Model.PicturePath);
				if(file == null)
				{
					await Dialog.ShowMessage(SharedStrings.EquipmentEditor_CannotOpenPicture);
				}
				else
				{
					HasPicture = true;
					IsPictureOnlyOnServer = false;

					await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>
					(
						new DocumentViewBaseViewModel.NavigationData(file.Content)
						{
							ModeCreate = IsAllowChangeAdditionalInfo,
							IsLocked = !IsAllowChangeAdditionalInfo,
							IsChanged = false
						}
					);
				}
			}

			IsBusy = false;
		}

		private void UpdateVisibilities()
		{
			// Date rows appear only for the Equipment type. Outside edit mode they show even when
			// empty; in edit mode only when set, so editing with a null LastServiceDate hides that
			// row.
			IsLastServiceDateVisible = EquipmentType == InstallationType.Equipment && (LastServiceDate != null || !IsInEditMode);
			IsLastRepairDateVisible = EquipmentType == InstallationType.Equipment && (LastRepairDate != null || !IsInEditMode);
			// Changing the parent is allowed only while editing, when a parent already exists and
			// when settings allow changing the site relation.
			ParentInstallationEditorViewModel.CanCommandExecute = IsInEditMode && Model.ParentInstallation != null && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeSiteRelation;
		}

		private void CleanupPicture()
		{
			if (Model != null)
			{
				// The path stored for this installation is compared with Model's; only a
				// different, non-empty path is deleted, which leaves the stored picture file in
				// place.
				var origPicture = _installationManager.GetPicturePath(Model.Id);
				if (Model.PicturePath != origPicture && !string.IsNullOrEmpty(Model.PicturePath))
				{
					_fileManager.DeleteFile(Model.PicturePath);
				}

				// The path is cleared and IsPictureChanged is set on the in-memory Model in every
				// case where Model exists.
				Model.PicturePath = string.Empty;
				Model.IsPictureChanged = true;
			}
		}

		/// <summary>
		/// Loads the local picture and builds a stream-backed image from it; with no picture, or a
		/// missing or empty file, Thumbnail becomes null.
		/// </summary>
		private async Task UpdateThumbnail()
		{
			ImageSource temp = null;

			if (HasPicture)
			{
				var file = await _installationManager.GetPicture(Model.PicturePath);

				if (file?.Content?.Length > 0)
				{
					// The factory opens a new MemoryStream over the captured bytes each time it is
					// called.
					temp = ImageSource.FromStream(() => new MemoryStream(file.Content));
				}
			}

			Thumbnail = temp;
		}

		/// <summary>
		/// Carries the installation to show. The first constructor adds an optional order and save
		/// callback, and the second marks a screen opened from the wizard; PreselectedTab can be
		/// set after construction.
		/// </summary>
		public class NavigationData
		{
			public int InstallationId { get; }

			public int OrderId { get; }

			public Action SaveCallback { get; }

			public bool IsNewFromWizard { get; }

			public InstallationDetailsTabs? PreselectedTab { get; set; }

			public NavigationData(int installationId, int orderId = 0, Action saveCallback = null)
			{
				InstallationId = installationId;
				OrderId = orderId;
				SaveCallback = saveCallback;
			}

			public NavigationData(int installationId, bool isNewFromWizard)
			{
				InstallationId = installationId;
				IsNewFromWizard = isNewFromWizard;
			}
		}

		/// <summary>
		/// Sent back on save or cancel: ShouldReload tells the caller whether to refresh, and
		/// InstallationId is the current Model's id, which may differ after an equipment swap.
		/// </summary>
		public class ScreenResult
		{
			public bool ShouldReload { get; set; }
			public int InstallationId { get; set; }

			public ScreenResult(bool shouldReload, int installationId)
			{
				ShouldReload = shouldReload;
				InstallationId = installationId;
			}
		}
	}
}
