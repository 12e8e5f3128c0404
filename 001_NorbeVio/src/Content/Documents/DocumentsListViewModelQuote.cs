/*
 * Shows the documents attached to one quote and lets the user add them from the camera, gallery,
 * storage, sketches, templates, Word or Excel files and links. OnInitializeAsync takes QuoteId
 * from Context, sets up the navigation bar, shows the camera button, runs the base initialization,
 * caches the document templates and loads the list. LoadItems and GetTotalItemsCount both query
 * the quote's documents with the current sorting and then apply the type filter; only LoadItems
 * adds the search text. Every return from another screen passes its result on to
 * HandleScreenResult.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Content.Documents.Providers;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Shared;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Timer;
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
    public class DocumentsListViewModelQuote : DocumentsListViewModel
    {
        /// <summary>
        /// Quote lists keep their own list-or-grid preference, written by the layout menu entries
        /// below.
        /// </summary>
        protected override DocumentListLayoutMode LayoutMode => SharedPreferences.DocumentListQuoteLayoutMode;

        public DocumentsListViewModelQuote(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, ISyncManager syncManager, TimerMenuController timerMenuController, IDocumentManager documentManager, IFileManager fileManager, ITakePictureService takePictureService, IEquipmentHistoryManager equipmentHistoryManager) 
            : base(sharedPreferences, menuController, settingsManager, syncManager, timerMenuController, fileManager, takePictureService, equipmentHistoryManager, documentManager)
        {
            FillTabs();

            // Wires the camera button to the photo handler below.
            TakePictureCommand = new CustomCommand(TakePictureCommandHandler);
        }

        /// <summary>
        /// Opens the camera straight away and turns the captured image into a new Picture document
        /// in the details view.
        /// </summary>
        private async Task TakePictureCommandHandler()
        {
            var pictureData = await _takePictureService.TakePhoto();
            if (pictureData == null)
            {
                // not taken
                return;
            }

            await CreateDocumentInDetailsView(pictureData.Image, null, DocumentType.Picture);
        }

        protected override Task LoadItems()
        {
            // Stays null, meaning no text filter, unless search is active; the cast requires the
            // search bar to be a DocumentsListSearchBarViewModel.
            DocumentSearchParameters searchParameters = null;
            if (NavigationBarVM.SearchActivated)
            {
                searchParameters = new DocumentSearchParameters(((DocumentsListSearchBarViewModel) SearchBarVM).SearchText);
            }

            var items = _documentManager.GetDocumentsListForQuote(QuoteId, GetSortingInfo(), searchParameters);
            // Filtered by type after the query, then each model is wrapped with this list as its
            // owner and Items is replaced as a whole.
            var documentViewModels = FilterDocumentsByType(items)
                .Select(model => new DocumentListItemViewModel(this, model, _documentManager, _fileManager));

            Items = new ObservableCollection<DocumentListItemViewModel>(documentViewModels);

            return Task.CompletedTask;
        }

        protected override async Task OnInitializeAsync()
        {
            // Read first, since the document queries in LoadItems and GetTotalItemsCount are keyed
            // by QuoteId.
            QuoteId = Context.QuoteId;

            NavigationBarVM.Title = SharedStrings.DocumentsList_Title;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowTimerCommand = _timerMenuController.GetTimerMenuCommand();
            
            // Shown for every quote; no camera or lock condition is evaluated here.
            IsTakePictureButtonVisible = true;

            await base.OnInitializeAsync();

            // Cached for GetContextMenuParameters, where a null or empty list hides the
            // add-from-template entry.
            _documentTemplates = _documentManager.GetDocumentTemplates();

            await UpdateItemsAsync(false);

            InvalidatePageMenu();
            SetLayoutMode();
        }

        protected override void InvalidatePageMenu()
        {
            // The page menu button is always shown.
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override int GetTotalItemsCount()
        {
            // Passes no search parameters, so the total counts every document of the quote that
            // passes the type filter.
            var documentsList = _documentManager.GetDocumentsListForQuote(QuoteId, GetSortingInfo(), null);
            return FilterDocumentsByType(documentsList).Count();
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            var isDocumentTemplateAvailable = _documentTemplates != null && _documentTemplates.Any();         
            // QuoteId is passed so the menu is built for this quote; the grid flag comes from the
            // quote layout preference.
            return new DocumentListMenuParameters(OrderId, IsHistoryMode, SharedPreferences.DocumentListQuoteLayoutMode == DocumentListLayoutMode.Grid, isDocumentTemplateAvailable, QuoteId);
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            // Any menu id not listed here is ignored.
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.DocumentListAddFromGallery:
                    await CreateDocumentFromGallery();
                    break;                 
                case MenuItemModelId.DocumentListAddFromStorage:
                    await NavigateToDocumentDetails(DocumentType.Folder);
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
                case MenuItemModelId.DocumentListSwitchToListView:
                    ListViewLayoutMode = new LinearLayoutMode();
                    SharedPreferences.DocumentListQuoteLayoutMode = DocumentListLayoutMode.Linear;
                    break;
                case MenuItemModelId.DocumentListSwitchToGridView:
                    ListViewLayoutMode = new GridLayoutMode();
                    SharedPreferences.DocumentListQuoteLayoutMode = DocumentListLayoutMode.Grid;
                    break;
                case MenuItemModelId.DocumentListMakeSketch:
                    await CreateDocumentFromSketch();
                    break;
                case MenuItemModelId.DocumentListAddFromTemplate:
                    await ShowTemplateSelectorDialogAsync();
                    break;
            }
        }

        public override async Task ReactivateAsync(DocumentViewBaseViewModel.ScreenResult screenResult)
        {            
            // There is no history-mode guard here: every screen result goes through base
            // reactivation and then HandleScreenResult.
            await base.ReactivateAsync(screenResult);
            await HandleScreenResult(screenResult);
        }
    }
}
