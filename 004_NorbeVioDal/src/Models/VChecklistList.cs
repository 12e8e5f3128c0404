/*
 * Maps rows of ChecklistListView, keyed by ID_SluttKontrollReg. Signature dates stay as stored
 * text, and two [Ignore] properties parse them into DateTime on each read.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
	[Table("ChecklistListView")]
	[SkipInit]
	public class VChecklistList
	{
		[Column("Ordrenummer")]
		public int OrdreNummer { get; set; }

		/// <summary>
		/// Combines the primary key with a column mapping, so sqlite-net identifies each row by
		/// ID_SluttKontrollReg.
		/// </summary>
		[PrimaryKey, Column("ID_Sluttkontrollreg")]
		public int ID_SluttKontrollReg { get; set; }

		[Column("FR_SluttkontrollType")]
		public int FR_SluttKontrollType { get; set; }

		public bool KanIkkeSlettes { get; set; }
		public bool Ferdig { get; set; }
		public string SluttRegNavn { get; set; }

		[Column("SignaturdatoKunde")]
		public string SignaturDatoKunde { get; set; }

		/// <summary>
		/// Parses SignaturDato, while ClientsSignatuteDate below parses SignaturDatoKunde; neither
		/// wrapper writes back.
		/// </summary>
		[Ignore]
		public DateTime SignatureDate => DateHelper.ConvertToSqlDate(SignaturDato);

		[Ignore]
		public DateTime ClientsSignatuteDate => DateHelper.ConvertToSqlDate(SignaturDatoKunde);

		[Column("Signaturdato")]
		public string SignaturDato { get; set; }
		public int KundeSignaturNoneReason { get; set; }
		public string KB1 { get; set; }
		public string KB2 { get; set; }
		/// <summary>
		/// Raw bytes from the view; they are not decoded here.
		/// </summary>
		public byte[] Fase { get; set; }
		[Column("SluttkontrollTypeNavn")]
		public string SluttKontrollTypeNavn { get; set; }
		public string Bunntekst { get; set; }
		public int Declaration { get; set; }
		public string Versjon { get; set; }
		public string CopyRight { get; set; }
		public int IdAns { get; set; }
		public int AnsattID { get; set; }
		public string AnsatteNavn { get; set; }
		public string ChecklistDisplayName { get; set; }
		public int FR_Installation { get; set; }
    }
}
