/*
 * Tests the customer screens: the customer list, the office search through a faked sync manager,
 * the call and email actions, the customer wizard, editing an order's customer, adding a main
 * contact, and picking a GPS work location for an order. The constructor seeds customers 1001 and
 * 1002 and order 5101, which belongs to customer 1001. Navigations do not open the next screen on
 * their own. A test reads the recorded call from _screen.Navigation, initializes the next view
 * model itself with that call's Context, and returns results by passing the recorded ScreenResult
 * to ReactivateAsync. Results are checked through the managers resolved from the container, or
 * through rows read with a new Controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ContactEdit;
using NorbeVio.Content.Contacts;
using NorbeVio.Content.Contacts.ContactList;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Content.Customers;
using NorbeVio.Content.Customers.CustomerList;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.Interfaces;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using NorbeVio.Wizards.CustomerWizard;
using NorbeVio.Wizards.CustomerWizard.Steps;
using Xunit;

namespace NorbeVio.Tests.Jobs.Customers
{
    /// <summary>
    /// Jobs 41 to 46: customers, their contacts and the order's work location.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class CustomerJobTests : System.IDisposable
    {
        /// <summary>
        /// The canned office reply holds a single company customer with id 2001, so the picker
        /// offers exactly one item.
        /// </summary>
        private const string OfficeReply =
            "<Customers><Customer><CustomerId>2001</CustomerId><CustomerName>Kontor Kunde AS</CustomerName>" +
            "<CustomerNo>K2001</CustomerNo><Address1>Fjordveien 9</Address1><PostalCode>4006</PostalCode><PostalArea>Stavanger</PostalArea>" +
            "<Company>true</Company></Customer></Customers>";

        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public CustomerJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                // This customer has two phone numbers, which makes Job42 ask which one to call,
                // and its phone text and back-system id are what two of the search rows find.
                controller.Context.Insert(new Kunde { KundeNummer = 1001, IdBaksystem = "K1001", KundeNavn = "Hansen Bygg AS", Adresse1 = "Storgata 1", Postnr = "0150", Poststed = "Oslo", Telefon1 = "22 11 22 11", Telefon2 = "900 11 222", Firmakunde = true });
                // This customer has an email address and no contacts, which is the case Job42's
                // email test runs.
                controller.Context.Insert(new Kunde { KundeNummer = 1002, IdBaksystem = "K1002", KundeNavn = "Per Olsen", Adresse1 = "Kaigata 3", Postnr = "5003", Poststed = "Bergen", ePostAdresse = "per@example.org" });
                // The order refers to customer 1001 by number and back-system id, so the customer
                // screen opened from the order shows that customer.
                controller.Context.Insert(new Ordre { IdOrdre = 5101, Ordrenummer = "5101", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNummer = 1001, KundeNavn = "Hansen Bygg AS", KundeIdBaksystem = "K1001", Firmakunde = true, Hovedeier = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// The `as` cast yields null for any other model type, so a wrong type fails at the first
        /// property access.
        /// </summary>
        private OrderModel Order(int id) => _app.Resolve<IOrderManager>().GetOrderModel(id) as OrderModel;

        /// <summary>
        /// The list opens without navigation data.
        /// </summary>
        private Task<CustomerListViewModel> OpenListAsync() => _app.InitializeAsync<CustomerListViewModel, NullContext>();

        /// <summary>
        /// Only FindCustomerAsync returns the given result and every other call on the fake returns
        /// null; tests set it up before opening the list.
        /// </summary>
        private void OfficeAnswers(SyncResult result) =>
            JobHelpers.Fake<ISyncManager>(_app, (method, args) => method == nameof(ISyncManager.FindCustomerAsync) ? result : null);

        [Fact]
        public async Task Job41_ListShowsTheCustomersAndTapOpensTheCustomer()
        {
            var list = await OpenListAsync();

            // The list order is not part of the check, so the ids are sorted before comparing.
            Assert.Equal(new[] { 1001, 1002 }, list.Items.Select(i => i.CustomerId).OrderBy(i => i).ToArray());
            await list.ItemTappedCommand.ExecuteAwaitable(list.Items.First(i => i.CustomerId == 1002));

            // The tap navigates, and the last recorded call carries the target view model type and
            // the customer in its context.
            Assert.Equal(typeof(CustomerMainViewModel), _screen.Navigation.Last.ViewModel);
            Assert.Equal("Per Olsen", ((CustomerMainViewModel.NavigationData)_screen.Navigation.Last.Context).Customer.CustomerName);
        }

        [Fact]
        public async Task Job41_OfficeSearchOffersTheOfficesCustomersAndKeepsThePickedOne()
        {
            OfficeAnswers(new SyncResult(SyncResultEnum.Success, OfficeReply));
            var list = await OpenListAsync();

            // The cast to the concrete search bar reaches the office search command.
            await ((CustomCommand)((CustomerListSearchBarViewModel)list.SearchBarVM).SearchInTheOfficeCommand).ExecuteAwaitable(null);

            Assert.Equal(typeof(CustomerPickerViewModel), _screen.Navigation.Last.ViewModel);
            // The picker is initialized by hand with the context the search navigated with.
            var picker = await _app.InitializeAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(
                (CustomerPickerViewModel.NavigationData)_screen.Navigation.Last.Context);
            var offered = Assert.Single(picker.Items);
            await picker.ItemTappedCommand.ExecuteAwaitable(offered);

            // Tapping the offered customer stores it locally, so the manager finds id 2001, and
            // the picker navigates back with that customer as its result.
            Assert.Equal("Kontor Kunde AS", _app.Resolve<ICustomerManager>().GetCustomer(2001).CustomerName);
            Assert.Equal(2001, ((CustomerPickerViewModel.ScreenResult)_screen.Navigation.Last.Context).Customer.Id);
        }

        [Fact]
        public async Task Job41_FailedOfficeSearchTellsTheUser()
        {
            // A failed connection comes with no reply body.
            OfficeAnswers(new SyncResult(SyncResultEnum.ConnectionFailed));
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenListAsync();

            await ((CustomCommand)((CustomerListSearchBarViewModel)list.SearchBarVM).SearchInTheOfficeCommand).ExecuteAwaitable(null);

            // The message must match the formatted error text of an equal result, and no picker is
            // ever opened.
            Assert.Contains(dialogs.Shown, d => d.Method == "ShowMessage" && (string)d.Args[0] == new SyncResult(SyncResultEnum.ConnectionFailed).GetFormattedErrorText());
            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(CustomerPickerViewModel));
        }

        /// <summary>
        /// Each row is a search text and the one customer id it must match: a town typed in a
        /// different case, a back-system id, and part of a phone number.
        /// </summary>
        [Theory]
        [InlineData("bergen", 1002)]
        [InlineData("K1001", 1001)]
        [InlineData("22 11", 1001)]
        public void Job41_SearchFindsCustomersByPlaceNumberOrPhoneWhateverTheCase(string text, int expected)
        {
            var found = _app.Resolve<ICustomerManager>().GetCustomerList(
                new SortingInfo(SortingFieldId.CustomerList_Name, SortingOrder.Ascending), new NorbeVio.Bll.Models.SearchParameters.CustomerSearchParameters(text), false);

            Assert.Equal(expected, Assert.Single(found).CustomerId);
        }

        [Fact]
        public async Task Job42_CallingACustomerWithTwoNumbersAsksWhichOne()
        {
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await OpenListAsync();

            // The list's menu handler is called directly with the call item, as the item's popup
            // menu would call it.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.CustomerListItemCall), list.Items.First(i => i.CustomerId == 1001));
            // The test waits before checking so the popup has time to be shown and recorded.
            await Task.Delay(200);

            var picker = Assert.Single(dialogs.Shown, d => d.ViewModel == typeof(ItemPickerPopupViewModel));
            var parameters = (ItemPickerParams)picker.Args[0];
            Assert.Equal(SharedStrings.CustomerList_SelectPhoneNumber, parameters.Label);
            // There are two items, one for each of the customer's two phone numbers.
            Assert.Equal(2, parameters.ItemsCount);
        }

        [Fact]
        public async Task Job42_EmailFromTheListWorksForACustomerWithoutContacts()
        {
            var list = await OpenListAsync();

            // There is no assert, so the test passes as long as the email action does not throw
            // for a customer without contacts.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.CustomerListItemSendEmail), list.Items.First(i => i.CustomerId == 1002));
        }

        [Fact]
        public async Task Job43_NewCustomerFromThePickerComesBackFromTheWizard()
        {
            var picker = await _app.InitializeAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(new CustomerPickerViewModel.NavigationData());
            await ((CustomCommand)picker.AddNewCommand).ExecuteAwaitable(null);

            // The last recorded call that names a view model is taken, skipping calls recorded
            // without one.
            var step = _screen.Navigation.Calls.Last(c => c.ViewModel != null);
            Assert.Equal(typeof(CustomerWizardMainStepViewModel), step.ViewModel);
            var wizard = (CustomerWizardController)step.Context;
            var mainStep = await _app.InitializeAsync<CustomerWizardMainStepViewModel, CustomerWizardController>(wizard);
            mainStep.CustomerMainUc.IsBusinessCustomer = true;
            mainStep.CustomerMainUc.Name.Value = "Ny Kunde AS";
            mainStep.CustomerMainUc.Email = "post@nykunde.no";
            // SaveDataToContext runs before Save so the wizard holds the values entered on the
            // step.
            mainStep.SaveDataToContext();
            await wizard.Save();

            // Save ends in NavigateBackAsync, and that call's context holds the new customer.
            var result = (CustomerWizardController.ScreenResult)_screen.Navigation.Calls.Last(c => c.Method == "NavigateBackAsync").Context;
            Assert.Equal(("Ny Kunde AS", "post@nykunde.no", true), (result.Customer.CustomerName, result.Customer.CustomerEmail, result.Customer.IsBusinessCustomer));
            // Passing the wizard result back makes the picker navigate back with the same customer
            // instance, which Assert.Same checks.
            await picker.ReactivateAsync(result);
            Assert.Same(result.Customer, ((CustomerPickerViewModel.ScreenResult)_screen.Navigation.Last.Context).Customer);
        }

        [Fact]
        public async Task Job44_OrderCustomerEmailEditedOnTheCustomerScreenIsSavedToTheOrder()
        {
            var menu = await _app.InitializeAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(5101));
            await menu.MenuItemTappedCommand.ExecuteAwaitable(new MenuItemViewModel(MenuItemModelId.OrderMenuCustomer));

            Assert.Equal(typeof(CustomerMainViewModel), _screen.Navigation.Last.ViewModel);
            var customer = await _app.InitializeAsync<CustomerMainViewModel, CustomerMainViewModel.NavigationData>((CustomerMainViewModel.NavigationData)_screen.Navigation.Last.Context);
            // CustomerNumber shows the back-system id, not the numeric customer number.
            Assert.Equal(("Hansen Bygg AS", "K1001"), (customer.Name, customer.CustomerNumber));
            customer.Email = "faktura@hansenbygg.no";
            // The back command writes the edited email into the order before navigating back.
            await ((CustomCommand)customer.NavigationBarVM.BackCommand).ExecuteAwaitable(null);

            Assert.Equal("faktura@hansenbygg.no", Order(5101).Email);
            Assert.Equal("NavigateBackAsync", _screen.Navigation.Last.Method);
        }

        [Fact]
        public async Task Job45_NewMainContactIsWrittenToTheOrder()
        {
            // The contact list is scoped to order 5101.
            var contacts = await _app.InitializeAsync<ContactListViewModel, ContactListViewModelBase.NavigationData>(ContactListViewModelBase.NavigationData.FromOrder(5101));
            // The add button shows while the order has no main contact and is hidden once one
            // exists, as the last assert checks.
            Assert.True(contacts.IsAddButtonVisible);
            await ((CustomCommand)contacts.AddNewContactCommand).ExecuteAwaitable(null);

            // The edit screen is initialized with the context the add command navigated with.
            var edit = await _app.InitializeAsync<ContactEditViewModel, ContactEditViewModel.NavigationData>((ContactEditViewModel.NavigationData)_screen.Navigation.Last.Context);
            Assert.True(edit.FormIsEditable);
            edit.Name = "Kari Hansen";
            edit.Phone = "22 33 44 55";
            edit.Email = "kari@hansenbygg.no";
            await ((CustomCommand)edit.SubmitCommand).ExecuteAwaitable(null);
            // The edit screen's result is handed back to the list, as a back navigation would hand
            // it back.
            await contacts.ReactivateAsync((ContactEditViewModel.ScreenResult)_screen.Navigation.Last.Context);

            using (var controller = new Controller())
            {
                var row = controller.Context.Find<Ordre>(5101);
                // The new contact's name, phone and email go into the order row's Kontakt,
                // Telefon1 and ePostAdresse.
                Assert.Equal(("Kari Hansen", "22 33 44 55", "kari@hansenbygg.no"), (row.Kontakt, row.Telefon1, row.ePostAdresse));
            }
            Assert.Contains(contacts.Items, c => c.Model.Name == "Kari Hansen");
            Assert.False(contacts.IsAddButtonVisible);
        }

        [Fact]
        public async Task Job46_PickedGpsAddressBecomesTheOrdersWorkLocation()
        {
            var location = await _app.InitializeAsync<OrderWorkLocationViewModel, OrderWorkLocationViewModel.NavigationData>(OrderWorkLocationViewModel.NavigationData.FromOrder(5101));

            // Setting the selected item is enough to update the order; no command runs after it.
            location.SelectedLocationItem = new PickerItemModel(0, "Storgata 7, 0150 Oslo", new GeoPositionAddressInfo
            {
                Position = new Xamarin.Forms.GoogleMaps.Position(59.9139, 10.7522),
                Address = "Storgata", Street = "7", Postcode = "0150", Town = "Oslo", CountryCode = "NO"
            });

            var order = Order(5101);
            // The address parts map one to one: Address, Street, Postcode and Town become the
            // order's work location fields.
            Assert.Equal(("Storgata", "7", "0150", "Oslo"), (order.WorkLocationAddress, order.WorkLocationStreet, order.WorkLocationPostalCode, order.WorkLocationTown));
            // The latitude is only checked to be non-zero.
            Assert.NotEqual(0, order.WorkLocationLatitude);
            Assert.True(location.CoordinatesVisible);
        }
    }
}
