/*
 * Mirrors the customer columns of Kunde plus a Slettet field. It has no MaxLength hints, no Dummy
 * column and no blob-building helpers, so its three byte arrays must be filled by assignment.
 * Construction defaults every string to empty and every blob to a zero-length array.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class KundeOppd : ISetDefaultValuesWhenNull
	{
		public KundeOppd()
		{
			SetDefaultValuesWhenNull();
		}

		/// <summary>
		/// Only null members change, so values already set survive a second call. Byte arrays get
		/// new byte[0] rather than null, so readers can test Length.
		/// </summary>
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

			if (Adresse4 == null)
			{
				Adresse4 = string.Empty;
			}

			if(Land == null)
			{
				Land = string.Empty;
			}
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

		/// <summary>
		/// This key has no AutoIncrement, so the row takes whatever customer number the caller
		/// assigns, and a second insert with the same number conflicts with the existing row.
		/// </summary>
		[PrimaryKey]
		public int KundeNummer { get; set; }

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

		/// <summary>
		/// Slettet is an int, while Firmakunde is a bool, and nothing in this class sets or reads
		/// Slettet.
		/// </summary>
		public int Slettet { get; set; }

		public string Gatenummer { get; set; }

		public string Kommentar { get; set; }

		public string ePostAdresse { get; set; }

		public int Latitude { get; set; }

		public int Longitude { get; set; }

		public string AdresseNavn { get; set; }

		public string Orgnummer { get; set; }

		public bool Firmakunde { get; set; }
		public byte[] Contacts { get; set; }
		public byte[] Addresses { get; set; }
		public byte[] Installations { get; set; }
		public string Adresse3 { get; set; }
		public string Adresse4 { get; set; }
		public string Land { get; set; }
	}
}
