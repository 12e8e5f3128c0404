/*
 * Maps a customer row that keeps contacts, addresses and installations as byte-array blobs beside
 * the flat address and contact columns. The constructor gives every string an empty value and
 * every blob a zero-length array. SetAddresses and SetContacts flatten domain objects into string
 * rows, hand them to BlobParser and replace the stored blob each time. Installations has no such
 * helper and must be assigned directly.
 */
namespace NorbeVio.Dal.Models
{
	using System.Collections.Generic;
	using System.Linq;
	using NorbeVio.Core.Helpers;
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	/// <inheritdoc cref="ISetDefaultValuesWhenNull" />
	public class Kunde : ISetDefaultValuesWhenNull
	{
		public Kunde()
		{
			SetDefaultValuesWhenNull();
		}

		/// <inheritdoc />
		public void SetDefaultValuesWhenNull()
		{
			if (KundeNavn == null)
			{
				KundeNavn = string.Empty;
			}

			if (Kontakt == null)
			{
				Kontakt = string.Empty;
			}

			if (Adresse1 == null)
			{
				Adresse1 = string.Empty;
			}

			if (Adresse2 == null)
			{
				Adresse2 = string.Empty;
			}

			if (Postnr == null)
			{
				Postnr = string.Empty;
			}

			if (Poststed == null)
			{
				Poststed = string.Empty;
			}

			if (Telefon1 == null)
			{
				Telefon1 = string.Empty;
			}

			if (Telefon2 == null)
			{
				Telefon2 = string.Empty;
			}

			if (Kategori == null)
			{
				Kategori = string.Empty;
			}

			if (IdBaksystem == null)
			{
				IdBaksystem = string.Empty;
			}

			if (Gatenummer == null)
			{
				Gatenummer = string.Empty;
			}

			if (Dummy == null)
			{
				Dummy = string.Empty;
			}

			if (Kommentar == null)
			{
				Kommentar = string.Empty;
			}

			if (ePostAdresse == null)
			{
				ePostAdresse = string.Empty;
			}

			if (AdresseNavn == null)
			{
				AdresseNavn = string.Empty;
			}

			if (Orgnummer == null)
			{
				Orgnummer = string.Empty;
			}

			if (Adresse3 == null)
			{
				Adresse3 = string.Empty;
			}

			if(Adresse4 == null)
			{
				Adresse4 = string.Empty;
			}

			if(Land == null)
			{
				Land = string.Empty;
			}

			// The blobs get zero-length arrays rather than null, so code reading Contacts,
			// Addresses or Installations can check Length instead of testing for null.
			if (Contacts == null)
			{
				Contacts = new byte[0];
			}

			if (Addresses == null)
			{
				Addresses = new byte[0];
			}

			if (Installations == null)
			{
				Installations = new byte[0];
			}
		}

		[PrimaryKey]
		public int KundeNummer { get; set; }

		/// <summary>
		/// MaxLength is read by the SQLite mapper for the column definition. The property itself
		/// accepts longer strings.
		/// </summary>
		[MaxLength(40)]
		public string KundeNavn { get; set; }

		public string Kontakt { get; set; }

		public string Adresse1 { get; set; }

		public string Adresse2 { get; set; }

		public string Postnr { get; set; }

		public string Poststed { get; set; }

		public string Telefon1 { get; set; }

		public string Telefon2 { get; set; }

		public string Kategori { get; set; }

		public string IdBaksystem { get; set; }

		public string Gatenummer { get; set; }

		public string Dummy { get; set; }

		public string Kommentar { get; set; }

		public string ePostAdresse { get; set; }

		public int Latitude { get; set; }

		public int Longitude { get; set; }

		[MaxLength(60)]
		public string AdresseNavn { get; set; }

		[MaxLength(50)]
		public string Orgnummer { get; set; }

		public bool Firmakunde { get; set; }

		public byte[] Contacts { get; set; }

		/// <summary>
		/// Each address becomes an eleven-string row, and the element order is the layout stored in
		/// the blob, so reordering it changes how stored blobs must be read. The last two entries
		/// come from this customer's own Latitude and Longitude, not from the address. With
		/// Latitude 59 and Longitude 10, every row ends with "59","10". A null sequence makes
		/// Select throw. An empty sequence still passes an empty array to SaveArrayToBlob.
		/// </summary>
		public void SetAddresses(IEnumerable<Address> addresses)
		{
			var stringAddresses = addresses.Select(address =>
					new[]
					{
						address.Address1,
						address.StreetNumber,
						address.AddressName,
						address.Address2,
						address.PostalNumber,
						address.PostalPlace,
						address.Address3,
						address.Address4,
						address.CountryCode,
						Latitude.ToString(),
						Longitude.ToString()
					})
				.ToArray();

			Addresses = BlobParser.SaveArrayToBlob(stringAddresses, true);
		}

		public byte[] Addresses { get; set; }

		/// <summary>
		/// Each contact becomes a four-string row of name, telephone, mobile and email, in that
		/// order, and the resulting blob replaces Contacts entirely.
		/// </summary>
		public void SetContacts(IEnumerable<Contact> contacts)
		{
			var stringContacts = contacts.Select(contact =>
				new[]
				{
					contact.Name,
					contact.Telephone,
					contact.Mobile,
					contact.Email
				}).ToArray();

			Contacts = BlobParser.SaveArrayToBlob(stringContacts, true);
		}

		public byte[] Installations { get; set; }

		public string Adresse3 { get; set; }

		public string Adresse4 { get; set; }

		public string Land { get; set; }
	}
}
