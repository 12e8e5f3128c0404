/*
 * A base view model for a screen that lists the documents of an order, a quote or a piece of
 * equipment's history; subclasses supply LoadItems and the layout. A tap or a context-menu action
 * fetches the full DocumentModel from IDocumentManager, using the historical copy in history mode.
 * It then opens the document through ShowDocumentContentAsync, which may first warn that the
 * document is locked. Documents not stored locally are downloaded first through
 * ShortSyncGetDocument. Most add actions check CanAddDocument and then pass the new content to the
 * document details screen, and results from the details and viewer screens come back through the
 * ReactivateAsync overloads and HandleScreenResult. FillTabs must run before
 * FilterDocumentsByType, because the filter reads SelectedViewMode.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.CircuitListReport;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using NorbeVio.Shared;
using Newtonsoft.Json;
using File = NorbeVio.Dal.Models.File;
using NorbeVio.Content.Documents.Providers;

namespace NorbeVio.Content.Documents
{
    public abstract class DocumentsListViewModel : ListViewModel<DocumentListItemViewModel, DocumentsListViewModel.NavigationData>,
        IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>,
        IAcceptsResult<DocumentDetailsViewModel.ScreenResult>
    {
        /// <summary>
        /// Tags that tell the three filter tabs apart; the "All" tab has no tag, and
        /// FilterDocumentsByType treats a null tag as "no filter".
        /// </summary>
        protected const string PictureViewModeTag = "Picture";
        protected const string OtherViewModeTag = "Other";

        /// <summary>
        /// Backing field of SelectedViewMode; FillTabs writes it directly so that setting the first
        /// tab does not trigger the UpdateItems call in the property setter.
        /// </summary>
        protected RadioButtonModel _selectedViewMode;

        /// <summary>
        /// JsonIgnore tells Newtonsoft.Json to skip this manager when the view model is serialized.
        /// </summary>
        [JsonIgnore]
        protected readonly ISyncManager _syncManager;
        protected readonly TimerMenuController _timerMenuController;

        [JsonIgnore]
        protected readonly IDocumentManager _documentManager;
        protected readonly IFileManager _fileManager;
        protected readonly ITakePictureService _takePictureService;
        private readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;

        /// <summary>
        /// Last equipment history result kept by UpdateHistoricalData; a null result from the
        /// handler leaves the previous value in place.
        /// </summary>
        protected HistoryListItemsHolder<DocumentListItemModel> _historicalData;
        /// <summary>
        /// Source for ShowTemplateSelectorDialogAsync, which reads it without a null check, so it
        /// must be set before the template picker is opened.
        /// </summary>
        protected IEnumerable<File> _documentTemplates;
        private string _historySyncDateTimeText;

        /// <summary>
        /// Set by OpenDocument just before navigation, so it holds the document most recently
        /// opened from this list.
        /// </summary>
        protected DocumentModel OpenedDocument;

        private bool _isTakePictureButtonVisible;
        private bool _isHistoryMode;
        private BaseLayoutMode _listViewLayoutMode;
        private bool _isViewModesTabVisible;
        protected abstract DocumentListLayoutMode LayoutMode { get; }

        protected abstract Task LoadItems();

        /// <summary>
        /// Quote mode depends only on QuoteId: 0 means an order list, and any other value, e.g. 12,
        /// means a quote list. In quote mode, most add actions skip the CanAddDocument check.
        /// </summary>
        protected bool _isInQuoteMode => QuoteId != 0;
        public int EquipmentId { get; set; }
        public string HistorySyncDateTimeText { get { return _historySyncDateTimeText; } set { SetField(ref _historySyncDateTimeText, value); } }
        public int OrderId { get; set; }
        public int QuoteId { get; set; }

        public bool CanAddDocument { get; set; }
        public List<RadioButtonModel> ViewModes { get; set; }
        public override SearchBarViewModelBase SearchBarVM { get; }

        public RadioButtonModel SelectedViewMode
        {
            get { return _selectedViewMode; }
            set
            {
                // SetField returns true only when the value really changes, so tapping the tab
                // that is already selected does not reload the list.
                if (SetField(ref _selectedViewMode, value))
                {
                    UpdateItems();
                }
            }
        }

        public bool IsTakePictureButtonVisible { get { return _isTakePictureButtonVisible; } set { SetField(ref _isTakePictureButtonVisible, value); } }

        public bool IsHistoryMode { get { return _isHistoryMode; } set { SetField(ref _isHistoryMode, value); } }
        public ICommand TakePictureCommand { get; protected set; }

        public BaseLayoutMode ListViewLayoutMode
        {
            get { return _listViewLayoutMode; }
            set
            {
                if (SetField(ref _listViewLayoutMode, value))
                {
                    // The filter tabs are shown for the default (null) or linear layout and hidden
                    // for any other layout, such as the grid set by SetLayoutMode.
                    IsViewModesTabVisible = _listViewLayoutMode is null || _listViewLayoutMode is LinearLayoutMode;
                    if (Items != null && Items.Any())
                    {
                        // Copies the items into a new collection, empties the old one and assigns
                        // the copy, so Items refers to a fresh instance with the same elements
                        // after the layout changes.
                        var tempCollection = new System.Collections.ObjectModel.ObservableCollection<DocumentListItemViewModel>(Items);
                        Items.Clear();
                        Items = tempCollection;
                    }
                }
            }
        }

        public bool IsViewModesTabVisible { get { return _isViewModesTabVisible; } set { SetField(ref _isViewModesTabVisible, value); } }

        protected override string ListItemNamePlural => SharedStrings.DocumentsList_Info_Pl;
        protected override string ListItemNameSingular => SharedStrings.DocumentsList_Info_Si;
        protected override SortingOrder DefaultSortingOrder => SortingOrder.Desc;
        #region Ctors
        /// <summary>
        /// The six collaborators are stored in one tuple assignment; the history menu handler is
        /// built here from the equipment history manager, the menu controller and this view model.
        /// </summary>
        protected DocumentsListViewModel(
                ISharedPreferences sharedPreferences,
                MenuController menuController,
                ISettingsManager settingsManager,
                ISyncManager syncManager,
                TimerMenuController timerMenuController,
                IFileManager fileManager,
                ITakePictureService takePictureService,
                IEquipmentHistoryManager equipmentHistoryManager,
                IDocumentManager documentManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            (_syncManager, _timerMenuController, _documentManager, _fileManager, _takePictureService, _equipmentHistoryMenuHandler) =
                (syncManager, timerMenuController, documentManager, fileManager, takePictureService, new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this));

            // The search bar runs the search when it is executed, and scanning is routed to
            // LaunchScanCommand.
            SearchBarVM = new DocumentsListSearchBarViewModel() { ScanCommand = LaunchScanCommand, SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch };
            // ListViewLayoutMode is still null at this point and its setter has not run, so the
            // tabs are made visible explicitly.
            IsViewModesTabVisible = true;
        }

        #endregion
        #region OverridedMethods

        /// <summary>
        /// Every list reload delegates to the subclass's LoadItems.
        /// </summary>
        protected override async Task UpdateItemsImplAsync()
        {
            await LoadItems();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Handles the result of the document details screen. A null result, or one with IsChanged
        /// false, only reactivates the screen without reloading the list.
        /// </summary>
        public async Task ReactivateAsync(DocumentDetailsViewModel.ScreenResult screenResult)
        {
            await OnReactivateAsync();
            if (screenResult?.IsChanged ?? false)
            {
                await UpdateItemsAsync(true);
                // After the reload, the document edited in the details screen is selected again by
                // id; if it is no longer in the list, SelectedItem becomes null.
                SelectedItem = Items.FirstOrDefault(model => model.Model.Id == screenResult.DocumentId);
            }
        }

        public virtual async Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult screenResult)
        {
            await OnReactivateAsync();
        }

        /// <summary>
        /// The tag tells the two flows apart. The string matches the tag set in
        /// CreateDocumentFromSketch, so a saved sketch becomes a new picture document. A
        /// DocumentModel tag means an existing document was viewed or edited.
        /// </summary>
        protected async Task HandleScreenResult(DocumentViewBaseViewModel.ScreenResult screenResult)
        {
            if (screenResult.Tag as string == "CreateDocumentFromSketch")
            {
                if (screenResult.SaveItem)
                {
                    // The sketch has no source file name, so null is passed and the details screen
                    // receives only the image bytes.
                    await CreateDocumentInDetailsView(screenResult.Content, null, DocumentType.Picture);
                }
            }
            else if (screenResult.Tag is DocumentModel model)
            {
                if (screenResult.SaveItem)
                {
                    // The edited content replaces the model's data before saving, and the list is
                    // reloaded so it shows the saved state.
                    model.ContentData = screenResult.Content;
                    _documentManager.SaveDocument(model, true);
                    await UpdateItemsAsync(true);
                }

                // This is an async void method, so the call returns at its first await, and
                // HandleScreenResult does not wait for the deletion's list reload.
                TryHandleDeleteScreenResult(screenResult, model);
            }
        }

        #endregion

        protected override MenuParameters GetListItemMenuParameters(DocumentListItemViewModel listItemViewModel)
        {
            // The history-mode flag goes into the menu parameters, so the context menu can differ
            // between current and historical documents.
            return new DocumentItemMenuParameters(MenuId.DocumentListItemContextMenu, listItemViewModel.Model, IsHistoryMode);
        }

        /// <summary>
        /// The list is built on the first call and cached in SortingFieldList, so later calls
        /// return the same instance.
        /// </summary>
        protected override List<SortingField> GetSortingFields() => SortingFieldList ?? (SortingFieldList = new List<SortingField>()
        {
            new SortingField(SortingFieldId.DocumentList_Date, SharedStrings.DocumentsList_Date),
            new SortingField(SortingFieldId.DocumentList_Name, SharedStrings.DocumentsList_Name),
            new SortingField(SortingFieldId.DocumentList_Type, SharedStrings.DocumentsList_Type),
        });

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var descriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.DocumentList_Date:
                    // Date sorting uses DateAsDateTime on the item view model rather than a model
                    // property, so the order follows the parsed date value.
                    descriptors.Add(new FieldDescriptor(nameof(DocumentListItemViewModel.DateAsDateTime), direction, null));
                    break;
                case SortingFieldId.DocumentList_Name:
                    descriptors.Add(new FieldDescriptor(nameof(DocumentListItemModel.Name), direction, null));
                    break;
                case SortingFieldId.DocumentList_Type:
                    descriptors.Add(new FieldDescriptor(nameof(DocumentListItemModel.Type), direction, null));
                    break;

            }

            // An id outside the three cases returns an empty list, which means no sort descriptor
            // is applied.
            return descriptors;
        }

        protected override SortingFieldId GetDefaultSortingFieldId()
        {
            return SortingFieldId.DocumentList_Date;
        }
        /// <summary>
        /// The lock warning applies only to types other than Picture, CircuitList, Template and
        /// EquipmentSketch, and only when the document is locked and the user has not disabled the
        /// warning. Example: a locked Word document with the warning enabled shows the popup and
        /// opens only from its OK callback. A locked Picture opens straight away.
        /// </summary>
        protected async Task ShowDocumentContentAsync(DocumentModel documentModel, bool forceReadOnly)
        {
            bool locked = documentModel.Type != DocumentType.Picture
                          && documentModel.Type != DocumentType.CircuitList
                          && documentModel.Type != DocumentType.Template;

            if (locked && documentModel.IsLocked &&
                !SharedPreferences.IsLockedDocumentEditWarningDisabled && documentModel.Type != DocumentType.EquipmentSketch)
            {
                var args = new MessagePopupViewModel.NavigationData
                {
                    CheckboxText = SharedStrings.Settings_LockedDocumentEditWarning,
                    CheckboxState = false,
                    Message = SharedStrings.Document_DocumentIsLockedMessage,
                    Title = SharedStrings.Document_DocumentIsLockedTitle,
                    YesButtonText = SharedStrings.Common_OK,
                    YesButtonCallback = async (checkboxState) =>
                    {
                        // Ticking the checkbox in the popup turns the warning off for later
                        // documents; the current document still opens.
                        SharedPreferences.IsLockedDocumentEditWarningDisabled = checkboxState;
                        await OpenDocument(documentModel, forceReadOnly);
                    }
                };
                await Dialog.ShowPopupAsync<MessagePopupViewModel, MessagePopupViewModel.NavigationData>(
                    args, PopupStyles.AutoModal());
            }
            else
            {
                await OpenDocument(documentModel, forceReadOnly);
            }
        }

        /// <summary>
        /// Closes any open list details first, then opens the document in the shared document
        /// viewer.
        /// </summary>
        private async Task OpenDocument(DocumentModel model, bool forceReadOnly)
        {
            await CloseListDetails();

            OpenedDocument = model;
            // Read-only wins in any of these cases. Example: with forceReadOnly false, a Sketch,
            // an Other or any locked document still opens read-only, while an unlocked Word
            // document opens editable.
            bool isReadOnly = forceReadOnly || model.Type == DocumentType.Sketch || model.Type == DocumentType.Other || model.IsLocked;
            await DocumentViewBaseViewModel.OpenDocument(Navigation, Dialog, _documentManager, model, true, isReadOnly);
        }

        /// <summary>
        /// Only the grid layout is applied here. For any other LayoutMode, ListViewLayoutMode keeps
        /// its current value, which is null at first and keeps the tabs visible.
        /// </summary>
        protected void SetLayoutMode()
        {
            if (LayoutMode == DocumentListLayoutMode.Grid)
            {
                ListViewLayoutMode = new GridLayoutMode();
            }
        }

        /// <summary>
        /// Precondition: SelectedViewMode must be set, as FillTabs does. The Picture tag keeps only
        /// pictures, and any other non-null tag (the Other tab) keeps everything except pictures.
        /// </summary>
        protected IEnumerable<DocumentListItemModel> FilterDocumentsByType(IEnumerable<DocumentListItemModel> source)
        {
            if (SelectedViewMode.Tag == null) return source;
            if (SelectedViewMode.Tag.ToString() == PictureViewModeTag)
                return source.Where(model => model.Type == DocumentType.Picture);
            return source.Where(model => model.Type != DocumentType.Picture);
        }

        protected void FillTabs()
        {
            ViewModes = new List<RadioButtonModel>
            {
                new RadioButtonModel(SharedStrings.DocumentList_FilterAll),
                new RadioButtonModel(SharedStrings.DocumentList_FilterPictures) { Tag = PictureViewModeTag },
                new RadioButtonModel(SharedStrings.DocumentList_FilterOther) { Tag = OtherViewModeTag }
            };
            // Writes the backing field, not the property, so that selecting the "All" tab here
            // does not start a reload.
            _selectedViewMode = ViewModes.First();
        }

        /// <summary>
        /// The base handling runs first, then the document-specific action chosen by the menu item
        /// id.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, DocumentListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.DocumentListItemEditContent:
                    DocumentModel documentModel = IsHistoryMode
                        ? _documentManager.GetHistoricalDocument(model.Id, Context.EquipmentId)
                        : _documentManager.GetDocument(model.Id);

                    // The type from the list item overrides the type on the loaded model before
                    // the document is shown. Unlike a tap, editing content never forces templates
                    // to read-only.
                    documentModel.Type = model.Type;
                    await ShowDocumentContentAsync(documentModel, false);
                    break;
                case MenuItemModelId.DocumentListItemEditProperties:
                    DocumentDetailsParameters parameters = new SingleDocumentDetailsParameters { DocumentId = model.Model.Id };
                    await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
                    break;
                case MenuItemModelId.DocumentListItemDelete:
                    if (await Dialog.ShowMessage(
                        SharedStrings.Message_DeleteEntry,
                        null,
                        SharedStrings.Common_OK,
                        SharedStrings.Common_Cancel))
                    {

                        // The quote-mode flag is passed to the manager, and the item is then
                        // removed from the visible list directly instead of reloading it.
                        _documentManager.DeleteDocument(model.Model, _isInQuoteMode);
                        await RemoveItem(model);
                    }
                    break;
                case MenuItemModelId.DocumentListItemGet:
                    await ShortSyncGetDocument(model.Model);
                    break;
                case MenuItemModelId.DocumentListItemRemove:
                    // The toast is shown before the manager call; this action passes QuoteId
                    // itself rather than the quote-mode flag.
                    await Dialog.ShowToast(SharedStrings.DocumentsList_Remove_Toast);
                    _documentManager.RemoveDocument(model.Model, QuoteId);
                    break;
                case MenuItemModelId.CircuitListList_Report:
                    await Navigation.NavigateToAsync<CircuitListReportViewModel, CircuitListReportViewModel.NavigationData>(
                        new CircuitListReportViewModel.NavigationData
                        {
                            OrderId = OrderId,
                            DocumentId = model.Id,
                        });
                    break;
            }
        }

        /// <summary>
        /// There are three paths: a locally available document opens (templates read-only); a
        /// missing historical document is downloaded without asking; a missing current document is
        /// downloaded after an optional confirmation.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(DocumentListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);
            if (model.IsAvailable)
            {
                var documentModel = IsHistoryMode
                    ? _documentManager.GetHistoricalDocument(model.Id, Context.EquipmentId)
                    : _documentManager.GetDocument(model.Id);

                documentModel.Type = model.Type;
                await ShowDocumentContentAsync(documentModel, documentModel.Type == DocumentType.Template);
            }
            else if (IsHistoryMode)
            {
                await ShortSyncGetDocument(model.Model);
            }
            else
            {
                if (SharedPreferences.AskBeforeDownloadDocument)
                {
                    var args = new MessagePopupViewModel.NavigationData
                    {
                        CheckboxText = SharedStrings.Common_DontAskAgain,
                        Message = SharedStrings.Documents_DownloadDocumentConfirmation,
                        Title = SharedStrings.Document_DocumentIsNotStoredLocally,
                        YesButtonCallback = async (checkboxState) =>
                        {
                            // The checkbox means "don't ask again", so it is stored inverted:
                            // ticked sets AskBeforeDownloadDocument to false and later taps
                            // download straight away.
                            SharedPreferences.AskBeforeDownloadDocument = !checkboxState;
                            await ShortSyncGetDocument(model.Model);
                        }
                    };
                    await Dialog.ShowPopupAsync<MessagePopupViewModel, MessagePopupViewModel.NavigationData>(args, PopupStyles.AutoModal());
                }
                else
                {
                    await ShortSyncGetDocument(model.Model);
                }
            }
        }

        /// <summary>
        /// Downloads one document through the sync manager, records the returned local path,
        /// reloads and by default opens the document. It returns true only when the sync succeeds
        /// with a non-empty path. A success with an empty path, or a failed sync, shows a message
        /// and returns false.
        /// </summary>
        private async Task<bool> ShortSyncGetDocument(DocumentListItemModel model, bool openAfterDownloading = true)
        {
            // IsBusy covers only the sync call and is cleared before any dialog or reload.
            IsBusy = true;
            SyncResult syncResult = await _syncManager.StartSyncGetDocument(model.Id, model.OrderId);
            IsBusy = false;

            if (syncResult.GetSyncResultCode().Equals(SyncResultEnum.Success))
            {
                string filePath = syncResult.ResultText;

                if (!string.IsNullOrEmpty(filePath))
                {
                    if (IsHistoryMode)
                    {
                        // In history mode, the downloaded path is stored against both the document
                        // id and the equipment. The historical data is then refreshed without a
                        // forced reload before the full model is read back.
                        _documentManager.UpdateOfflineDocument(model.Id, Context.EquipmentId, filePath);
                        await UpdateHistoricalData(false);
                        var fullModel = _documentManager.GetHistoricalDocument(model.Id, Context.EquipmentId);
                        fullModel.Type = model.Type;
                        await UpdateItemsAsync(false);
                        if (openAfterDownloading)
                        {
                            fullModel.Type = model.Type;
                            await ShowDocumentContentAsync(fullModel, fullModel.Type == DocumentType.Template);
                        }
                    }
                    else
                    {
                        // For current documents, only the file path is stored, and the list is
                        // reloaded so the item shows as available.
                        _documentManager.UpdateDocumentFilePath(model.Id, filePath);
                        await UpdateItemsAsync(false);
                        if (openAfterDownloading)
                        {
                            DocumentModel fullModel = _documentManager.GetDocument(model.Id);
                            await ShowDocumentContentAsync(fullModel, fullModel.Type == DocumentType.Template);
                        }
                    }

                    return true;
                }
                await Dialog.ShowMessage(SharedStrings.DocumentsList_FileNotDownloaded);
            }
            else
            {
                // Both error texts are logged; null or empty ones are written as empty strings.
                Logger.Info($"ShortSyncGetDocument failed (IdDocument : {model.Id}, Error : {(string.IsNullOrEmpty(syncResult.GetFormattedErrorText()) ? "" : syncResult.GetFormattedErrorText())}, {(string.IsNullOrEmpty(syncResult.ErrorText) ? "" : syncResult.ErrorText)}");
                // The server's formatted error is shown when there is one; otherwise the generic
                // sync failure text is shown.
                await Dialog.ShowMessage(string.IsNullOrEmpty(syncResult.GetFormattedErrorText()) ? SharedStrings.Sync_FailedMessage : syncResult.GetFormattedErrorText());
            }

            return false;
        }

        /// <summary>
        /// Loads the equipment's history documents through the menu handler, with forceReload
        /// passed through. A null result leaves both the previous data and the status text
        /// unchanged.
        /// </summary>
        protected async Task UpdateHistoricalData(bool forceReload)
        {
            HistoryListItemsHolder<DocumentListItemModel> data = await _equipmentHistoryMenuHandler
                .Handle(manager => manager.GetEquipmentHistoryDocuments(Context.EquipmentId, forceReload));

            if (data != null)
            {
                _historicalData = data;
                // The status text is the "last update" label followed by the sync time of the
                // loaded history.
                HistorySyncDateTimeText = SharedStrings.Common_StatusLastUpdate + " " +
                                          DateHelper.GetDateStringWithOptionalYear(_historicalData.SyncDateTime, true);
            }
        }

        /// <summary>
        /// Deletes the document and reloads the list only when the result asks for deletion; a null
        /// result is treated as no deletion.
        /// </summary>
        public async void TryHandleDeleteScreenResult(DocumentViewBaseViewModel.ScreenResult screenResult, DocumentModel documentModel)
        {
            if (screenResult?.DeleteItem ?? false)
            {
                _documentManager.DeleteDocument(documentModel, _isInQuoteMode);
                await UpdateItemsAsync(true);
            }
        }

        #region Add document actions
        protected async Task NavigateToDocumentDetails(DocumentType documentType)
        {
            // Quote lists bypass CanAddDocument; order lists need it before a document can be
            // added.
            if (!CanAddDocument && !_isInQuoteMode)
            {
                await Dialog.ShowMessage(SharedStrings.DocumentListForOrder_LockedForAdding_Message,
                                         SharedStrings.DocumentListForOrder_LockedForAdding_Title);
                return;
            }

            // The name is generated before the try block, so an exception from this call is not
            // caught by the handler below.
            string documentName = _documentManager.GenerateDocumentNameForOrderOrQuote(documentType, Context.OrderId, Context.QuoteId);
            try
            {
                // The temp folder is cleared before the new file's content is built from a
                // template.
                _documentManager.ClearDocumentsTempFolder();
                string extension = _documentManager.GetDefaultFileExtensionByDocumentType(documentType);
                // The extension for the type is appended to the base name generated from the
                // document name, giving the full file name.
                string fileName = _documentManager.GenerateFileNameForDocumentName(documentName, extension) + extension;
                byte[] content = null;
                switch (documentType)
                {
                    case DocumentType.Word:
                        content = _documentManager.GetDocumentContentFromTemplate(fileName, _documentManager.BlankWordTemplateName);
                        break;
                    case DocumentType.Excel:
                        content = _documentManager.GetDocumentContentFromTemplate(fileName, _documentManager.BlankExcelTemplateName);
                        break;
                    default:
                        // Only Word and Excel have blank templates. Any other type ends up in the
                        // catch below, which shows a dialog only when ErrorMessageManager returns
                        // a message for the exception.
                        throw new ArgumentException("The provided documentType has not got a default file creation method.");
                }
                await CreateDocumentInDetailsView(content, fileName, documentType);
            }
            catch (Exception e)
            {
                var errorMessage = ErrorMessageManager.GetErrorMessage(e);
                if (errorMessage != null)
                {
                    await Dialog.ShowErrorMessage<ErrorDialogViewModel>(errorMessage, PopupStyles.AutoModal());
                }
            }
        }

        protected async Task CreateDocumentFromGallery()
        {
            if (!CanAddDocument && !_isInQuoteMode)
            {
                await Dialog.ShowMessage(SharedStrings.DocumentListForOrder_LockedForAdding_Message,
                                         SharedStrings.DocumentListForOrder_LockedForAdding_Title);
                return;
            }

            PictureData pictureData = await _takePictureService.PickPhoto();
            // A null result ends the action without a message, e.g. when no photo is picked.
            if (pictureData == null) return;

            await CreateDocumentInDetailsView(pictureData.Image, pictureData.FileName, DocumentType.Picture);
        }

        /// <summary>
        /// Wraps the content, the source file name and the current order, quote and checklist ids
        /// into details parameters, and opens the details screen. The class accepts that screen's
        /// result through the ReactivateAsync overload for DocumentDetailsViewModel.ScreenResult.
        /// </summary>
        protected async Task CreateDocumentInDetailsView(byte[] documentContent, string sourceFileName, DocumentType docType)
        {
            var parameters = SingleDocumentDetailsParameters.CreateParameters(
                orderId: OrderId,
                documentType: docType,
                fileData: documentContent,
                checklistId: Context.ChecklistId,
                selectedFileName: sourceFileName,
                quoteId: QuoteId);
            await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
        }

        protected async Task CreateDocumentFromSketch()
        {
            if (!CanAddDocument && !_isInQuoteMode)
            {
                await Dialog.ShowMessage(SharedStrings.DocumentListForOrder_LockedForAdding_Message,
                                         SharedStrings.DocumentListForOrder_LockedForAdding_Title);
                return;
            }
            // The starting image is a blank white 640 by 480 bitmap, encoded as JPEG at quality
            // 100, which the picture screen opens for drawing.
            SKBitmap sKBitmap = new SKBitmap(640, 480, false);
            new SKCanvas(sKBitmap).Clear(SKColors.White);
            var parameters = new DocumentViewBaseViewModel.NavigationData(SKImage.FromBitmap(sKBitmap).Encode(SKEncodedImageFormat.Jpeg, 100).ToArray())
            {
                ModeCreate = true,
                Tag = "CreateDocumentFromSketch"
            };
            await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>(parameters);
        }

        protected async Task CreateDocumentCircuitlist()
        {
            // The manager builds a new circuit list for the order, and the details screen opens
            // with no source file name.
            byte[] circuitListTemplate = _documentManager.CreateNewCircuitlist(Context.OrderId);
            await CreateDocumentInDetailsView(circuitListTemplate, null, DocumentType.CircuitList);
        }

        protected async Task SyncCircuitList()
        {
            // Unlike the other add actions, quote mode does not bypass this check.
            if (!CanAddDocument)
            {
                await Dialog.ShowMessage(SharedStrings.DocumentListForOrder_LockedForAdding_Message,
                                         SharedStrings.DocumentListForOrder_LockedForAdding_Title);
                return;
            }

            IsBusy = true;

            SyncResult syncResult = await _syncManager.GetCircuitList(OrderId);

            IsBusy = false;
            var success = false;
            var errorText = string.Empty;

            if (syncResult.GetSyncResultCode().Equals(SyncResultEnum.Success))
            {
                // The reply is parsed as XML with root element GetCircuitLists.
                var ser = new XmlSerializer(typeof(GetCircuitListsXmlModel), new XmlRootAttribute("GetCircuitLists"));
                GetCircuitListsXmlModel data = null;
                using (TextReader reader = new StringReader(syncResult.ResultText))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    try
                    {
                        data = (GetCircuitListsXmlModel)ser.Deserialize(xmlReader);
                        // success is set only when deserialization succeeds. If it fails, data
                        // stays null, so the no-circuit-lists message is shown and then the
                        // failure message below.
                        success = true;
                    }
                    catch
                    {
                        Logger.Warning("Could not deserialize CustomerXmlModel: " + syncResult.ResultText);
                    }
                }

                // An empty list after a successful parse shows the "none available" message and no
                // error, because success is already true.
                if (data?.CircuitList != null && data.CircuitList.Count > 0)
                {
                    var parameters = new DocumentCircuitsListImportViewModel.NavigationData(OrderId, data);
                    await Navigation.NavigateToAsync<DocumentCircuitsListImportViewModel, DocumentCircuitsListImportViewModel.NavigationData>(parameters);
                }
                else
                {
                    await Dialog.ShowMessage(SharedStrings.NoCircuitListsAvailableOnServer);
                }
            }
            else
            {
                // A null formatted error becomes empty here, so the generic sync failure text is
                // used further down.
                errorText = syncResult.GetFormattedErrorText() ?? string.Empty;
                Logger.Info("SyncCircuitList failed (Error : " + errorText + ", " + syncResult.ErrorText);
            }
            if (!success)
            {
                if (string.IsNullOrEmpty(errorText))
                {
                    errorText = SharedStrings.Sync_FailedMessage;
                }
                await Dialog.ShowMessage(errorText);
            }

        }

        protected async Task ShowTemplateSelectorDialogAsync()
        {
            if (!CanAddDocument && !_isInQuoteMode)
            {
                await Dialog.ShowMessage(
                    SharedStrings.DocumentListForOrder_LockedForAdding_Message,
                    SharedStrings.DocumentListForOrder_LockedForAdding_Title,
                    SharedStrings.Common_OK,
                    null
                );
                return;
            }
            // The projection is lazy: Count() and the picker each enumerate it, and each
            // enumeration derives the type again from the file extension.
            var templates = _documentTemplates.Select(x =>
            {
                DocumentType type = DocumentManager.GetDocumentTypeByFileExtension(Path.GetExtension(x.FilePath));
                return new DocumentTemplateSelectOption(x.FilePath, x.Content, type);
            });
            async void OnSelectedTemplateCallback(object obj)
            {
                var template = (DocumentTemplateSelectOption)obj;
                // The new document gets a name generated for the order or quote plus the template
                // file's own extension.
                string newDocumentName = _documentManager.GenerateDocumentNameForOrderOrQuote(template.Type, Context.OrderId, Context.QuoteId)
                                  + Path.GetExtension(template.FilePath);
                await CreateDocumentInDetailsView(template.FileContent, newDocumentName, template.Type);
            }
            var data = new ItemPickerParams(
                "Name",
                default,
                SharedStrings.DocumentsList_AddFromTemplate,
                fieldDescriptors: default,
                isMultiSelect: false,
                itemsCount: templates.Count(),
                itemsSource: templates,
                selectedItems: null,
                selectedItem: null,
                selectedItemCallback: OnSelectedTemplateCallback);

            await Dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(data, PopupStyles.Auto());

        }
        #endregion

        #region NavigationData struct
        /// <summary>
        /// Carries the list's context into the screen. Every shorter constructor chains to the
        /// five-argument one, using 0 and false for the values it omits. ChecklistId is the only
        /// property settable after construction.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; }
            public int ChecklistId { get; set; }
            public bool IsHistoryMode { get; }
            public int EquipmentId { get; }
            public bool IsQuoteMode { get; }
            public int QuoteId { get; }

            public NavigationData(int orderId, int equipmentId, bool isHistoryMode, int quoteId, bool isQuoteMode)
            {
                OrderId = orderId;
                EquipmentId = equipmentId;
                QuoteId = quoteId;
                IsHistoryMode = isHistoryMode;
                IsQuoteMode = isQuoteMode;
            }

            public NavigationData(int orderId, int equipmentId, bool isHistoryMode, int quoteId)
                : this(orderId, equipmentId, isHistoryMode, quoteId, false)
            {
            }

            public NavigationData(int orderId, int equipmentId, bool isHistoryMode) : this(orderId, equipmentId, isHistoryMode, 0, false)
            {
            }

            public NavigationData(int orderId, int equipmentId)
                : this(orderId, equipmentId, false, 0, false)
            {
            }

            public NavigationData(int orderId)
                : this(orderId, 0, false, 0, false)
            {
            }

            /// <summary>
            /// A list chosen by its usage filter (MyDocuments: the department documents) has no
            /// order, equipment or quote.
            /// </summary>
            public NavigationData(DocumentUsageFilter usageFilter)
                : this(0, 0, false, 0, false)
            {
            }

            /// <summary>
            /// A history list has no order and no quote; only the equipment id and the history flag
            /// are set.
            /// </summary>
            public static NavigationData EquipmentHistoryMode(int equipmentId) => new NavigationData(0, equipmentId, true);

            /// <summary>
            /// A quote list has a non-zero QuoteId and IsQuoteMode set, with no order or equipment.
            /// </summary>
            public static NavigationData QuoteMode(int quoteId) => new NavigationData(0, 0, false, quoteId, true);
        }
        #endregion
    }
}
