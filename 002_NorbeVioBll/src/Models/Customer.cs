/*
 * Builds a business-layer customer by copying fields from one of three sources: a stored customer
 * record, an order, or a quote. Each constructor keeps its source in a private property. Each one
 * ends by splitting CustomerName into FirstName and LastName, so CustomerName must already be set
 * and non-null at that point. The sources fill different subsets: only the customer record sets
 * coordinates, the business flag and IsMainCustomer, and only the customer record and the order
 * set Id and BackofficeId. The parameterless constructor leaves everything at default values.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Dal;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
	public class Customer
	{
		#region Properties

		private Kunde CustomerEntity { get; }
		private Ordre OrderEntity { get; }
		private QuoteOrder QuoteEntity { get; }

		public int Id { get; set; }
		public string CustomerName { get; set; }
		public string CompanyNumber { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string CustomerEmail { get; set; }
		public string ContactName { get; set; }
		public string ContactPhone { get; set; }
		public string ContactMobile { get; set; }
		public string ContactEmail { get; set; }
		public List<AddressModel> Addresses { get; set; }
		public List<ContactModel> Contacts { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string Address3 { get; set; }
		public string Address4 { get; set; }
		public string AddressName { get; set; }
		public string PostCode { get; set; }
		public string Street { get; set; }
		public string Town { get; set; }
		public string CountryCode { get; set; }
		public string Comment { get; set; }
		public string BackofficeId { get; set; }
		public int Longitude { get; set; }
		public int Latitude { get; set; }
		public bool IsMainCustomer { get; set; }
		public bool IsBusinessCustomer { get; set; }

		/// <summary>
		/// Not assigned by any constructor here; it stays 0 unless a caller sets it.
		/// </summary>
		public int GetByID { get; set; }
		/// <summary>
		/// Also left at its default by every constructor here.
		/// </summary>
		public CustomerOrigin Origin { get; set; }

		#endregion
		#region Constructor

		public Customer(Kunde kunde)
		{
			Id = kunde.KundeNummer;
			CustomerEntity = kunde;
			CustomerName = CustomerEntity.KundeNavn;
			CompanyNumber = CustomerEntity.Orgnummer;
			CustomerEmail = CustomerEntity.ePostAdresse;
			ContactName = CustomerEntity.Kontakt;
			ContactPhone = CustomerEntity.Telefon1;
			ContactMobile = CustomerEntity.Telefon2;
			Address1 = CustomerEntity.Adresse1;
			Address2 = CustomerEntity.Adresse2;
			Address3 = CustomerEntity.Adresse3;
			Address4 = CustomerEntity.Adresse4;
			AddressName = CustomerEntity.AdresseNavn;
			PostCode = CustomerEntity.Postnr;
			Town = CustomerEntity.Poststed;
			CountryCode = CustomerEntity.Land;
			Street = CustomerEntity.Gatenummer;
			Latitude = CustomerEntity.Latitude;
			Longitude = CustomerEntity.Longitude;
			BackofficeId = CustomerEntity.IdBaksystem;
			Comment = CustomerEntity.Kommentar;
			IsBusinessCustomer = CustomerEntity.Firmakunde;
			// Only this constructor sets the flag; customers built from an order or a quote keep
			// false.
			IsMainCustomer = true;
			SplitCustomerName();
		}

		public Customer(Ordre ordre)
		{
			OrderEntity = ordre;
			Id = OrderEntity.KundeNummer;
			BackofficeId = OrderEntity.KundeIdBaksystem;
			CustomerName = OrderEntity.KundeNavn;
			CompanyNumber = OrderEntity.OrgNummer;
			CustomerEmail = OrderEntity.ePostAdresse;
			ContactName = OrderEntity.Kontakt;
			ContactPhone = OrderEntity.Telefon1;
			ContactMobile = OrderEntity.Telefon2;
			// Only the order and quote constructors fill ContactEmail.
			ContactEmail = OrderEntity.ContactEmail;
			Address1 = OrderEntity.Adresse1;
			Address2 = OrderEntity.Adresse2;
			Address3 = OrderEntity.Adresse3;
			Address4 = OrderEntity.Adresse4;
			AddressName = OrderEntity.AdresseNavn;
			PostCode = OrderEntity.Postnr;
			Town = OrderEntity.Poststed;
			CountryCode = OrderEntity.Land;
			Street = OrderEntity.GateNummer;
			Comment = OrderEntity.KundeKommentar;
			SplitCustomerName();
		}

		public Customer(QuoteOrder quote)
		{
			// Id and BackofficeId are not set from a quote, so Id stays 0.
			QuoteEntity = quote;
			CustomerName = QuoteEntity.CustomerName;
			CompanyNumber = QuoteEntity.CustomerCompanyNo;
			CustomerEmail = QuoteEntity.RecipientEmail;
			ContactName = QuoteEntity.RecipientName;
			ContactPhone = QuoteEntity.RecipientPhone;
			// The quote has a single recipient phone, which is used for both phone and mobile.
			ContactMobile = QuoteEntity.RecipientPhone;
			ContactEmail = QuoteEntity.RecipientEmail;
			Address1 = QuoteEntity.CustomerAddress1;
			Address2 = QuoteEntity.CustomerAddress2;
			Address3 = QuoteEntity.CustomerAddress3;
			Address4 = QuoteEntity.CustomerAddress4;
			AddressName = QuoteEntity.CustomerAddressName;
			PostCode = QuoteEntity.CustomerPostcode;
			Town = QuoteEntity.CustomerTown;
			CountryCode = QuoteEntity.CustomerCountry;
			Street = QuoteEntity.CustomerStreetNo;
			SplitCustomerName();
		}

		public Customer()
		{

		}
		#endregion

		/// <summary>
		/// Splits at the last space so multi-word first names stay together: "Alpha Beta Gamma" has
		/// its last space at index 10, giving FirstName "Alpha Beta" and LastName "Gamma". A name
		/// with no space, or whose last space is the first or final character (" Alpha" or "Alpha
		/// "), goes whole into LastName with an empty FirstName.
		/// </summary>
		private void SplitCustomerName()
		{
			int judgePos = CustomerName.LastIndexOf(' ');
			if (judgePos != -1 && judgePos > 0 && judgePos < CustomerName.Length - 1)
			{
				FirstName = CustomerName.Substring(0, judgePos);
				LastName = CustomerName.Substring(judgePos + 1);
			}
			else
			{
				FirstName = "";
				LastName = CustomerName;
			}
		}
	}
}
