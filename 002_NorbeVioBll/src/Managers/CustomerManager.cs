using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.ModelMappings;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Customers come from the customer table, or, for customers known only through an order, an
    /// equipment or the customer list view, from those rows.
    /// </summary>
    public class CustomerManager : ICustomerManager
    {
        private readonly ICustomerRepository _customerRepository;
        private readonly ICustomerListViewRepository _customerListViewRepository;
        private readonly ICustomerListNoEquipmentsViewRepository _customerListNoEquipmentsViewRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        private readonly IInstallationRepository _installationRepository;
        private readonly ISettingsManager _settingsManager;

        public CustomerManager(ICustomerRepository customerRepository,
            ICustomerListViewRepository customerListViewRepository,
            ICustomerListNoEquipmentsViewRepository customerListNoEquipmentsViewRepository,
            IOrderRepository orderRepository,
            IQuoteOrderRepository quoteOrderRepository,
            IInstallationRepository installationRepository,
            ISettingsManager settingsManager)
        {
            _customerRepository = customerRepository;
            _customerListViewRepository = customerListViewRepository;
            _customerListNoEquipmentsViewRepository = customerListNoEquipmentsViewRepository;
            _orderRepository = orderRepository;
            _quoteOrderRepository = quoteOrderRepository;
            _installationRepository = installationRepository;
            _settingsManager = settingsManager;
        }

        public IEnumerable<CustomerListItemModel> GetCustomerList(SortingInfo sortingInfo, CustomerSearchParameters searchParams, bool useCustomerViewNoEquipments)
        {
            var predicate = BuildWhereExpression(searchParams);
            var orderBy = BuildSortingExpressions(sortingInfo);
            // The no-equipment view needs expressions typed on its own row type, so the filter and
            // sort expressions built over VCustomerList are rebuilt for VCustomerListNoEquipments.
            // A null filter stays null, meaning no filtering.
            VCustomerList[] rows = useCustomerViewNoEquipments
                ? _customerListNoEquipmentsViewRepository.Get(predicate == null ? null : Convert<VCustomerListNoEquipments>(predicate), orderBy.Select(o => new OrderByExpression<VCustomerListNoEquipments>(Convert<VCustomerListNoEquipments, object>(o.Expression), o.Ascending)))
                : _customerListViewRepository.Get(predicate, orderBy);
            // Only the contacts are taken from the parsed blobs here. The parsed addresses are
            // discarded.
            return rows.Select(row => new CustomerListItemModel(row) { Contacts = WithLists(new Customer(), row.ToKunde()).Contacts }).ToList();
        }

        /// <summary>
        /// Sources are tried in a fixed order: customer table, order, quote, installation, list
        /// view. The first hit wins, and a zero id skips that source. Returns null when nothing
        /// matches.
        /// </summary>
        public Customer GetCustomer(int customerId, int installationId = 0, int orderId = 0, int quoteId = 0, int getByID = 0)
        {
            Customer customer = null;
            if (customerId != 0)
            {
                customer = FromKunde(_customerRepository.GetCustomer(customerId), CustomerOrigin.KundeTable);
            }
            if (customer == null && orderId != 0)
            {
                var order = _orderRepository.FindById(orderId);
                if (order != null)
                {
                    // A null Kunde is passed, so a customer taken from an order has empty address
                    // and contact lists.
                    customer = WithLists(new Customer(order) { Origin = CustomerOrigin.OrdreTable }, null);
                }
            }
            if (customer == null && quoteId != 0)
            {
                var quote = _quoteOrderRepository.FindById(quoteId);
                if (quote != null)
                {
                    // A customer found through a quote is also marked as OrdreTable.
                    customer = WithLists(new Customer(quote) { Origin = CustomerOrigin.OrdreTable }, null);
                }
            }
            if (customer == null && installationId != 0)
            {
                var installation = _installationRepository.FindById(installationId);
                if (installation != null)
                {
                    customer = FromKunde(installation.ToKunde(), CustomerOrigin.InstallationTable);
                }
            }
            if (customer == null && getByID != 0)
            {
                var row = _customerListViewRepository.FirstOrDefault(c => c.GetById == getByID);
                if (row != null)
                {
                    customer = FromKunde(row.ToKunde(), CustomerOrigin.CustomerListView);
                }
            }
            if (customer != null)
            {
                // GetByID is stamped only on a customer that was found, whatever source it came
                // from.
                customer.GetByID = getByID;
            }
            return customer;
        }

        /// <summary>
        /// The order's second customer: the customer row when it exists, else the order's C2 fields.
        /// </summary>
        public Customer GetCustomer2(int customerId, int orderId)
        {
            var customer = customerId != 0 ? FromKunde(_customerRepository.GetCustomer(customerId), CustomerOrigin.KundeTable) : null;
            // A customerId with no matching row still falls through to the order's fields. With
            // orderId zero the result is null.
            if (customer != null || orderId == 0)
            {
                return customer;
            }
            var order = _orderRepository.FindById(orderId);
            if (order == null)
            {
                return null;
            }
            // KundeNumber keeps the passed customerId even though no customer row was found for
            // it.
            var kunde = new Kunde
            {
                KundeNummer = customerId,
                IdBaksystem = order.C2_KundeIdBaksystem,
                KundeNavn = order.C2_KundeNavn ?? string.Empty,
                Kommentar = order.C2_KundeKommentar,
                Orgnummer = order.C2_OrgNummer,
                Kontakt = order.C2_Kontakt,
                Telefon1 = order.C2_Telefon1,
                Telefon2 = order.C2_Telefon2,
                ePostAdresse = order.C2_ePostAdresse,
                AdresseNavn = order.C2_AdresseNavn,
                Adresse1 = order.C2_Adresse1,
                Gatenummer = order.C2_Gatenummer,
                Adresse2 = order.C2_Adresse2,
                Postnr = order.C2_PostNr,
                Poststed = order.C2_Poststed,
                Adresse3 = order.C2_Adresse3,
                Adresse4 = order.C2_Adresse4,
                Land = order.C2_Land,
                Latitude = order.C2_Latitude,
                Longitude = order.C2_Longitude,
                Kategori = order.C2_KundeKategori,
                Firmakunde = order.C2_Firmakunde != 0
            };
            return FromKunde(kunde, CustomerOrigin.OrdreTable);
        }

        /// <summary>
        /// Stores the customer sent from the office; an existing row with the same number is
        /// replaced.
        /// </summary>
        public void AddCustomer(CustomerXmlModel customerXml)
        {
            var kunde = customerXml.ToKunde();
            // The match is on KundeNummer alone. Sending the same number twice updates the row
            // rather than adding a second one.
            if (_customerRepository.GetCustomer(kunde.KundeNummer) != null)
            {
                _customerRepository.Update(kunde);
            }
            else
            {
                _customerRepository.Create(kunde);
            }
        }

        public int GetCustomerCountForList(bool useCustomerViewNoEquipments)
        {
            return useCustomerViewNoEquipments ? _customerListNoEquipmentsViewRepository.Count() : _customerListViewRepository.Count();
        }

        public int GetCustomerCount()
        {
            return _customerRepository.Count();
        }

        public IEnumerable<CustomerListItemModel> SortCustomers(IEnumerable<CustomerListItemModel> entities, SortingInfo sortingInfo)
        {
            // Any sorting order other than Ascending sorts descending.
            var ascending = SortingOrder.Ascending.Equals(sortingInfo.SortingOrder);
            Func<CustomerListItemModel, string> key;
            switch (sortingInfo.SortingId)
            {
                case SortingFieldId.CustomerList_CustomerNumber:
                    key = c => c.CustomerIdBaksystem;
                    break;
                case SortingFieldId.CustomerList_Address:
                    // Falls back to Address1 when SortAddress1 is null. Comparison is
                    // case-insensitive in the current culture.
                    key = c => c.SortAddress1 ?? c.Address1;
                    break;
                default:
                    key = c => c.CustomerName;
                    break;
            }
            return ascending
                ? entities.OrderBy(key, StringComparer.CurrentCultureIgnoreCase).ToList()
                : entities.OrderByDescending(key, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public Task DeleteAllCustomer()
        {
            return _customerRepository.DeleteAll();
        }

        /// <summary>
        /// Without the equipment module the list is read from the view that has no equipment
        /// column.
        /// </summary>
        public bool UseCustomerViewNoEquipments()
        {
            // The no-equipment view is used whenever the LicenseService flag is not set.
            return !_settingsManager.GetSettings().LisensInfo.HasFlag(LicenseInfo.LicenseService);
        }

        public CustomerListItemModel GetCustomerForList(int customerId)
        {
            // Unlike GetCustomerList, no contact blob is parsed here.
            var row = _customerListViewRepository.FirstOrDefault(c => c.KundeNummer == customerId);
            return row != null ? new CustomerListItemModel(row) : null;
        }

        private static Customer FromKunde(Kunde kunde, CustomerOrigin origin)
        {
            // Returning null for a missing Kunde lets GetCustomer go on to its next source.
            return kunde == null ? null : WithLists(new Customer(kunde) { Origin = origin }, kunde);
        }

        /// <summary>
        /// Reads the address and contact blobs in the row layout Kunde.SetAddresses and
        /// Kunde.SetContacts write.
        /// </summary>
        private static Customer WithLists(Customer customer, Kunde kunde)
        {
            customer.Addresses = new List<AddressModel>();
            customer.Contacts = new List<ContactModel>();
            // Rows with fewer than 9 fields are skipped. Fields 9 and 10 are optional ints, and a
            // missing or unparsable value becomes 0. Ids count only the kept rows, so a blob with
            // rows of 9, 5 and 11 fields gives addresses 1 and 2.
            if (kunde?.Addresses != null && kunde.Addresses.Length > 0)
            {
                long id = 0;
                foreach (var row in BlobParser.ParseBlob(kunde.Addresses).Where(r => r != null && r.Length >= 9))
                {
                    customer.Addresses.Add(new AddressModel(new Address(++id, row[0], row[1], row[2], row[3], row[4], row[5], row[6], row[7], row[8],
                        row.Length > 9 && int.TryParse(row[9], out var latitude) ? latitude : 0,
                        row.Length > 10 && int.TryParse(row[10], out var longitude) ? longitude : 0)));
                }
            }
            if (kunde?.Contacts != null && kunde.Contacts.Length > 0)
            {
                long id = 0;
                // Contacts need at least 4 fields, and any extra fields are ignored.
                foreach (var row in BlobParser.ParseBlob(kunde.Contacts).Where(r => r != null && r.Length >= 4))
                {
                    customer.Contacts.Add(new ContactModel(new Contact { Id = ++id, Name = row[0], Telephone = row[1], Mobile = row[2], Email = row[3] }));
                }
            }
            return customer;
        }

        private static Expression<Func<VCustomerList, bool>> BuildWhereExpression(CustomerSearchParameters searchParams)
        {
            // Blank or whitespace-only text gives a null predicate, so every row is returned.
            var text = searchParams?.SearchText?.Trim().ToLower();
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // The text is already lower-cased, and the postcode and phone fields are matched
            // without ToLower.
            return c => c.KundeNavn.ToLower().Contains(text) || c.IdBaksystem.ToLower().Contains(text) || c.Adresse1.ToLower().Contains(text)
                || c.PostSted.ToLower().Contains(text) || c.PostNr.Contains(text) || c.Telefon1.Contains(text) || c.Telefon2.Contains(text);
        }

        private static List<OrderByExpression<VCustomerList>> BuildSortingExpressions(SortingInfo sortingInfo)
        {
            var ascending = SortingOrder.Ascending.Equals(sortingInfo.SortingOrder);
            var orderBy = new List<OrderByExpression<VCustomerList>>();
            // An unrecognised SortingId leaves the list empty, so the repository applies no
            // ordering.
            switch (sortingInfo.SortingId)
            {
                case SortingFieldId.CustomerList_CustomerNumber:
                    orderBy.Add(new OrderByExpression<VCustomerList>(c => c.SortCustomerNumber, ascending));
                    break;
                case SortingFieldId.CustomerList_Address:
                    // Address sorting uses SortAddress1 first and SortAddress2 as the tie-breaker,
                    // in the same direction.
                    orderBy.Add(new OrderByExpression<VCustomerList>(c => c.SortAddress1, ascending));
                    orderBy.Add(new OrderByExpression<VCustomerList>(c => c.SortAddress2, ascending));
                    break;
                case SortingFieldId.CustomerList_Name:
                    orderBy.Add(new OrderByExpression<VCustomerList>(c => c.KundeNavn, ascending));
                    break;
            }
            return orderBy;
        }

        private static Expression<Func<T, bool>> Convert<T>(Expression<Func<VCustomerList, bool>> expression) where T : VCustomerList
        {
            return Convert<T, bool>(expression);
        }

        /// <summary>
        /// This only works because T derives from VCustomerList, so member accesses in the body
        /// stay valid on T.
        /// </summary>
        private static Expression<Func<T, TResult>> Convert<T, TResult>(Expression<Func<VCustomerList, TResult>> expression) where T : VCustomerList
        {
            // The new parameter keeps the old name. Only the type changes.
            var parameter = Expression.Parameter(typeof(T), expression.Parameters[0].Name);
            var body = new ParameterReplacer(expression.Parameters[0], parameter).Visit(expression.Body);
            return Expression.Lambda<Func<T, TResult>>(body, parameter);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // This is a reference match, so only the lambda's own parameter instance is
                // swapped.
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
