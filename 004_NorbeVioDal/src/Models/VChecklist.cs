/*
 * Maps rows of ChecklistView through sqlite-net, combining order, checklist registration and item
 * fields in one flat record. Date is derived from the State text and is not stored.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
	/// <summary>
	/// Table names the view. No property is marked [PrimaryKey], so rows come from queries rather
	/// than key lookups.
	/// </summary>
	[Table("ChecklistView")]
	[SkipInit]
	public class VChecklist
	{
		/// <summary>
		/// Column attributes here fix the stored spelling, for example Ordrenummer for OrdreNummer.
		/// </summary>
		[Column("Ordrenummer")]
		public int OrdreNummer { get; set; }

		public int ID_ChecklistItem { get; set; }

		[Column("ID_Sluttkontrollreg")]
		public int ID_SluttKontrollReg { get; set; }
		public int Id { get; set; }
		public string State { get; set; }

		/// <summary>
		/// Parses State on every read, so it follows any reassignment of State.
		/// </summary>
		[Ignore]
		public DateTime Date => DateHelper.ConvertToSqlDate(State);

		public string Info { get; set; }

		[Column("FR_SluttkontrollType")]
		public int FR_SluttKontrollType { get; set; }

		public int Pos { get; set; }

		public ChecklistItemType Datatype { get; set; }
		public string Tekst { get; set; }
		public bool Utskrift { get; set; }
		public bool MaaFyllesUt { get; set; }
		public bool SjekkMateriell { get; set; }
		public bool TilleggMaaFyllesUt { get; set; }
		public bool FyllesUtForst { get; set; }
		public bool BeskrivelseKreves { get; set; }
		public bool MaaleverdiKreves { get; set; }
		public bool IkkeSkrivIkkeAktuelt { get; set; }
		public string Instruks { get; set; }
		public string Enhet { get; set; }
		public string Gruppenavn { get; set; }
		public long InstruksBildeSize { get; set; }
		public string InstruksBildeFiltype { get; set; }
		public int Nivaa { get; set; }
		public double NumMin { get; set; }
		public double NumMax { get; set; }
		public int NumHeltall { get; set; }
		public int DatoKlokkeslett { get; set; }
		public int ListevalgKreves { get; set; }
		/// <summary>
		/// Raw bytes mapped from the view; they are not decoded here.
		/// </summary>
		public byte[] Liste { get; set; }
		public int AktiverGruppeRespons { get; set; }
		public int DependencyID { get; set; }
		public string InstruksBildeFile { get; set; }
	}
}
