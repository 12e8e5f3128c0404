/*
 * Takes files handed to the app from outside, drops those whose path has no extension, and lets
 * the user attach the rest to an order. ProcessFiles filters the files, reports or confirms the
 * unsupported ones, then opens an order picker popup. The picker calls AddDocumentsToOrder with
 * the chosen order id, which builds single- or multi-document parameters from the kept files and
 * navigates to the document details page. The filtered files stay in a field between these two
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Managers;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.OrderList;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Layout;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings.SharedStrings;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.IO;
using NorbeVio.Shared;

namespace NorbeVio.Services.ExternalFileReceiver
{
    public class ExternalFileReceiverService : IExternalFileReceiverService
    {
        [JsonIgnore]
        private readonly IDialogService _dialog;
        [JsonIgnore]
        private readonly INavigationService _navigation;

        /// <summary>
        /// Set by ProcessFiles and read later by the picker callback. It holds a deferred LINQ
        /// query, so it is evaluated again over the original sequence each time it is enumerated.
        /// </summary>
        private IEnumerable<ExternalFile> _files;

        public ExternalFileReceiverService(INavigationService navigation, IDialogService dialog)
        {
            _navigation = navigation;
            _dialog = dialog;
        }

        public async Task ProcessFiles(IEnumerable<ExternalFile> files)
        {
            _navigation.Model.IsMainMenuVisible = false;

            // A file counts as unsupported only when its path has no extension; the extension
            // itself is not checked here.
            var unsupportedFiles = files.Where(x => string.IsNullOrEmpty(Path.GetExtension(x.Path)));
            _files = files.Except(unsupportedFiles);

            if (!_files.Any())
            {
                // When no file is usable, the plural message is chosen for two or more rejected
                // files.
                string message = unsupportedFiles.Count() > 1 ? LocalizedStrings.Share_UnsupportedFiles : LocalizedStrings.Share_UnsupportedFile;
                await _dialog.ShowMessage(message, LocalizedStrings.Share_ProcessFiles);
            }
            else if (unsupportedFiles.Any())
            {
                // With a mix of files, the user must answer Yes before the supported files go on;
                // No ends processing.
                var okClicked = await _dialog.ShowMessage(LocalizedStrings.Share_SomeUnsupportedFiles, LocalizedStrings.Share_ProcessFiles, LocalizedStrings.Yes, LocalizedStrings.No);
                if (okClicked)
                {
                    await ShowOrderPickerForFiles();
                }
            }
            else
            {
                await ShowOrderPickerForFiles();
            }
        }

        private async Task ShowOrderPickerForFiles()
        {
            var orderPickerNavigationData = OrderListViewModel.NavigationData.PickerMode(AddDocumentsToOrder, false);

            var mainPage = (ContentPage)((IMainPage)Application.Current.MainPage).CurrentPage;
            var layoutViewModel = (LayoutViewModel)mainPage.BindingContext;
            // Polls every 100 ms, with no time limit, until the layout view model of the current
            // page has a model.
            while (layoutViewModel.CurrentModel == null)
            {
                await Task.Delay(100);
            }

            await _dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(orderPickerNavigationData, PopupStyles.FullModal(), true);
        }

        private async Task AddDocumentsToOrder(int orderId)
        {
            DocumentDetailsParameters parameters;
            // One file becomes a single document whose type comes from its extension and whose
            // name is the path's file name; two or more go in as one multi-document set.
            if (_files.Count() == 1)
            {
                var file = _files.First();
                var fileName = Path.GetFileName(file.Path);
                var type = DocumentManager.GetDocumentTypeByFileExtension(Path.GetExtension(file.Path));

                parameters = SingleDocumentDetailsParameters.CreateParameters(orderId, type, file.Content, 0, fileName, 0, false);
            }
            else
            {
                parameters = MultipleDocumentDetailsParameters.CreateParameters(orderId, _files,0,0);
            }

            await _navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
        }
    }
}
