/*
 * Drives a screen that adds, edits or views document records linked to an order or a quote.
 * OnInitializeAsync reads Context and picks a ViewMode: an existing document id leads to Edit or
 * View, otherwise a single file leads to Add and several files to AddMultiple. It then fills
 * _model and the bindable properties, and builds the checklist pickers, the equipment picker and
 * the groupings model. DocumentName, the equipment selection and IsGroupingValid together set
 * IsValid, which gates OkCommand. OK may first run the real-start-date dialog, then saves one or
 * many documents and navigates back with a ScreenResult. ReactivateAsync takes results coming back
 * from the document viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Documents;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Core.Validation;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;
using NorbeVio.Content.Documents.Providers;

namespace NorbeVio.Content.DocumentEdit
{
    public class DocumentDetailsViewModel : ContentViewModel<DocumentDetailsParameters>, IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>
    {
        /// <summary>
        /// Marker substring in document names. OnInitializeAsync replaces any name containing it,
        /// on a loaded document or a chosen file, with a name generated by the document manager.
        /// </summary>
        private const string BlankDocumentText = "BlankDocument";

        /// <summary>
        /// Add handles one new file and AddMultiple several. Edit is an existing document. View is
        /// read-only and is chosen for locked or Masterlink documents.
        /// </summary>
        public enum ViewMode
        {
            Add,
            AddMultiple,
            Edit,
            View
        }

        /// <summary>
        /// Injected services are marked JsonIgnore so that Newtonsoft.Json skips them when this
        /// view model is serialized.
        /// </summary>
        [JsonIgnore]
        private readonly IDocumentManager _documentManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly ISharedPreferences _preferences;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore]
        private readonly IInstallationManager _installationManager;
        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;
        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
		
		/// <summary>
		/// A second preferences instance, used by the groupings settings builder and for last-used
		/// grouping values. _preferences holds the sync operation and the last-used equipment.
		/// </summary>
		[JsonIgnore]
		private readonly ISharedPreferences _sharedPreferences;
		/// <summary>
		/// Loaded only in quote mode. Saving reads its InstallationId when no equipment is
		/// selected.
		/// </summary>
		private QuoteOrderModel _quoteOrder;

        /// <summary>
        /// Replaced by the loaded document in Edit or View. In AddMultiple this one instance is
        /// filled and saved again for each file.
        /// </summary>
        private DocumentModel _model;
        private PickerItemModel _currentChecklistItem;
        private ListItemPickerViewModelBase _selectedLinkedItem;
        private EquipmentPickerViewModel _equipmentPickerViewModel;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _isGroupingValid;

        /// <summary>
        /// A nonzero quote id turns off the file sync action, the linked-item pickers and the real
        /// equipment picker.
        /// </summary>
        private bool IsQuoteMode => _model.QuoteId != 0;

        public string DateText { get; private set; }

        public bool DateVisible => Mode != ViewMode.Add && Mode != ViewMode.AddMultiple;

        public ViewMode Mode { get; private set; }

        public bool CanEditDocument => Mode != ViewMode.View && !_model.IsLocked;

        public bool HasFile => _model.HasFile;

        private bool DocumentContentChangedByUser { get; set; }

        /// <summary>
        /// Converts bytes to kilobytes, e.g. FileSize 2048 gives 2048 / 1024d = 2, which is then
        /// formatted. Returns empty while _model is null.
        /// </summary>
        public string FileSizeText => _model == null ? string.Empty : 
            string.Format(SharedStrings.DocumentEdit_FileSize, NumberHelper.Format(_model.FileSize / 1024d));

        /// <summary>
        /// Falls back to the active-order caption when no checklist item was resolved during
        /// initialization.
        /// </summary>
        public string LinkedItemText => _currentChecklistItem?.Text ?? SharedStrings.Common_ActiveOrder;
        /// <summary>
        /// Shows the order icon when the selected item has id 0 (the active-order entry), or when
        /// nothing is selected and the model has no checklist. Otherwise it shows the checklist
        /// icon. For example, no selection with ChecklistId 5 gives true &amp;&amp; (false ||
        /// false), so the checklist icon.
        /// </summary>
        public string LinkedItemTypeIcon => ((SelectedLinkedItem?.Id ?? 0) == 0 && (SelectedLinkedItem != null || (_model?.ChecklistId ?? 0) == 0)) ? NorbeVio.Resource.Graphics.Menu.Order : NorbeVio.Resource.Graphics.Menu.Checklists;

        public List<ListItemPickerViewModelBase> LinkedChecklistsPickerSource { get; private set; }
        public List<ListItemPickerViewModelBase> LinkedOrderPickerSource { get; private set; }

        public ListItemPickerViewModelBase SelectedLinkedItem
        {
            get => _selectedLinkedItem;
            set
            {
                // The icon depends on the selection, so its change is raised only when the value
                // actually changed.
                if (SetField(ref _selectedLinkedItem, value))
                {
                    OnPropertyChanged(nameof(LinkedItemTypeIcon));
                }
            }
        }

        public bool ShowLinkedItemPicker { get; private set; }

        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get => _equipmentPickerViewModel;
            private set => SetField(ref _equipmentPickerViewModel, value);
        }

        /// <summary>
        /// Starts with a not-empty rule. AddMultiple clears it, because names there come from the
        /// file paths.
        /// </summary>
        public Validatable<string> DocumentName { get; }

        public string DocumentComment { get; set; }

        public bool IsNameVisible { get; set; } = true;

        public string ContentTypeIcon => DocumentTypeIconProvider.GetIcon(_model.Type);
        /// <summary>
        /// Reads "get at next sync" when the model has no file and Context is not a multi-file
        /// request (a null Context counts as single). Otherwise it reads "remove". This matches
        /// saving, where a set toggle means Download without a file and Delete with one, and
        /// multi-file saving always means Delete.
        /// </summary>
        public string FileActionCaption => !_model.HasFile && !(Context?.IsSingleFile == false) ? SharedStrings.Document_GetAtNextSync : SharedStrings.Document_RemoveAtNextSync;

        /// <summary>
        /// The toggle behind FileActionCaption. It becomes a DocumentSyncOperation only when
        /// saving.
        /// </summary>
        public bool FileActionValue { get; set; }
        public bool FileActionVisible { get; set; }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        /// <summary>
        /// Starts false, so OK stays disabled until this is set true. Validity is re-evaluated only
        /// on a real change.
        /// </summary>
        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand ViewDocumentCommand { get; }

        public DocumentDetailsViewModel(
            IDocumentManager documentManager,
            IOrderManager orderManager,
            ISharedPreferences preferences,
            ISettingsManager settingsManager,
            IInstallationManager installationManager,
            ISyncHelper syncHelper,
            ITerminologyManager terminologyManager,
            IEventNotificationService eventNotificationService,
            IQuoteOrderManager quoteOrderManager,
            ISharedPreferences sharedPreferences)
        {
            _documentManager = documentManager;
            _orderManager = orderManager;
            _installationManager = installationManager;
            _syncHelper = syncHelper;
            _preferences = preferences;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _eventNotificationService = eventNotificationService;
            _quoteOrderManager = quoteOrderManager;

            _sharedPreferences = sharedPreferences;

            ViewDocumentCommand = new CustomCommand(async () => await ExecuteViewDocumentCommand());
            CancelCommand = new CustomCommand(ExecuteCancelCommand);
            // A placeholder model, so getters that read _model have an instance before
            // OnInitializeAsync runs.
            _model = new DocumentModel();

            // CanExecute reads IsValid. The IsValidChanged handler raises CanExecuteChanged so the
            // button refreshes whenever validity flips.
            OkCommand = new CustomCommand(ExecuteOkCommand, () => IsValid);
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();

            DocumentName = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>(SharedStrings.Common_Validations_NameRequired));
            
            DocumentName.SubscribeValidityChange(EvaluateIsValid);
        }


        private async Task ExecuteCancelCommand()
        {
            // An added circuit list was already saved during initialization, so cancel returns to
            // the circuit import screen with a Changed result instead of a plain back.
            if (Mode == ViewMode.Add && _model.Type == DocumentType.CircuitList)
            {
                await GoBackWithCircuitList(_model.Id);
            }
            else
            {
                await Navigation.NavigateBackAsync();
            }
        }

        private async Task ExecuteViewDocumentCommand()
        {
            var docExist = _model.Id != 0;
            // Pdf, Checklist and locked documents are passed as having checklist content. docExist
            // tells the opener whether the record is saved yet.
            var hasChecklistContent = _model.Type == DocumentType.Pdf || _model.Type == DocumentType.Checklist || _model.IsLocked;
            await DocumentViewBaseViewModel.OpenDocument(Navigation, Dialog, _documentManager, _model, docExist, hasChecklistContent);
        }

        /// <summary>
        /// A null result does nothing. DeleteItem removes a saved document and returns Changed(id),
        /// or simply goes back for an unsaved one. SaveItem stores the edited content.
        /// </summary>
        public async Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult screenResult)
        {
            if (screenResult?.DeleteItem ?? false)
            {
                if (_model.Id != 0)
                {
                    _documentManager.DeleteDocument(_model, false);
                    await Navigation.NavigateBackAsync(DocumentDetailsViewModel.ScreenResult.Changed(_model.Id));
                }
                else
                {
                    await Navigation.NavigateBackAsync();
                }
            }
            else if (screenResult?.SaveItem ?? false)
            {
                _model.ContentData = screenResult.Content;
                // This flag makes SaveDocument pass true for the content argument even in Edit
                // mode.
                DocumentContentChangedByUser = true;
            }
        }

        protected override async Task OnInitializeAsync()
        {
            // A nonzero DocumentId means an existing record. Context is then cast to
            // SingleDocumentDetailsParameters.
            if (Context.DocumentId != 0)
            {
                var fileParameters = (SingleDocumentDetailsParameters)Context;
                _model = _documentManager.GetDocument(fileParameters.DocumentId);
                Mode = _model.IsLocked || _model.Type == DocumentType.Masterlink ? ViewMode.View : ViewMode.Edit;
                if (_model.Name.Contains(BlankDocumentText))
                {
                    _model.Name = _documentManager.GenerateDocumentNameForOrderOrQuote(fileParameters.DocumentType,_model.OrderId, _model.QuoteId);
                }
            }
            else
            {
                // A new document takes its order, quote, checklist and comment from Context, and
                // its employee from the settings' IdAns.
                _model.OrderId = Context.OrderId;
                _model.QuoteId = Context.QuoteId;
                _model.ChecklistId = Context.ChecklistId;
                _model.EmployeeId = _settingsManager.GetSettings().IdAns;
                _model.Comment = Context.Comment;
                if (Context.IsSingleFile)
                {
                    Mode = ViewMode.Add;
                    var singleFileDocumentParameters = (SingleDocumentDetailsParameters)Context;
                    _model.Type = singleFileDocumentParameters.DocumentType;
                    _model.ContentData = singleFileDocumentParameters.FileData;
                    // A missing or marker-containing file name is replaced by a generated name.
                    // Otherwise the extension is stripped, e.g. "photo.jpg" gives the name "photo"
                    // and the extension ".jpg".
                    _model.Name = string.IsNullOrEmpty(singleFileDocumentParameters.SelectedFileName) || singleFileDocumentParameters.SelectedFileName.Contains(BlankDocumentText) 
                        ? _documentManager.GenerateDocumentNameForOrderOrQuote(singleFileDocumentParameters.DocumentType, singleFileDocumentParameters.OrderId, singleFileDocumentParameters.QuoteId)
                        : Path.GetFileNameWithoutExtension(singleFileDocumentParameters.SelectedFileName);
                    // Without a file name, the extension comes from the document type's default.
                    _model.OriginalFileExtension = !string.IsNullOrEmpty(singleFileDocumentParameters.SelectedFileName)
                        ? Path.GetExtension(singleFileDocumentParameters.SelectedFileName)
                        : _documentManager.GetDefaultFileExtensionByDocumentType(singleFileDocumentParameters.DocumentType);
                }
                else
                {
                    // Clearing the rules keeps an empty DocumentName valid, since the field is
                    // hidden and each file supplies its own name.
                    Mode = ViewMode.AddMultiple;
                    DocumentName.ClearRules();
                    IsNameVisible = false;
                }
                // Preloads the last used sync operation, which saving writes back to preferences.
                _model.SyncOperation = _preferences.LastUsedSyncDocumentOperation;
            }

			if(Context.IsSingleFile)
			{
				DocumentName.Value = _model.Name;
			}
			
            DocumentComment = _model.Comment;
            // The toggle starts on when a sync operation is already set, but never in quote mode.
            FileActionValue = _model.SyncOperation != DocumentSyncOperation.None && !IsQuoteMode;
            FileActionVisible = !IsQuoteMode && _model.Type != DocumentType.Masterlink;

            var checklistItems = _documentManager.GetChecklistsPickerItemsForOrder(_model.OrderId);
            // A stored checklist missing from the order's list is shown as an "Unknown" entry in
            // Edit or View. In Add modes it is reset to 0, which links the document to the active
            // order.
            if (_model.ChecklistId != 0)
            {
                _currentChecklistItem = checklistItems.FirstOrDefault(c => c.Id == _model.ChecklistId);
                if (_currentChecklistItem == null)
                {
                    if (Mode != ViewMode.Add && Mode != ViewMode.AddMultiple)
                    {
                        var unknownItem = new PickerItemModel(_model.ChecklistId, SharedStrings.Unknown);
                        checklistItems.Add(unknownItem);
                        _currentChecklistItem = unknownItem; // we are in view or edit mode, item was probably deleted, just display the unknown text
                    }
                    else
                    {
                        _model.ChecklistId = 0; // we are in add mode, set checklist to none
                    }
                }

                OnPropertyChanged(nameof(LinkedItemText));
            }

            // Pickers exist only when editable and not a quote. The active-order entry (id 0) is
            // appended to the checklist source, so that source always has at least one entry once
            // built.
            if (CanEditDocument && !IsQuoteMode)
            {
                LinkedChecklistsPickerSource = checklistItems.Select(ListItemPickerViewModelBase.FromPickerItemModel).ToList();
                LinkedOrderPickerSource = new List<ListItemPickerViewModelBase>
                {
                    new ListItemPickerViewModelBase(0, null, SharedStrings.Common_ActiveOrder, null)
                };
                LinkedChecklistsPickerSource.AddRange(LinkedOrderPickerSource);
                
                // Selects the entry matching the stored checklist. This includes the "Unknown"
                // placeholder, which was added to checklistItems before this list was made. With
                // no checklist, the active-order entry is selected.
                SelectedLinkedItem = _model.ChecklistId != 0 
                    ? LinkedChecklistsPickerSource.FirstOrDefault(i => i.Id == _model.ChecklistId) 
                    : LinkedOrderPickerSource.First();

                OnPropertyChanged(nameof(LinkedChecklistsPickerSource));
                OnPropertyChanged(nameof(LinkedOrderPickerSource));
            }

            if (!IsQuoteMode)
            {
                // The picker is disabled when the document cannot be edited. Its selection
                // validity feeds EvaluateIsValid.
                EquipmentPickerViewModel = new EquipmentPickerViewModel(_installationManager, _preferences, 
                    _model.OrderId, _model.InstallationId) {IsEnabled = CanEditDocument};
                EquipmentPickerViewModel.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
            }
            else
            {
                _quoteOrder = _quoteOrderManager.GetQuoteOrder(_model.QuoteId);
                // Quote mode gets a parameterless picker with no validity subscription.
                // SelectedEquipment.IsValid is still read by EvaluateIsValid.
                EquipmentPickerViewModel = new EquipmentPickerViewModel();
            }

            var documentDate = _model.Date;
            // "d" is the short date pattern of the current culture.
            var dateString = documentDate.ToString("d");
            DateText = string.Format(SharedStrings.DocumentEdit_Date, dateString);

            if (Context.IsSingleFile)
            {
                // A null source (pickers not built) makes the ?. comparison false. So the picker
                // shows only for editable, non-quote pictures.
                ShowLinkedItemPicker = _model.Type == DocumentType.Picture && LinkedChecklistsPickerSource?.Count > 0;
            }
            else
            {
                var multipleFilesParameters = (MultipleDocumentDetailsParameters)Context;
                // For several files, every file extension must map to Picture.
                ShowLinkedItemPicker = LinkedChecklistsPickerSource?.Count > 0 && multipleFilesParameters.Files.All(x => DocumentManager.GetDocumentTypeByFileExtension(Path.GetExtension(x.Path)) == DocumentType.Picture);
            }

            // These properties are auto-properties or computed getters without their own
            // notifications, so the bound UI is refreshed here once everything is set.
            OnPropertyChanged(nameof(CanEditDocument));
            OnPropertyChanged(nameof(HasFile));
            OnPropertyChanged(nameof(LinkedItemTypeIcon));
            OnPropertyChanged(nameof(ContentTypeIcon));
            OnPropertyChanged(nameof(FileActionCaption));
            OnPropertyChanged(nameof(Mode));
            OnPropertyChanged(nameof(DateVisible));
            OnPropertyChanged(nameof(CanEditDocument));
            OnPropertyChanged(nameof(DocumentComment));
            OnPropertyChanged(nameof(FileActionValue));
            OnPropertyChanged(nameof(FileActionVisible));
            OnPropertyChanged(nameof(DateText));
            OnPropertyChanged(nameof(FileSizeText));
            OnPropertyChanged(nameof(ShowLinkedItemPicker));

            // Settings come from the order, or from the quote order in quote mode. The second
            // argument is true in both Add modes.
            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, true, _terminologyManager, _sharedPreferences);
            var groupingModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = !IsQuoteMode ? groupingsSettingsBuilder?.BuildGroupingsSetting(_orderManager.GetOrderModel(_model.OrderId), Mode.Equals(ViewMode.Add) || Mode.Equals(ViewMode.AddMultiple)) : groupingsSettingsBuilder?.BuildGroupingsSetting(_quoteOrder, Mode.Equals(ViewMode.Add) || Mode.Equals(ViewMode.AddMultiple)),
                Level1Value = _model.Group1Value,
                Level2Value = _model.Group2Value,
                Level3Value = _model.Group3Value
            };

            GroupingsBindableModel = groupingModel;
            // Runs again now that the equipment picker and groupings exist, since IsValid needs
            // both.
            EvaluateIsValid();

            // An added circuit list is saved at once so it has an id. The circuit editor then
            // opens with its content, and the model is passed as Tag.
            if (Mode == ViewMode.Add && _model.Type == DocumentType.CircuitList)
            {
                await SaveDocument();
                var navigationData = new DocumentViewBaseViewModel.NavigationData(_model.ContentData)
                {
                    IsLocked = false,
                    Tag = _model
                };
                await Navigation.NavigateToAsync<DocumentCircuitMainViewModel, DocumentViewBaseViewModel.NavigationData>(navigationData);
            }
            else if (Mode == ViewMode.Add && Context.ShouldNavigateToViewer 
                && !DocumentViewBaseViewModel.IsOpenedInExternalApplication(_model, _documentManager))
            {
                await ExecuteViewDocumentCommand();
            }

            // Subscribed last, so content replaced later (e.g. by ReactivateAsync) refreshes the
            // file size.
            _model.ContentDataChanged += () => OnPropertyChanged(nameof(FileSizeText));
        }

        protected override async Task OnInitializeAsyncPagePresented()
        {
            await base.OnInitializeAsyncPagePresented();
            // Opens the external application only after the page is shown. On iOS a 500 ms busy
            // pause comes first.
            if (Mode == ViewMode.Add && Context.ShouldNavigateToViewer && DocumentViewBaseViewModel.IsOpenedInExternalApplication(_model, _documentManager))
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    IsBusy = true;
                    await Task.Delay(500);
                    IsBusy = false;
                }
                await ExecuteViewDocumentCommand();
            }
        }

        private void EvaluateIsValid()
        {
            // IsValid is false until the equipment picker exists, and it also needs a valid name,
            // a valid equipment selection and valid groupings.
            IsValid = DocumentName.IsValid && EquipmentPickerViewModel != null && EquipmentPickerViewModel.SelectedEquipment.IsValid && IsGroupingValid;
        }

        private async Task ExecuteOkCommand()
        {
            // Repeats the CanExecute check, since the command can be executed directly.
            if (!IsValid)
                return;

            // When this returns true, saving runs as the callback of the real-start-date dialog
            // and notifications are rescheduled afterwards. Otherwise saving runs directly.
            if (await _orderManager.TrySetRealStartDateForOrderAsync(_model.OrderId, true, _syncHelper, Dialog))
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, _model.OrderId, SaveAsync);
                _eventNotificationService.ScheduleNotifications();
            }
            else
            {
                await SaveAsync();
            }
        }

        private async Task SaveAsync()
        {
            if(Mode == ViewMode.AddMultiple)
            {
                await SaveMultipleDocuments();
            }
            else
            {
                var documentId = await SaveDocument();
                // An id of 0 is treated as not saved, so the screen stays open.
                if (documentId != 0)
                {
                    if (Mode == ViewMode.Add && _model.Type == DocumentType.CircuitList)
                    {
                        await GoBackWithCircuitList(documentId);
                    }
                    else
                    {
                        await Navigation.NavigateBackAsync(DocumentDetailsViewModel.ScreenResult.Changed(documentId));
                    }
                }
            }
        }

        /// <summary>
        /// Targets the most recent circuits import view model in the stack. If there is none, null
        /// is passed as the target.
        /// </summary>
        private async Task GoBackWithCircuitList(int documentId) {
			var documentCircuitListViewModel = 
                Navigation.NavigationStack.LastOrDefault(x => x is DocumentCircuitsListImportViewModel);
            await Navigation.NavigateBackAsync(DocumentDetailsViewModel.ScreenResult.Changed(documentId), documentCircuitListViewModel);
        }

        /// <summary>
        /// Copies the UI state into _model and saves it. The work is synchronous and is wrapped
        /// with Task.FromResult.
        /// </summary>
        private Task<int> SaveDocument()
        {
            _model.Name = DocumentName.Value;
            _model.Comment = DocumentComment;
            if (SelectedLinkedItem != null)
            {
                // A selected active-order entry writes ChecklistId 0.
                _model.ChecklistId = SelectedLinkedItem.Id;
            }

            // Toggle on with a file gives Delete, toggle on without a file gives Download, and
            // toggle off gives None.
            _model.SyncOperation = FileActionValue
                ? (_model.HasFile ? DocumentSyncOperation.Delete : DocumentSyncOperation.Download)
                : DocumentSyncOperation.None;

            // A nonzero equipment id is remembered as last used for this order. Id 0 falls back to
            // the order's installation if the order exists. With no selection in quote mode, the
            // quote order's installation is used.
            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                _model.InstallationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                if (_model.InstallationId != 0)
                {
                    _preferences.LastUsedEquipmentId = new LastUsedEquipmentModel(EquipmentPickerViewModel.SelectedEquipment.Value.Id, _model.OrderId);
                }
                else
                {
                    var orderModel = _orderManager.GetOrderModel(_model.OrderId);
                    if (orderModel != null)
                    {
                        _model.InstallationId = orderModel.InstallationID;
                    }
                }
            }
            else if (IsQuoteMode)
            {
                _model.InstallationId = _quoteOrder.InstallationId;
            }

            // Null grouping levels are stored as empty strings.
            _model.Group1Value = GroupingsBindableModel.Level1Value ?? string.Empty;
            _model.Group2Value = GroupingsBindableModel.Level2Value ?? string.Empty;
            _model.Group3Value = GroupingsBindableModel.Level3Value ?? string.Empty;

            // Content is flagged as changed for new documents or after the user edited it in the
            // viewer.
            var documentId = _documentManager.SaveDocument(_model, Mode == ViewMode.Add || DocumentContentChangedByUser);
            _preferences.LastUsedSyncDocumentOperation = _model.SyncOperation;
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, _model.OrderId);
            return Task.FromResult(documentId);
        }

        /// <summary>
        /// Shared fields are applied to _model once. Then each file sets its own name, extension,
        /// type and content, and is saved with the content flag true.
        /// </summary>
        private async Task SaveMultipleDocuments()
        {
            var multipleDocumentParameters = (MultipleDocumentDetailsParameters)Context;
            _model.Comment = DocumentComment;
            if (SelectedLinkedItem != null)
            {
                _model.ChecklistId = SelectedLinkedItem.Id;
            }

            // The toggle maps only to Delete or None here.
            _model.SyncOperation = FileActionValue ? DocumentSyncOperation.Delete : DocumentSyncOperation.None;

            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                _model.InstallationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                if (_model.InstallationId != 0)
                {
                    _preferences.LastUsedEquipmentId = new LastUsedEquipmentModel(EquipmentPickerViewModel.SelectedEquipment.Value.Id, _model.OrderId);
                }
                else
                {
                    var orderModel = _orderManager.GetOrderModel(_model.OrderId);
                    if (orderModel != null)
                    {
                        _model.InstallationId = orderModel.InstallationID;
                    }
                }
            }
            else if (IsQuoteMode)
            {
                _model.InstallationId = _quoteOrder.InstallationId;
            }

            _model.Group1Value = GroupingsBindableModel.Level1Value ?? string.Empty;
            _model.Group2Value = GroupingsBindableModel.Level2Value ?? string.Empty;
            _model.Group3Value = GroupingsBindableModel.Level3Value ?? string.Empty;

            foreach (var file in multipleDocumentParameters.Files)
            {
                _model.Name = Path.GetFileNameWithoutExtension(file.Path);
                _model.OriginalFileExtension = Path.GetExtension(file.Path);
                _model.Type = DocumentManager.GetDocumentTypeByFileExtension(_model.OriginalFileExtension);
                _model.ContentData = file.Content;
                // Resetting Id before each save stops an id left from the previous file from being
                // reused.
                _model.Id = 0;
                _documentManager.SaveDocument(_model, true);
            }
            _preferences.LastUsedSyncDocumentOperation = _model.SyncOperation;
            // Returns IsChanged only, so DocumentId stays 0.
            await Navigation.NavigateBackAsync(new ScreenResult { IsChanged = true });
        }


        /// <summary>
        /// Changed(id) sets both flags. DocumentId can only be set through that factory.
        /// </summary>
        public class ScreenResult
        {
            public bool IsChanged { get; set; }
            public int DocumentId { get; private set; }
            public static ScreenResult Changed(int documentId)
            {
                return new ScreenResult { IsChanged = true, DocumentId = documentId };
            }
        }
    }
}
