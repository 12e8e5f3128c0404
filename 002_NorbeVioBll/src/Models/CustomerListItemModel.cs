/*
 * Presents one customer row for lists by wrapping a VCustomerList. Every scalar property reads
 * through to that entity on each access, so it shows the entity's current values. One constructor
 * builds a new entity from a parsed XML customer and turns its contact and address lists into
 * models. The other wraps an existing view row and leaves Contacts and Addresses null. Address is
 * recomputed through TextFormatters.FormatAddress on every read.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Bll.Models
{
	public class CustomerListItemModel
	{
		#region Properties

		private VCustomerList Entity { get; }

		public string CustomerIdBaksystem { get { return Entity.IdBaksystem; } }
		public int CustomerId { get { return Entity.KundeNummer; } }
		public string CustomerName { get { return Entity.KundeNavn; } }
		public string AddressName { get { return Entity.AdresseNavn; } }
		public string Address1 { get { return Entity.Adresse1; } }
		public string Address2 { get { return Entity.Adresse2; } }
		public string Address3 { get { return Entity.Adresse3; } }
		public string Address4 { get { return Entity.Adresse4; } }
		public string PostalNumber { get { return Entity.PostNr; } }
		public string PostalPlace { get { return Entity.PostSted; } }
		public string StreetNumber { get { return Entity.GateNummer; } }
		public bool EquipmentExists { get { return Entity.EquipmentExists; } }
		public string Address { get { return this.CalcAddress(Entity); } }
		public string Telephone1 { get { return Entity.Telefon1; } }
		public string Telephone2 { get { return Entity.Telefon2; } }
		public string EmailAddress { get { return Entity.ePostAdresse; } }
		public int Latitude { get { return Entity.Latitude; } }
		public int Longitude { get { return Entity.Longitude; } }

		public IEnumerable<ContactModel> Contacts { get; set; }
		public IEnumerable<AddressModel> Addresses { get; set;}
		public string Comment { get { return Entity.Kommentar; } }

		public string SortAddress1 { get { return Entity.SortAddress1; } }
		public int FromOrder { get { return Entity.FromOrder; } }
		public int GetById { get { return Entity.GetById; } }

		#endregion
		#region Constructor

		public CustomerListItemModel(CustomerXmlModel customerXml)
		{
			// Copies the XML fields into a fresh row. VatNumber and Country are not carried over,
			// and SortAddress1, FromOrder, GetById and EquipmentExists keep their defaults for
			// XML-based items.
			Entity = new VCustomerList
			{
				IdBaksystem = customerXml.CustomerIdBaksystem,
				KundeNummer = customerXml.CustomerId,
				KundeNavn = customerXml.CustomerName,
				AdresseNavn = customerXml.AddressName,
				Adresse1 = customerXml.Address1,
				Adresse2 = customerXml.Address2,
				Adresse3 = customerXml.Address3,
				Adresse4 = customerXml.Address4,
				PostNr = customerXml.PostalCode,
				PostSted = customerXml.PostalPlace,
				GateNummer = customerXml.StreetNumber,
				Longitude = customerXml.Longitude,
				Latitude = customerXml.Latitude,
				Firmakunde = customerXml.Company,
				Kontakt = customerXml.ContactName,
				Telefon1 = customerXml.Telephone1,
				Telefon2 = customerXml.Telephone2,
				ePostAdresse = customerXml.Email,
				Kommentar = customerXml.Comment
			};

			// An absent or empty list leaves Addresses null rather than empty, so readers must
			// check for null.
			if (customerXml.Addresses != null && customerXml.Addresses.Any())
			{
				// Select is lazy: each enumeration of Addresses builds new AddressModel objects
				// from the XML list, so object identity is not stable across enumerations.
				this.Addresses = customerXml.Addresses.Select(address => new AddressModel(address));
			}

			if (customerXml.Contacts != null && customerXml.Contacts.Any())
			{
				this.Contacts = customerXml.Contacts.Select(contact => new ContactModel(contact));
			}
		}

		public CustomerListItemModel(VCustomerList customer)
		{
			this.Entity = customer;
		}

		private string CalcAddress(VCustomerList customer)
		{
			// The argument order does not follow the field numbering: the street number comes
			// right after Adresse1, and Adresse4 comes after the town. The four flags (true,
			// false, true, true) differ from those DeliveryAddress passes.
			return TextFormatters.FormatAddress(customer.AdresseNavn, customer.Adresse1, customer.GateNummer, customer.Adresse2, customer.Adresse3, customer.PostNr, customer.PostSted, customer.Adresse4, true, false, true, true);
		}

		#endregion
	}
}
