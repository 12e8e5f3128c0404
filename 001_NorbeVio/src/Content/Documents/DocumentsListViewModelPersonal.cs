/*
 * Lists the department documents, which belong to no order or quote, and opens a tapped one as a
 * locked document. OnInitializeAsync sets up a navigation bar without back or timer buttons, runs
 * the base initialization and loads the list with the camera button hidden. LoadItems asks the
 * document manager for the department documents, narrowed only by the search text. The context
 * menu handles just the switch between list and grid layout, stored in the personal layout
 * preference.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Dependency;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Content.Documents.Providers;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Core.Extensions;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.TakePicture;
using NorbeVio.Sync.Interfaces;
using Xamarin.Forms;
using NorbeVio.Bll.SharedPreferences;
using File = NorbeVio.Dal.Models.File;

namespace NorbeVio.Content.Documents
{
    public class DocumentsListViewModelPersonal : DocumentsListViewModel
    {
        private static volatile IExternalDataViewer _externalDataViewer;

        /// <summary>
        /// Personal lists keep their own layout preference, apart from the order and quote lists.
        /// </summary>
        protected override DocumentListLayoutMode LayoutMode => SharedPreferences.DocumentListPersonalLayoutMode;

        /// <summary>
        /// Resolved on first read and kept in the static field, so all instances share one viewer.
        /// </summary>
        private static IExternalDataViewer ExternalDataViewer => _externalDataViewer ?? (_externalDataViewer = DependencyService.Get<IExternalDataViewer>());

        public DocumentsListViewModelPersonal(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IFileManager fileManager, ISyncManager syncManager, IDocumentManager documentManager, TimerMenuController timerMenuController, ITakePictureService takePictureService, IEquipmentHistoryManager equipmentHistoryManager)
            : base(sharedPreferences, menuController, settingsManager, syncManager, timerMenuController, fileManager, takePictureService, equipmentHistoryManager, documentManager)
        {
            ViewModes = null;
        }

        protected override async Task OnInitializeAsync()
        {
            NavigationBarVM.Title = SharedStrings.Documents_DepartmentDocuments;
            NavigationBarVM.CanGoBack = false;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowTimerButton = false;
            // Left false here but set to true by InvalidatePageMenu at the end of initialization,
            // so the button ends up shown.
            NavigationBarVM.ShowPageMenuButton = false;

            await base.OnInitializeAsync();
            await UpdateItemsAsync(false);

            // No camera command is created in this class, so the button stays hidden.
            IsTakePictureButtonVisible = false;

            InvalidatePageMenu();
            SetLayoutMode();
        }

        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override Task LoadItems()
        {
            DocumentSearchParameters searchParameters = null;
            if (NavigationBarVM.SearchActivated)
            {
                // The cast requires the search bar to be a DocumentsListSearchBarViewModel;
                // without active search the parameters stay null.
                searchParameters = new DocumentSearchParameters(((DocumentsListSearchBarViewModel) SearchBarVM).SearchText);
            }
           
            // Unlike the order and quote lists, no type filter or sorting info is applied here.
            var documentViewModels = _documentManager.ListDepartmentDocuments(searchParameters)
                .Select(model => new DocumentListItemViewModel(this, model, _documentManager, _fileManager));
            
            Items = new ObservableCollection<DocumentListItemViewModel>(documentViewModels);
            
            return Task.CompletedTask;
        }

        protected override async Task ProcessItemTappedAsync(DocumentListItemViewModel obj)
        {
            // The tapped item is selected even when it can't be opened.
            SelectedItem = obj;

            if (!obj.IsAvailable)
            {
                return;
            }

            // The stored file supplies the path and bytes; the document is built from them rather
            // than from the list item model.
            var file = _fileManager.GetFileByPath(obj.Model.Path);

            var model = new DocumentModel();
            model.FilePath = file.FilePath;
            model.Name = FileHelper.GetFileName(file.FilePath, false);
            // Includes the dot, so "plan.pdf" gives ".pdf", which then picks the document type.
            model.OriginalFileExtension = Path.GetExtension(file.FilePath);
            model.Type = DocumentManager.GetDocumentTypeByFileExtension(model.OriginalFileExtension);

            model.ContentData = file.Content;

            model.IsLocked = true;

            await DocumentViewBaseViewModel.OpenDocument(Navigation, Dialog, _documentManager, model, false, true);
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            // Order id 0, no history mode and no template entry; only the grid flag and QuoteId
            // vary.
            return new DocumentListMenuParameters(0, false, SharedPreferences.DocumentListPersonalLayoutMode == DocumentListLayoutMode.Grid, false, QuoteId);           
        }

        protected override Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.DocumentListSwitchToListView:
                    ListViewLayoutMode = new LinearLayoutMode();
                    SharedPreferences.DocumentListPersonalLayoutMode = DocumentListLayoutMode.Linear;
                    break;
                case MenuItemModelId.DocumentListSwitchToGridView:
                    ListViewLayoutMode = new GridLayoutMode();
                    SharedPreferences.DocumentListPersonalLayoutMode = DocumentListLayoutMode.Grid;
                    break;
            }
            // Returns a finished task; menu ids other than the two layout switches are ignored.
            return Task.FromResult(false);
        }
    }
}
