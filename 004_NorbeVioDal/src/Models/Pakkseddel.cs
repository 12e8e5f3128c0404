/*
 * Maps an order row with recipient, supplier and reference fields, and stores its two dates as
 * strings. Date and RequestDate are unmapped wrappers that convert through DateHelper to and from
 * LevDato and BestilltDato, so the database only sees the string columns. The constructor empties
 * all fourteen string fields, including both date strings.
 */
namespace NorbeVio.Dal.Models
{
	using System;
	using NorbeVio.Dal.Core;
	using NorbeVio.Dal.Enums;
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class Pakkseddel : ISetDefaultValuesWhenNull
	{
		public Pakkseddel()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if(Navn == null)
			{
				Navn = string.Empty;
			}

			if(BestilltDato == null)
			{
				BestilltDato = string.Empty;
			}

			if(LevGrossist == null)
			{
				LevGrossist = string.Empty;
			}

			if(LevNavn == null)
			{
				LevNavn = string.Empty;
			}

			if(LevAdr1 == null)
			{
				LevAdr1 = string.Empty;
			}

			if(LevPostNr == null)
			{
				LevPostNr = string.Empty;
			}

			if(LevPostSted == null)
			{
				LevPostSted = string.Empty;
			}

			if(LevMerkes == null)
			{
				LevMerkes = string.Empty;
			}

			if(GrossistProsjekt == null)
			{
				GrossistProsjekt = string.Empty;
			}

			if(Referanse == null)
			{
				Referanse = string.Empty;
			}

			if(UnikID == null)
			{
				UnikID = string.Empty;
			}
			if(LevDato == null)
			{
				LevDato = string.Empty;
			}
			if(TransportMelding == null)
			{
				TransportMelding = string.Empty;
			}
			if(LevAdr2 == null)
			{
				LevAdr2 = string.Empty;
			}
		}

		/// <summary>
		/// Ignore keeps this property out of the table. Each get parses LevDato again and each set
		/// overwrites it, so the string stays the single stored value. On a fresh object the getter
		/// parses an empty string, and the result depends on DateHelper.
		/// </summary>
		[Ignore]
		public DateTime Date
		{
			get
			{
				return DateHelper.GetDateTime(LevDato);
			}

			set
			{
				LevDato = DateHelper.GetDbDateTimeString(value, false);
			}
		}

		/// <summary>
		/// Works the same way against BestilltDato, passing the same false flag when formatting.
		/// </summary>
		[Ignore]
		public DateTime RequestDate
		{
			get
			{
				return DateHelper.GetDateTime(BestilltDato);
			}

			set
			{
				BestilltDato = DateHelper.GetDbDateTimeString(value, false);
			}
		}

		[PrimaryKey]
		public int IdBestilling { get; set; }

		public string Navn { get; set; }

		public int IdOrdre { get; set; }

		public int Saksbehandler { get; set; }

		public int Sendt { get; set; }

		public int SendeMetode { get; set; }

		public MottattInfo AlleMottatt { get; set; }

		public string BestilltDato { get; set; }

		public int FraBehovMedOrdre { get; set; }

		public string LevGrossist { get; set; }

		public string LevNavn { get; set; }

		public string LevAdr1 { get; set; }

		public string LevPostNr { get; set; }

		public string LevPostSted { get; set; }

		public string LevMerkes { get; set; }

		public string GrossistProsjekt { get; set; }

		public string Referanse { get; set; }

		public string UnikID { get; set; }

		/// <summary>
		/// Direct uses are marked obsolete in favour of Date, which writes the string through
		/// DateHelper. This class still uses LevDato itself for defaulting and conversion.
		/// </summary>
		[Obsolete("Use Date")]
		public string LevDato { get; set; }

		public int PakkseddelMottatt { get; set; }

		public string TransportMelding { get; set; }

		public string LevAdr2 { get; set; }
	}
}
