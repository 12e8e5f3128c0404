/*
 * Tests the equipment register: listing, editing, creating a site, linking equipment to an order,
 * ticking a service task, order history from a faked sync helper, writing an NFC tag, and
 * filtering by status. The constructor makes employee 101 the current user and seeds customer 900,
 * two equipment installations, and order 5001 tied to installation 1 both by FRInstallation and by
 * an OrderInstallation row. Lists load after initialization returns, so OpenList and WaitFor poll
 * before any assert. The NFC test builds Android tag and intent objects and passes them to the
 * NFCForms dependency service to simulate a tag being discovered.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Nfc;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Services.Nfc;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using NorbeVio.Wizards.EquipmentSite.Site;
using NorbeVio.Wizards.EquipmentSite.Site.Steps;
using Poz1.NFCForms;
using Poz1.NFCForms.Abstract;
using Xamarin.Forms;
using Xunit;

namespace NorbeVio.Tests.Jobs.Equipment
{
    /// <summary>
    /// Jobs 34-40: the equipment register, its details, sites, order links, service tasks,
    /// history and NFC tags.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class EquipmentJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public EquipmentJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Execute("UPDATE Settings SET IdAns = 101");
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 2 });
                controller.Context.Insert(new Kunde { KundeNummer = 900, KundeNavn = "Hansen Bygg AS" });
                // The order points at installation 1, and the link row below ties the two together
                // as well; Job37 expects installation 2 to be added beside it.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "P-5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", KundeNummer = 900, Hovedeier = true, IdAns = 101, FRInstallation = 1 });
                // Installation 1 alone has the back-system id that the NFC link is built from.
                controller.Context.Insert(new Installation { ID_Installation = 1, IdBaksystem = "EQ-1", InstallationName = "Heat pump", FR_Kunde = 900, KundeNavn = "Hansen Bygg AS", EquipmentType = InstallationType.Equipment, SerialNumber = "SN-77" });
                controller.Context.Insert(new Installation { ID_Installation = 2, IdBaksystem = "EQ-2", InstallationName = "Ventilation unit", FR_Kunde = 900, KundeNavn = "Hansen Bygg AS", EquipmentType = InstallationType.Equipment });
                controller.Context.Insert(new OrderInstallation { ID_OrderInstallation = 1, FR_Order = 5001, FR_Installation = 1 });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Each call opens its own Controller, so it reads the current row every time.
        /// </summary>
        private static Installation Installation(int id)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Find<Installation>(id);
            }
        }

        /// <summary>
        /// Waits until at least one item is loaded; a list that stays empty fails inside WaitFor
        /// after about five seconds.
        /// </summary>
        private async Task<InstallationListViewModel> OpenList(InstallationListViewModel.NavigationData context)
        {
            var list = await _app.InitializeAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(context);
            await WaitFor(() => list.Items?.Count > 0);
            return list;
        }

        [Fact]
        public async Task Job34_BrowseTheEquipmentRegister()
        {
            var list = await OpenList(new InstallationListViewModel.NavigationData());

            Assert.Equal(new[] { 1, 2 }, list.Items.Select(i => i.InstallationId).OrderBy(id => id));
            Assert.Contains("Heat pump", list.Items.Single(i => i.InstallationId == 1).InstallationName);
        }

        [Fact]
        public async Task Job35_EditEquipment()
        {
            var details = await _app.InitializeAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
                new InstallationDetailsViewModel.NavigationData(1));
            // The resolved view is bound to the view model before editing, as on screen.
            Show(details);
            await ((CustomCommand)details.EditCommand).ExecuteAwaitable(null);
            details.Name = "Heat pump, cellar";
            // After the name changes, the save command can run.
            Assert.True(details.SaveCommand.CanExecute(null));
            await ((CustomCommand)details.SaveCommand).ExecuteAwaitable(null);

            // After saving, the installation has the new name and Changed set to 1.
            Assert.Equal(("Heat pump, cellar", 1), (Installation(1).InstallationName, Installation(1).Changed));
        }

        [Fact]
        public async Task Job36_CreateASiteForACustomer()
        {
            var list = await OpenList(new InstallationListViewModel.NavigationData());
            // The new-site entry on installation 1's menu navigates with a SiteWizardController as
            // context.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.EquipmentListNewSite), list.Items.Single(i => i.InstallationId == 1));
            var wizard = Assert.IsType<SiteWizardController>(_screen.Navigation.Last.Context);

            // The name step and then the customer step each save into the shared wizard before
            // Save runs.
            var name = await _app.InitializeAsync<SiteWizardAddStepViewModel, SiteWizardController>(wizard);
            name.EquipmentNameAndTypeEditorViewModel.EquipmentName.Value = "Boiler room";
            name.SaveDataToContext();
            var customer = await _app.InitializeAsync<SiteWizardCustomerStepViewModel, SiteWizardController>(wizard);
            customer.SaveDataToContext();
            await wizard.Save();

            Installation site;
            using (var controller = new Controller())
            {
                // The new site is the one row other than the two seeded ones; ToList loads the
                // rows so Single runs in memory.
                site = controller.Context.Table<Installation>().ToList().Single(i => i.ID_Installation != 1 && i.ID_Installation != 2);
            }
            // The site gets the Site type and customer 900, and FR_Installation 1 links it to the
            // equipment it was created from.
            Assert.Equal(("Boiler room", InstallationType.Site, 900, 1), (site.InstallationName, site.EquipmentType, site.FR_Kunde, site.FR_Installation));
        }

        [Fact]
        public async Task Job37_LinkMoreEquipmentToAnOrder()
        {
            // The list shows the equipment linked to order 5001 for customer 900, which starts
            // with one item.
            var orderEquipment = await OpenList(InstallationListViewModel.NavigationData.OrderInstallations(5001, 900));
            await ((CustomCommand)orderEquipment.AddNewEquipmentToOrderCommand).ExecuteAwaitable(null);

            // The picker opens with the context the add command navigated with, and items are
            // chosen by their multi-select flag.
            var picker = await OpenList((InstallationListViewModel.NavigationData)_screen.Navigation.Last.Context);
            picker.Items.Single(i => i.InstallationId == 2).IsSelectedInMultiSelectMode = true;
            await ((CustomCommand)picker.ConfirmSelectionCommand).ExecuteAwaitable(null);
            // The picker's result is handed back to the order list, which is then expected to link
            // the chosen equipment.
            await orderEquipment.ReactivateAsync((InstallationListViewModel.ScreenResult)_screen.Navigation.Last.Context);

            using (var controller = new Controller())
            {
                // Deleted links are left out, so exactly installations 1 and 2 must remain linked.
                Assert.Equal(new[] { 1, 2 }, controller.Context.Table<OrderInstallation>().ToList()
                    .Where(l => l.FR_Order == 5001 && !l.Deleted).Select(l => l.FR_Installation).OrderBy(id => id));
            }
            Assert.Equal(2, orderEquipment.Items.Count);
        }

        [Fact]
        public async Task Job38_RegisterAServiceTask()
        {
            using (var controller = new Controller())
            {
                // One service task at position 1 with the same data type as the checklist point;
                // one tap is expected to store "2" in Result.
                controller.Context.Insert(new OrderTask { ID_OrderTask = 1, FrOrdre = 5001, FrInstallation = 1, Position = 1, TaskName = "Clean filter", TaskListName = "Yearly service", DataType = ChecklistItemType.CarriedoutNotrelevant });
            }
            var tasks = await _app.InitializeAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>(
                new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks { OrderId = 5001, InstallationId = 1 });
            await WaitFor(() => tasks.Items?.Count == 1);

            await ((CustomCommand)tasks.Items.Single().ChangeStateCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                Assert.Equal("2", controller.Context.Find<OrderTask>(1).Result);
            }
        }

        [Fact]
        public async Task Job39_ViewTheOrdersInTheEquipmentHistory()
        {
            var asked = new System.Collections.Generic.List<string>();
            // The fake records each call with its arguments joined by commas, and answers only
            // GetEquipmentHistoryAsync, with an XML reply naming order 4711.
            JobHelpers.Fake<ISyncHelper>(_app, (method, args) =>
            {
                asked.Add(method + " " + string.Join(",", args));
                return method == nameof(ISyncHelper.GetEquipmentHistoryAsync)
                    ? "<EquipmentHistory><ID_Installation>1</ID_Installation><Orders><Order><IdOrdre>4711</IdOrdre><Ordrenummer>P-4711</Ordrenummer><KundeNavn>Hansen Bygg AS</KundeNavn></Order></Orders></EquipmentHistory>"
                    : null;
            });
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenList(new InstallationListViewModel.NavigationData());

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.EquipmentHistory), list.Items.Single(i => i.InstallationId == 1));
            // The history entry opens a popup menu, and the test runs its handler with the orders
            // entry.
            var menu = (MenuInitializeParameters)dialogs.Shown.Single(d => d.ViewModel == typeof(MenuPopupViewModel)).Args[0];
            await menu.CommandHandlerAsync(menu.MenuItems.Single(m => m.MenuId == MenuItemModelId.EquipmentHistoryOrders));

            // Exactly one history request is made, for installation 1, with the further arguments
            // shown.
            Assert.Equal("GetEquipmentHistoryAsync 1,0,0,0,0", Assert.Single(asked));
            var history = await _app.InitializeAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
                Assert.IsType<OrderListViewModel.NavigationData>(_screen.Navigation.Last.Context));
            await WaitFor(() => history.Items?.Count > 0);
            Assert.Equal(4711, Assert.Single(history.Items).OrderId);
            // Opening the order list makes no second request, so it shows what the first reply
            // returned.
            Assert.Single(asked);
        }

        [Fact]
        public async Task Job40_WriteTheEquipmentLinkToAnNfcTag()
        {
            var dialogs = JobHelpers.RecordDialogs(_app);
            var details = await _app.InitializeAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
                new InstallationDetailsViewModel.NavigationData(1));
            await ((CustomCommand)details.NfcWriteCommand).ExecuteAwaitable(null);
            var offer = (WriteValuesToNfcPopupViewModel.NavigationParameter)dialogs.Shown.Single(d => d.ViewModel == typeof(WriteValuesToNfcPopupViewModel)).Args[0];
            // In each offered value, Item2 holds the back-system id and Item3 the link to write.
            var link = offer.ValuesToWrite.Single(v => v.Item2 == "EQ-1");
            Assert.Equal("handyman://equipment?id=EQ-1", link.Item3);

            // The write starts before any tag is present and stays pending until one is
            // discovered.
            var write = _app.Resolve<INfcListenerService>().WriteString(null, link.Item3, CancellationToken.None);
            // The tag offers only Ndef, and a discovery intent carrying it is passed to the
            // NFCForms service, which lets the pending write finish.
            var tag = new Tag(new[] { "android.nfc.tech.Ndef" }, null);
            ((CustomNfcForms)DependencyService.Get<INfcForms>()).OnNewIntent(null, new Intent(NfcAdapter.ActionNdefDiscovered).PutExtra(NfcAdapter.ExtraTag, tag));

            Assert.True(await write);
            // The tag's NDEF message bytes contain the link text.
            Assert.Contains("equipment?id=EQ-1", System.Text.Encoding.ASCII.GetString(tag.NdefMessage));
        }

        [Fact]
        public void Job34_AStatusFilterKeepsSitesAndDropsEquipmentOfOtherStates()
        {
            using (var controller = new Controller())
            {
                // Installation 1 is set to Installed and installation 2 to New, and the site added
                // below is also New.
                controller.Context.Execute("UPDATE Installation SET InstallationStatus = ? WHERE ID_Installation = 1", (int)InstallationStatus.Installed);
                controller.Context.Execute("UPDATE Installation SET InstallationStatus = ? WHERE ID_Installation = 2", (int)InstallationStatus.New);
                controller.Context.Insert(new Installation { ID_Installation = 3, InstallationName = "Plant room", FR_Kunde = 900, EquipmentType = InstallationType.Site, InstallationStatus = InstallationStatus.New });
            }

            // The filter asks for Installed only, but the result still keeps the New site 3 and
            // drops equipment 2, which is New.
            var installed = _app.Resolve<IInstallationManager>().GetInstallations(900, null, null, new SortingInfo(SortingFieldId.InstallationList_Name, SortingOrder.Ascending), null, new[] { InstallationStatus.Installed }, false, true);

            Assert.Equal(new[] { 1, 3 }, installed.Select(i => i.Id).OrderBy(id => id));
        }

        /// <summary>The view the navigation service puts on screen for the view model, bound to it.</summary>
        private void Show(ContentViewModel viewModel) =>
            _app.OnMainThread(() => _app.Container.ResolveViewFor(viewModel.GetType()).BindingContext = viewModel);

        /// <summary>
        /// Checks the condition up to 100 times, 50 ms apart, then asserts it once more, so it
        /// gives up after about five seconds.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }
    }
}
