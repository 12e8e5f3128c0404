/*
 * Exercises the customer manager, resolved from a container that holds the data-access and
 * business-logic modules. It runs against a reset test database that has only the Kunde and Ordre
 * tables. The tests cover a customer added from an office XML model and read back, customers known
 * only from fields on an order, an order's second-customer fields, and case-insensitive sorting of
 * a customer list.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Bll
{
    [Collection(TestDatabase.Collection)]
    public class CustomerManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// manager and freshly reset tables.
        /// </summary>
        private readonly ICustomerManager _manager;

        public CustomerManagerTests()
        {
            // The reset comes before the tables are created, so each test sees only the rows it
            // inserts itself.
            TestDatabase.StartEmpty();
            using (var controller = new Controller())
            {
                controller.Context.CreateTable<Kunde>();
                controller.Context.CreateTable<Ordre>();
            }
            var container = new UnityContainer();
            new DataAccessRegistration().InitializeModule(container);
            new NorbeVio.Bll.BusinessLogicRegistration().InitializeModule(container);
            _manager = container.Resolve<ICustomerManager>();
        }

        [Fact]
        public void CustomerSentFromTheOfficeComesBackWithItsAddressesAndContacts()
        {
            // Address takes positional arguments. The assertion below shows how they map: the
            // first string goes to Address, the second to Street, the third to Name, the fifth to
            // Postcode and the sixth to Town.
            _manager.AddCustomer(new CustomerXmlModel
            {
                CustomerId = 12,
                CustomerName = "Ola Nordmann",
                Addresses = new List<Address> { new Address(0, "Storgata", "5", "Lager", "", "0150", "Oslo", "", "", "NO", 0, 0) },
                Contacts = new List<Contact> { new Contact { Name = "Kari", Telephone = "22 22 22 22", Mobile = "900 00 000", Email = "kari@example.org" } }
            });

            // The customer was stored in the Kunde table, so reading it by id 12 is expected to
            // report that table as its origin.
            var customer = _manager.GetCustomer(12);

            Assert.Equal(CustomerOrigin.KundeTable, customer.Origin);
            // The last name is expected to be the second word of the two-word CustomerName.
            Assert.Equal("Nordmann", customer.LastName);
            var address = Assert.Single(customer.Addresses);
            Assert.Equal(("Storgata", "5", "Lager", "0150", "Oslo"), (address.Address, address.Street, address.Name, address.Postcode, address.Town));
            var contact = Assert.Single(customer.Contacts);
            Assert.Equal(("Kari", "kari@example.org"), (contact.Name, contact.Email));
        }

        [Fact]
        public void CustomerKnownOnlyFromAnOrderIsReadFromTheOrder()
        {
            using (var controller = new Controller())
            {
                // Only an Ordre row carries customer number 77, and no Kunde row exists for it.
                controller.Context.Insert(new Ordre { IdOrdre = 40, KundeNummer = 77, KundeNavn = "Firma AS", Adresse1 = "Kaigata 1" });
            }

            // With the order id given, the manager falls back to the order's customer fields. An
            // order holds no contacts, so the contact list comes back empty rather than null.
            var customer = _manager.GetCustomer(77, orderId: 40);

            Assert.Equal(CustomerOrigin.OrdreTable, customer.Origin);
            Assert.Equal(("Firma AS", "Kaigata 1"), (customer.CustomerName, customer.Address1));
            Assert.Empty(customer.Contacts);
        }

        [Fact]
        public void SecondCustomerOfAnOrderComesFromTheOrdersSecondCustomerFields()
        {
            using (var controller = new Controller())
            {
                // The main customer's name is also set, to show that the second customer is read
                // only from the C2_ fields. C2_Firmakunde = 1 is expected to read as a business
                // customer.
                controller.Context.Insert(new Ordre { IdOrdre = 41, KundeNavn = "Hoved AS", C2_KundeNavn = "Andre AS", C2_PostNr = "5003", C2_Firmakunde = 1 });
            }

            // The customer number is 0, so the order id alone picks the customer.
            var customer = _manager.GetCustomer2(0, 41);

            Assert.Equal(("Andre AS", "5003", true), (customer.CustomerName, customer.PostCode, customer.IsBusinessCustomer));
        }

        [Fact]
        public void CustomersAreSortedByNameIgnoringCaseInTheChosenDirection()
        {
            var customers = new[] { "beta", "Alfa", "Gamma" }
                .Select(name => new CustomerListItemModel(new VCustomerList { KundeNavn = name })).ToList();

            var sorted = _manager.SortCustomers(customers, new SortingInfo(SortingFieldId.CustomerList_Name, SortingOrder.Descending));

            // Compared without case, G > b > A. An ordinal compare would put lowercase "beta"
            // first in descending order, because 'b' sorts after 'G'.
            Assert.Equal(new[] { "Gamma", "beta", "Alfa" }, sorted.Select(c => c.CustomerName));
        }
    }
}
