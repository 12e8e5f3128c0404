/*
 * Shows the documents of one order, or of an equipment history when the context asks for history
 * mode, and lets the user add documents from the camera, gallery, storage, sketches, circuit
 * lists, templates or links. The constructor wires the managers and the camera command.
 * OnInitializeAsync then reads the order, equipment and mode from Context, sets up the navigation
 * bar, decides whether adding and the camera are allowed, and loads the list. LoadItems picks its
 * source by IsHistoryMode, applies the type filter and rebuilds Items. The cached templates are
 * refreshed on reactivation and decide whether the context menu offers adding from a template.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Controls;
using NorbeVio.Core.Services.Device;
using NorbeVio.Content.Documents.Providers;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Shared;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Content.Timer;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Sync.Interfaces;
using Xamarin.Forms;
using NorbeVio.Bll.SharedPreferences;
using File = NorbeVio.Dal.Models.File;

namespace NorbeVio.Content.Documents
{
    [MasterViewModel]
    public class DocumentsListViewModelOrder : DocumentsListViewModel
    {
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;
        /// <summary>
        /// Only used to ask whether the device has a camera when the camera button's visibility is
        /// decided.
        /// </summary>
        private readonly IFeatureInfoService _featureInfoService;

        /// <summary>
        /// Reads the order list's own stored layout, so switching between list and grid here leaves
        /// the quote and personal lists unchanged; the menu handler below writes the same
        /// preference.
        /// </summary>
        protected override DocumentListLayoutMode LayoutMode => SharedPreferences.DocumentListOrderLayoutMode;

        public DocumentsListViewModelOrder(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, TimerMenuController timerMenuController, IDocumentManager documentManager, IOrderManager orderManager, IChecklistManager checklistManager, ITakePictureService takePictureService, ISyncManager syncManager, IEquipmentHistoryManager equipmentHistoryManager, IFileManager fileManager)
            : base(sharedPreferences, menuController, settingsManager, syncManager, timerMenuController, fileManager, takePictureService, equipmentHistoryManager, documentManager)
        {
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            // Resolved through the Xamarin.Forms DependencyService at construction, not passed in
            // like the managers.
            _featureInfoService = DependencyService.Get<IFeatureInfoService>();

            FillTabs();

            // The camera button goes through CreateDocumentFromCamera, which refuses with a
            // message when the order is locked for adding.
            TakePictureCommand = new CustomCommand(TakePictureCommandHandler);
        }

        private async Task TakePictureCommandHandler()
        {
            await CreateDocumentFromCamera();
        }

        protected override async Task OnInitializeAsync()
        {
            OrderId = Context.OrderId;
            EquipmentId = Context.EquipmentId;
            // Without a history flag the page runs as the live order list.
            IsHistoryMode = Context?.IsHistoryMode ?? false;

            NavigationBarVM.Title = SharedStrings.DocumentsList_Title;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowTimerCommand = _timerMenuController.GetTimerMenuCommand();

            await base.OnInitializeAsync();

            // Cached for GetContextMenuParameters, which offers adding from a template only when
            // this list is non-null and non-empty.
            _documentTemplates = _documentManager.GetDocumentTemplates();

            if (IsHistoryMode)
            {
                // In history mode LoadItems lists _historicalData and shows an empty list while it
                // is null; adding is switched off right after.
                await UpdateHistoricalData(false);
                CanAddDocument = false;
            }
            else
            {
                ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(OrderId);

                // An order counts as blocked when it is locked or its checklist still has
                // unfinished mandatory points; being blocked only hides the camera button, while
                // adding in general is governed by CanAddDocument below.
                var isBlocked = _orderManager.IsOrderLocked(OrderId) || _checklistManager.OrderHasUnfinishedMandatoryPoints(OrderId);

                // All three must hold: not blocked, a camera present, and either no checklist
                // (ChecklistId 0) or one the customer has not signed. For example an open order on
                // a device with a camera and a signed checklist 5 hides the button, while the same
                // order with ChecklistId 0 shows it.
                IsTakePictureButtonVisible = !isBlocked && _featureInfoService.HasCamera() && (Context.ChecklistId == 0 || !_checklistManager.IsChecklistSignedByCustomer(Context.ChecklistId));

                CanAddDocument = !_documentManager.IsOrderLockedForDocumentAdding(OrderId);
            }

            // Runs after the mode and permissions are set, so the first list load sees them.
            await UpdateItemsAsync(false);

            InvalidatePageMenu();
            SetLayoutMode();
        }

        /// <summary>
        /// The page menu button is shown in both history and live mode.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();

            // Re-read on each return to the page so the template menu entry follows any change to
            // the available templates.
            _documentTemplates = _documentManager.GetDocumentTemplates();
        }

        /// <summary>
        /// Counts with the same order query and type filter as the live list but without search
        /// parameters, so the total ignores the current search text.
        /// </summary>
        protected override int GetTotalItemsCount()
        {
            var documentsList = _documentManager.GetDocumentsListForOrder(OrderId, Context.ChecklistId, GetSortingInfo(), null);
            return FilterDocumentsByType(documentsList).Count();
        }

        protected override Task LoadItems()
        {
            // Stays null, meaning no text filter, unless search is active; the cast requires
            // SearchBarVM to be a DocumentsListSearchBarViewModel.
            DocumentSearchParameters searchParameters = null;
            if (NavigationBarVM.SearchActivated)
            {
                searchParameters = new DocumentSearchParameters(((DocumentsListSearchBarViewModel) SearchBarVM).SearchText);
            }

            // History mode filters the cached history items by the search text; live mode asks the
            // document manager for the order and checklist, sorted by the current sorting info.
            var items = IsHistoryMode 
                ? (_historicalData == null ? Enumerable.Empty<DocumentListItemModel>() : _documentManager.FilterDocuments(_historicalData.Items, searchParameters)) 
                : _documentManager.GetDocumentsListForOrder(OrderId, Context.ChecklistId, GetSortingInfo(), searchParameters);

            // The type filter applies to both sources before each model is wrapped with this list
            // as its owner.
            var documentViewModels = FilterDocumentsByType(items)
                .Select(model => new DocumentListItemViewModel(this, model, _documentManager, _fileManager));

            // Items is replaced with a new collection on every load rather than updated in place.
            Items = new ObservableCollection<DocumentListItemViewModel>(documentViewModels);
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any menu id not listed here is ignored.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.DocumentListAddFromGallery:
                    await CreateDocumentFromGallery();
                    break;
                case MenuItemModelId.DocumentListAddFromStorage:
                    await NavigateToDocumentDetails(DocumentType.Folder);
                    break;
                case MenuItemModelId.DocumentListMakeSketch:
                    await CreateDocumentFromSketch();
                    break;
                case MenuItemModelId.DocumentListAddCircuitList:
                    await CreateDocumentCircuitlist();
                    break;
                case MenuItemModelId.DocumentListImportCircuitList:
                    await SyncCircuitList();
                    break;
                case MenuItemModelId.DocumentListAddWord:
                    await NavigateToDocumentDetails(DocumentType.Word);
                    break;
                case MenuItemModelId.DocumentListAddExcel:
                    await NavigateToDocumentDetails(DocumentType.Excel);
                    break;
                case MenuItemModelId.DocumentListAddMasterLink:
                    await NavigateToDocumentDetails(DocumentType.URL);
                    break;
                case MenuItemModelId.EquipmentHistoryRefresh:
                    // Refresh acts only in history mode: the history data is reloaded with the
                    // flag set to true and the list rebuilt from it.
                    if (IsHistoryMode)
                    {
                        await UpdateHistoricalData(true);
                        await UpdateItemsAsync(true);
                    }
                    break;
                case MenuItemModelId.DocumentListSwitchToListView:
                    // Each layout switch changes the live view and stores the choice in the order
                    // preference that LayoutMode reads next time.
                    ListViewLayoutMode = new LinearLayoutMode();
                    SharedPreferences.DocumentListOrderLayoutMode = DocumentListLayoutMode.Linear;
                    break;
                case MenuItemModelId.DocumentListSwitchToGridView:
                    ListViewLayoutMode = new GridLayoutMode();
                    SharedPreferences.DocumentListOrderLayoutMode = DocumentListLayoutMode.Grid;
                    break;
                case MenuItemModelId.DocumentListAddFromTemplate:
                    await ShowTemplateSelectorDialogAsync();
                    break;
            }
        }

        public override async Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult screenResult)
        {
            // In history mode a returning screen's result is dropped and the base reactivation is
            // skipped.
            if (!IsHistoryMode)
            {    
                await base.ReactivateAsync(screenResult);
                await HandleScreenResult(screenResult);
            }
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            // False when templates were never loaded or none exist.
            var isDocumentTemplateAvailable = _documentTemplates != null && _documentTemplates.Any();         
            // The quote id is 0 because this list belongs to an order.
            return new DocumentListMenuParameters(OrderId, IsHistoryMode, SharedPreferences.DocumentListOrderLayoutMode == DocumentListLayoutMode.Grid, isDocumentTemplateAvailable, 0);
        }

        private async Task CreateDocumentFromCamera()
        {
            // Checked before the camera opens, so a locked order shows the locked-for-adding
            // message without taking a photo.
            if (!CanAddDocument)
            {
                await Dialog.ShowMessage(SharedStrings.DocumentListForOrder_LockedForAdding_Message, SharedStrings.DocumentListForOrder_LockedForAdding_Title);
                return;
            }

            var pictureData = await _takePictureService.TakePhoto();
            if (pictureData == null)
            {
                // not taken
                return;
            }

            // The captured image becomes a new Picture document opened in the details view.
            await CreateDocumentInDetailsView(pictureData.Image, null, DocumentType.Picture);
        }
    }
}
