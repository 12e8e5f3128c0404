/*
 * Tests the document lists of an order and the department list. The constructor seeds order 5201,
 * which the device owns, and order 5202, marked Ledig, which the locked-order test expects to
 * refuse new documents. Files are seeded as rows of the File table, keyed by path; templates and
 * department documents are found by their folder in that path. Each test drives the list and
 * details view models, follows recorded dialogs and navigations by hand, and checks the Document
 * rows stored for the order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Documents;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Documents
{
    /// <summary>
    /// Jobs 47 to 49: the order's pictures and documents, circuit lists and department documents.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class DocumentJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public DocumentJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ordre { IdOrdre = 5201, Ordrenummer = "5201", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true });
                // This order has Ledig set and is not owned by the device.
                controller.Context.Insert(new Ordre { IdOrdre = 5202, Ordrenummer = "5202", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Free AS", Ledig = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// The navigation data carries the order whose documents the list shows.
        /// </summary>
        private Task<DocumentsListViewModelOrder> OpenOrderDocumentsAsync(int orderId) =>
            _app.InitializeAsync<DocumentsListViewModelOrder, DocumentsListViewModel.NavigationData>(new DocumentsListViewModel.NavigationData(orderId));

        /// <summary>
        /// Reads the order's documents through a fresh Controller, so it sees only committed rows.
        /// </summary>
        private static Document[] DocumentsOf(int orderId)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<Document>().Where(d => d.FR_Ordre == orderId).ToArray();
            }
        }

        /// <summary>
        /// The camera and gallery ask Xamarin.Essentials for permissions, which only a device
        /// grants; a document from one of the department's templates takes the same way from the
        /// list to the details screen and into the database.
        /// </summary>
        [Fact]
        public async Task Job47_DocumentFromATemplateIsSavedOnTheOrder()
        {
            using (var controller = new Controller())
            {
                // This is the only file under the templates folder, so the template picker offers
                // exactly one item; its bytes are compared later with the saved document's file.
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = "\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\Befaring.docx", Content = new byte[] { 80, 75, 3, 4 }, Size = 4 });
            }
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenOrderDocumentsAsync(5201);

            // The page menu must offer the add-from-template entry and the helper must report the
            // tap.
            Assert.True(await JobHelpers.TapPageMenuAsync(dialogs, list, MenuItemModelId.DocumentListAddFromTemplate));
            var picker = (ItemPickerParams)dialogs.Shown.Last(d => d.ViewModel == typeof(ItemPickerPopupViewModel)).Args[0];
            // Setting SelectedItem on the picker parameters acts as the user's choice, and the
            // delay gives the resulting navigation time to be recorded.
            picker.SelectedItem = ((System.Collections.IEnumerable)picker.ItemsSource).Cast<object>().Single();
            await Task.Delay(200);

            Assert.Equal(typeof(DocumentDetailsViewModel), _screen.Navigation.Last.ViewModel);
            var details = await _app.InitializeAsync<DocumentDetailsViewModel, DocumentDetailsParameters>((DocumentDetailsParameters)_screen.Navigation.Last.Context);
            // The details view model is presented before it is edited and confirmed.
            JobHelpers.Present(_app, details);
            details.DocumentName.Value = "Befaring Storgata";
            await ((CustomCommand)details.OkCommand).ExecuteAwaitable(null);

            var document = Assert.Single(DocumentsOf(5201));
            // The template's .docx file is expected to produce a Word document.
            Assert.Equal(("Befaring Storgata", DocumentType.Word), (document.Name, document.DocType));
            // The document's FilePath resolves to a file holding the template's bytes.
            Assert.Equal(new byte[] { 80, 75, 3, 4 }, _app.Resolve<NorbeVio.Bll.Interfaces.IFileManager>().GetFileByPath(document.FilePath).Content);
            await list.ReactivateAsync((DocumentDetailsViewModel.ScreenResult)_screen.Navigation.Last.Context);
            // After the result comes back, the list selects the new document.
            Assert.Equal(document.IdDocument, list.SelectedItem.Model.Id);
        }

        [Fact]
        public async Task Job47_LockedOrderTakesNoNewDocument()
        {
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenOrderDocumentsAsync(5202);

            // On the locked order, taking a picture stops at a message, so the device camera is
            // never reached.
            await ((CustomCommand)list.TakePictureCommand).ExecuteAwaitable(null);

            Assert.Contains(dialogs.Shown, d => d.Method == "ShowMessage" && (string)d.Args[0] == SharedStrings.DocumentListForOrder_LockedForAdding_Message);
            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(DocumentDetailsViewModel));
        }

        [Fact]
        public async Task Job48_NewCircuitListIsFilledFromTheOrderAndSaved()
        {
            // The circuit-list license bit is set before the list opens, so the menu can offer the
            // circuit-list entry.
            JobHelpers.ChangeSettings(_app, s => s.LisensInfo |= LicenseInfo.LicenseCircuitList);
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenOrderDocumentsAsync(5201);

            Assert.True(await JobHelpers.TapPageMenuAsync(dialogs, list, MenuItemModelId.DocumentListAddCircuitList));

            var parameters = (SingleDocumentDetailsParameters)_screen.Navigation.Last.Context;
            Assert.Equal(DocumentType.CircuitList, parameters.DocumentType);
            // The generated file data contains the order number as UTF-8 text.
            Assert.Contains("5201", Encoding.UTF8.GetString(parameters.FileData));
            // Initializing the details screen with circuit-list parameters is enough to store the
            // document and move on to the circuit view; no OK tap is needed.
            await _app.InitializeAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);

            Assert.Equal(DocumentType.CircuitList, Assert.Single(DocumentsOf(5201)).DocType);
            Assert.Equal(typeof(DocumentCircuitMainViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job49_DepartmentDocumentsAreTheFilesOfTheDepartmentFolder()
        {
            using (var controller = new Controller())
            {
                // Two files sit directly in the department folder and one sits in an order's
                // folder, and only the first two should be listed.
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = "\\My Documents\\Handyman\\Instruks varmearbeid.pdf", Content = new byte[] { 1 }, Size = 1 });
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = "\\My Documents\\Handyman\\Prisliste.xlsx", Content = new byte[] { 1 }, Size = 1 });
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = "\\Program Files\\velreTia\\Handyman\\Documents\\Order5201\\1_bilde.jpg", Content = new byte[] { 1 }, Size = 1 });
            }

            // Order id 0 is passed because the personal list is not tied to an order.
            var list = await _app.InitializeAsync<DocumentsListViewModelPersonal, DocumentsListViewModel.NavigationData>(new DocumentsListViewModel.NavigationData(0));

            // Items are named by file name only, without the folder, and are sorted before
            // comparing.
            Assert.Equal(new[] { "Instruks varmearbeid.pdf", "Prisliste.xlsx" }, list.Items.Select(i => i.Model.Name).OrderBy(n => n).ToArray());
        }
    }
}
