/*
 * SQLite row for a text entry attached to an order, with its date columns held as text. Ignore
 * wrappers convert those columns through DateHelper. Null text columns become empty strings at
 * construction, and again whenever the base repository inserts or updates the row.
 */
using System;
using NorbeVio.Dal.Core;
using SQLite;

namespace NorbeVio.Dal.Models
{
	public class Beskrivelse : NorbeVio.Dal.Interfaces.Base.ISetDefaultValuesWhenNull
	{
		[PrimaryKey]
		public int IdBeskr
		{
			get;
			set;
		}

		public int OrdreNummer
		{
			get;
			set;
		}

		[MaxLength(255)]
		public string Dato
		{
			get;
			set;
		}

		/// <summary>
		/// Not stored. Reading parses Dato, and writing replaces Dato with the value formatted by
		/// ConvertToSqlDateText, so this date is never held apart from Dato.
		/// </summary>
		[Ignore]
		public DateTime DatoDate
		{
			get { return DateHelper.ConvertToSqlDate(Dato); }
			set { this.Dato = DateHelper.ConvertToSqlDateText(value, false); }
		}

		/// <summary>
		/// Length limit of 4096 passed to sqlite-net for the entry text.
		/// </summary>
		[MaxLength(4096)]
		public string Tekst
		{
			get;
			set;
		}

		public int Intern
		{
			get;
			set;
		}

		public int FR_Ansatt
		{
			get;
			set;
		}

		public int Slettet
		{
			get;
			set;
		}

		[MaxLength(20)]
		public string KB1
		{
			get;
			set;
		}

		[MaxLength(20)]
		public string KB2
		{
			get;
			set;
		}

		[MaxLength(20)]
		public string Fase
		{
			get;
			set;
		}

		[MaxLength(255)]
		public string EndretDato
		{
			get;
			set;
		}

		/// <summary>
		/// Same conversion pair as DatoDate, applied to EndretDato.
		/// </summary>
		[Ignore]
		public DateTime EndretDatoDate
		{
			get { return DateHelper.ConvertToSqlDate(EndretDato); }
			set { this.EndretDato = DateHelper.ConvertToSqlDateText(value, false); }
		}

		public int InvoiceCostType
		{
			get;
			set;
		}

		public int FR_Installation
		{
			get;
			set;
		}

		public int FR_QuoteOrder
		{
			get;
			set;
		}

		public Beskrivelse()
		{
			this.SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if (this.Dato == null)
			{
				Dato = string.Empty;
			}

			if (this.Tekst == null)
            {
                Tekst = string.Empty;
            }

            if (this.KB1 == null)
            {
                KB1 = string.Empty;
            }

            if (this.KB2 == null)
            {
                KB2 = string.Empty;
            }

            if (this.Fase == null)
            {
                Fase = string.Empty;
            }

            if (this.EndretDato == null)
            {
                EndretDato = string.Empty;
            }
        }
    }
}
