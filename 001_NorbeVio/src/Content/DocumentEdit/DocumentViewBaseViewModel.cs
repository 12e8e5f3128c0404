/*
 * Holds the shared base for document editor view models and the static routing that decides how a
 * DocumentModel is opened. Pictures open in the in-app picture editor, except TIFF files on
 * Android. Circuit lists open in their own editor, URL documents go to the system launcher, and
 * every other document is written to a temp path and opened in an external viewer. For the
 * external viewer, a static callback is stored and runs when the viewer raises DocumentOpened,
 * asking whether to import the edited file back. NavigationData carries input to an editor and
 * ScreenResult carries the outcome back. The two parameter classes describe single-file or
 * multi-file document details.
 */
using NorbeVio.Bll.Dependency;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Core;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.ExternalFileReceiver;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Content.DocumentEdit
{
    /// <summary>
    /// NavigationData is the context type, so derived editors read it as Context.
    /// </summary>
    public abstract class DocumentViewBaseViewModel : ContentViewModel<DocumentViewBaseViewModel.NavigationData>
    {
        // ========== Auxiliary classes ==========

        public class NavigationData
        {
            [JsonIgnore]
            public object Tag { get; set; }
            [JsonIgnore]
            public byte[] Content { get; set; }
            public bool IsLocked { get; set; }
            public bool IsChanged { get; set; }
            public bool ModeCreate { get; set; }

            public NavigationData(byte[] content)
            {
                Content = content;
            }
        }

        /// <summary>
        /// The private constructor makes the three factories the only way to build a result; a
        /// Cancel result leaves both DeleteItem and SaveItem false and Content null.
        /// </summary>
        public class ScreenResult
        {
            /// <summary>
            /// Object of the result to be attached to.
            /// </summary>
            [JsonIgnore]
            public object Tag { get; }
            /// <summary>
            /// If set to <see langword="true" /> result item will be deleted.
            /// </summary>
            public bool DeleteItem { get; private set; }
            /// <summary>
            /// If set to <see langword="true" /> result item will be updated.
            /// </summary>
            public bool SaveItem { get; private set; }
            /// <summary>
            /// Defines is content was changed
            /// </summary>
            public bool IsChanged { get; set; }
            /// <summary>
            /// Serialized result of the work
            /// </summary>
            [JsonIgnore] public byte[] Content { get; private set; }

            public static ScreenResult Delete(object tag)
            {
                return new ScreenResult(tag)
                {
                    DeleteItem = true
                };
            }

            public static ScreenResult Save(object tag, byte[] bytes, bool isChanged)
            {
                return new ScreenResult(tag)
                {
                    Content = bytes,
                    IsChanged = isChanged,
                    SaveItem = true
                };
            }

            public static ScreenResult Cancel(object tag)
            {
                return new ScreenResult(tag);
            }

            ScreenResult(object tag)
            {
                Tag = tag;
            }
        }

        // ========== Static Fields ==========

        private static volatile IExternalDataViewer _externalDataViewer;
        /// <summary>
        /// A single static slot: each external open overwrites it, so only the most recently opened
        /// document's handler runs when DocumentOpened fires.
        /// </summary>
        private static Func<Task> _onDocOpenedHandler;

        protected static IExternalDataViewer ExternalDataViewer
        {
            // Resolved from DependencyService on first access and then reused for all later calls.
            get { return _externalDataViewer ?? (_externalDataViewer = DependencyService.Get<IExternalDataViewer>()); }
        }

        // ========== Constructors ==========

        protected DocumentViewBaseViewModel()
        {
        }

        // ========== Public methods ==========

        public static async Task OpenDocument(INavigationService navigation, IDialogService dialogService,  IDocumentManager documentManager, DocumentModel model, bool saveExternalEditedDocToDatabase, bool readOnly)
        {
            // readOnly becomes IsLocked, and the model itself is the Tag, so the returned
            // ScreenResult can be matched to its document.
            var navigationData = new NavigationData(model.ContentData)
            {
                IsLocked = readOnly,
                Tag = model
            };

            if (model.Type == DocumentType.Picture)
            {
                // Only a TIFF picture on Android takes the external-viewer path; every other
                // picture goes to DocumentPictureContentViewModel.
                if ((Device.RuntimePlatform == Device.Android) && (IsTiffImage(model, documentManager)))
                {
                    var fileName = model.StorageFileName;
                    // With no storage name, the file name is Name plus the original or default
                    // extension; otherwise a non-empty Name replaces the stem. For example,
                    // storage "abc.tif" with Name "Plan" gives "Plan.tif".
                    if (string.IsNullOrEmpty(fileName))
                    {
                        var extesnion = string.IsNullOrEmpty(model.OriginalFileExtension) ? documentManager.GetDefaultFileExtensionByDocumentType(model.Type) : model.OriginalFileExtension;

                        fileName = model.Name + extesnion;
                    }
                    else if (!string.IsNullOrEmpty(model.Name))
                    {
                        fileName = model.Name + System.IO.Path.GetExtension(fileName);
                    }

                    var suggestedFilePath = documentManager.BuildPathToDocumentsTempFolder(fileName, readOnly);

                    var extension = System.IO.Path.GetExtension(fileName);

                    // The result is true for every extension except exactly ".pdf"; the comparison
                    // is case-sensitive, so ".PDF" also gives true.
                    var useAppSelector = (extension == ".tif") || (extension == ".tiff") || extension != ".pdf";
                    _onDocOpenedHandler = async () =>
                    {
                        await HandleDocumentEditResults(model, dialogService, documentManager, saveExternalEditedDocToDatabase, readOnly);
                    };
                    // Unsubscribe any option
                    ExternalDataViewer.DocumentOpened -= OnDocumentOpened;
                    // Removing the handler before adding it leaves at most one subscription on the
                    // shared viewer, however many documents are opened.
                    ExternalDataViewer.DocumentOpened += OnDocumentOpened;

                    // Opening runs on the main thread, and any exception is turned into a failure
                    // message instead of reaching the caller.
                    await ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        try
                        {
                            await ExternalDataViewer.OpenDocument(suggestedFilePath, useAppSelector, model.ContentData, readOnly);
                        }
                        catch (Exception e)
                        {
                            await dialogService.ShowMessage(SharedStrings.EditDocoument_FailedToOpen, string.Empty);
                        }
                    });
                }
                else
                {
                    await navigation.NavigateToAsync<DocumentPictureContentViewModel, NavigationData>(navigationData);
                }
                // Returning here keeps pictures from falling through to the generic
                // external-viewer branch below.
                return;
            }

            if (model.Type == DocumentType.CircuitList)
            {
                await navigation.NavigateToAsync<DocumentCircuitMainViewModel, NavigationData>(navigationData);
                return;
            }

            if (model.Type == DocumentType.URL)
            {
                // URL documents never reach the external viewer; their content is parsed as text
                // by OpenURLlink.
                await OpenURLlink(model.ContentData, dialogService);
                return;
            }
            else
            {
                // Uses the same file-name, app-selector and subscription steps as the Android TIFF
                // branch, for every type not handled above.
                var fileName = model.StorageFileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    var extesnion = string.IsNullOrEmpty(model.OriginalFileExtension) ? documentManager.GetDefaultFileExtensionByDocumentType(model.Type) : model.OriginalFileExtension;

                    fileName = model.Name + extesnion;
                }
                else if (!string.IsNullOrEmpty(model.Name))
                {
                    fileName = model.Name + System.IO.Path.GetExtension(fileName);
                }

                var suggestedFilePath = documentManager.BuildPathToDocumentsTempFolder(fileName, readOnly);

                var extension = System.IO.Path.GetExtension(fileName);

                var useAppSelector = (extension == ".tif") || (extension == ".tiff") || extension != ".pdf";
                _onDocOpenedHandler = async () =>
                {
                    await HandleDocumentEditResults(model, dialogService, documentManager, saveExternalEditedDocToDatabase, readOnly);
                };
                // Unsubscribe any option
                ExternalDataViewer.DocumentOpened -= OnDocumentOpened;
                ExternalDataViewer.DocumentOpened += OnDocumentOpened;

                await ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        await ExternalDataViewer.OpenDocument(suggestedFilePath, useAppSelector, model.ContentData, readOnly);
                    }
                    catch (Exception e)
                    {
                        await dialogService.ShowMessage(SharedStrings.EditDocoument_FailedToOpen, string.Empty);
                    }
                });
            }
        }

        /// <summary>
        /// This is async void because it is an event handler, so the event raiser does not wait for
        /// the import dialog and cannot catch its exceptions.
        /// </summary>
        private static async void OnDocumentOpened(object sender, EventArgs e)
        {
            if (_onDocOpenedHandler != null)
            {
                await _onDocOpenedHandler();
            }
        }

        /// <summary>
        /// Read-only documents skip the dialog and cleanup entirely. Otherwise the user is asked
        /// whether to import; declining or a successful import cleans up the viewer. A failed
        /// import shows a message and then calls this method again, so the question repeats until
        /// the import succeeds or the user declines.
        /// </summary>
        private static async Task HandleDocumentEditResults(DocumentModel model, IDialogService dialogService, IDocumentManager documentManager, bool saveToDatabase, bool readOnly)
        {
            if (!readOnly)
            {
                await dialogService.ShowMessage(SharedStrings.EditDcoument_ImportEditedFileQuestion, string.Empty, SharedStrings.Common_OK, SharedStrings.Common_Cancel, async (ok) =>
                {
                    if (ok)
                    {
                        var result = documentManager.UpdateDocumentFromLocalFile(model, saveToDatabase);
                        if (result)
                        {
                            ExternalDataViewer.Cleanup();
                        }
                        else
                        {
                            await dialogService.ShowMessage(SharedStrings.EditDocument_FailedToImportBack,
                                string.Empty, SharedStrings.Common_OK, async () =>
                                {
                                    await HandleDocumentEditResults(model, dialogService, documentManager, saveToDatabase, readOnly);
                                });
                        }
                    }
                    else
                    {
                        ExternalDataViewer.Cleanup();
                    }
                });
            }
        }

        /// <summary>
        /// Mirrors the routing in OpenDocument: false for pictures unless they are TIFF on Android,
        /// and false for circuit lists. Every other type returns true, including URL documents even
        /// though they open through the launcher.
        /// </summary>
        public static bool IsOpenedInExternalApplication(DocumentModel model, IDocumentManager documentManager)
        {
            if (model.Type == DocumentType.Picture)
            {
                if ((Device.RuntimePlatform != Device.Android) || (!IsTiffImage(model, documentManager)))
                {
                    return false;
                }
            }

            if (model.Type == DocumentType.CircuitList)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The extension comes from FilePath when set, otherwise from OriginalFileExtension,
        /// otherwise from the type's default. Matching is case-sensitive, so ".TIF" is not treated
        /// as TIFF.
        /// </summary>
        public static bool IsTiffImage(DocumentModel model, IDocumentManager documentManager)
        {
            var extension = !string.IsNullOrEmpty(model.FilePath) ?
                           System.IO.Path.GetExtension(model.FilePath) : string.IsNullOrEmpty(model.OriginalFileExtension) ?
                           documentManager.GetDefaultFileExtensionByDocumentType(model.Type) : model.OriginalFileExtension;

            return extension == ".tif" || extension == ".tiff";
        }

        public static async Task OpenURLlink(byte[] data, IDialogService dialogService)
        {
            try
            {
                // Decodes with the platform default encoding and uses the first line containing
                // "URL=", with every "URL=" removed from it; a line "URL=abc" becomes "abc". If no
                // line matches, the whole text is used as the address.
                var ANSIText = Encoding.Default.GetString(data);
                using (StringReader sr = new StringReader(ANSIText))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("URL="))
                        {
                            ANSIText = line.Replace("URL=", "");
                            break;
                        }
                    }
                };

                // An address that is not a valid absolute URI makes the Uri constructor throw; the
                // error is logged and shown in an error dialog.
                await Launcher.OpenAsync(new System.Uri(ANSIText));
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to open URL", ex);
                await dialogService.ShowErrorMessage<ErrorDialogViewModel>(new ErrorMessage(SharedStrings.UnableToOpenURL, ex?.Message), PopupStyles.AutoModal());
            }
    }
}
    /// <summary>
    /// Describes one file with its bytes and document type; IsSingleFile is always true.
    /// </summary>
    public class SingleDocumentDetailsParameters : DocumentDetailsParameters
    {
        public string SelectedFileName { get; set; }
        public byte[] FileData { get; set; }
        public DocumentType DocumentType { get; set; }
        public override bool IsSingleFile { get { return true; } }

        /// <summary>
        /// Callers that omit them get checklist and quote ids of 0, no selected file name, and
        /// navigation to the viewer.
        /// </summary>
        public static DocumentDetailsParameters CreateParameters(int orderId, DocumentType documentType, byte[] fileData, int checklistId = 0, string selectedFileName = null, int quoteId = 0, bool shouldNavigateToViewer = true)
        {
            return new SingleDocumentDetailsParameters()
            {
                OrderId = orderId,
                ChecklistId = checklistId,
                DocumentType = documentType,
                SelectedFileName = selectedFileName,
                FileData = fileData,
                QuoteId = quoteId,
                ShouldNavigateToViewer = shouldNavigateToViewer
            };
        }
    }

    /// <summary>
    /// Describes several external files at once; the factory always sets ShouldNavigateToViewer to
    /// false.
    /// </summary>
    public class MultipleDocumentDetailsParameters : DocumentDetailsParameters
    {
        public IEnumerable<ExternalFile> Files { get; set; }

        public override bool IsSingleFile { get { return false; } }

        public static DocumentDetailsParameters CreateParameters(int orderId, IEnumerable<ExternalFile> files, int checklistId = 0, int quoteId = 0)
        {
            return new MultipleDocumentDetailsParameters()
            {
                OrderId = orderId,
                ChecklistId = checklistId,
                Files = files,
                QuoteId = quoteId,
                ShouldNavigateToViewer = false
            };
        }
    }
}
