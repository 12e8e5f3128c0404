/*
 * Maps an EquipmentHistory XML document that lists checklists into HistoryChecklist objects via
 * XmlSerializer. Unlike the data model, several SluttReg fields here are typed int or bool. The
 * three date elements are kept as strings and become DateTime only when the computed properties
 * are read, through DateHelper.ConvertToSqlDate. HasData is true only when at least one Checklist
 * element was parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorbeVio.Dal.Core;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory {
	[XmlRoot(ElementName = "EquipmentHistory")]
	public class ChecklistListHistoryModel : BaseHistoryModel {
		[XmlElement(ElementName = "ID_Installation")]
		public string ID_Installation { get; set; }

		[XmlElement (ElementName = "Report_ChecklistTypeID")]
		public string Report_ChecklistTypeID { get; set; }

		[XmlElement(ElementName = "DataReturnType")]
		public string DataReturnType { get; set; }

		[XmlArray("Checklists")]
		[XmlArrayItem("Checklist", IsNullable = false)]
		public List<HistoryChecklist> Checklists { get; set; }

		/// <summary>
		/// XmlRoot here applies only when HistoryChecklist is serialized alone; inside the parent,
		/// the XmlArrayItem name Checklist is used.
		/// </summary>
		[XmlRoot(ElementName = "Checklist")]
		public class HistoryChecklist {
			[XmlElement(ElementName = "SluttReg.OrdreNummer")]
			public int SluttRegOrdreNummer { get; set; }

			/// <summary>
			/// These int and bool elements must hold numeric or xs:boolean text (true, false, 1 or
			/// 0, case-sensitive). Anything else, including an empty element, makes Deserialize
			/// throw.
			/// </summary>
			[XmlElement(ElementName = "SluttReg.ID_Sluttkontrollreg")]
			public int SluttRegID_Sluttkontrollreg { get; set; }

			[XmlElement(ElementName = "SluttReg.FR_Sluttkontrolltype")]
			public int SluttRegFR_Sluttkontrolltype { get; set; }

			[XmlElement(ElementName = "SluttReg.KanIkkeSlettes")]
			public bool SluttRegKanIkkeSlettes { get; set; }

			[XmlElement(ElementName = "SluttReg.KundeSignaturNoneReason")]
			public int SluttRegKundeSignaturNoneReason { get; set; }

			[XmlElement(ElementName = "SluttkontrollTypeNavn")]
			public string SluttkontrollTypeNavn { get; set; }

			[XmlElement(ElementName = "SluttkontrollType.Bunntekst")]
			public string SluttkontrollTypeBunntekst { get; set; }

			/// <summary>
			/// Declaration is int here but string in the data model, so the same element must be
			/// numeric when read through this class.
			/// </summary>
			[XmlElement(ElementName = "Declaration")]
			public int Declaration { get; set; }

			[XmlElement(ElementName = "Versjon")]
			public string Versjon { get; set; }

			[XmlElement(ElementName = "CopyRight")]
			public string CopyRight { get; set; }
			[XmlElement(ElementName = "ChecklistDisplayName")]
			public string ChecklistDisplayName { get; set; }
			[XmlElement(ElementName = "OrderBackofficeID")]
			public string OrderBackofficeID { get; set; }
			[XmlElement(ElementName = "OrderCustomerName")]
			public string OrderCustomerName { get; set; }
			/// <summary>
			/// As a string, any text is accepted at deserialization; ChecklistDateValue does the
			/// DateTime conversion later.
			/// </summary>
			[XmlElement(ElementName = "ChecklistDate")]
			public string ChecklistDate { get; set; }
			/// <summary>
			/// SluttReg.Ferdig is a bool here, so its text must be true, false, 1 or 0.
			/// </summary>
			[XmlElement(ElementName = "SluttReg.Ferdig")]
			public bool SluttRegFerdig { get; set; }

			[XmlElement(ElementName = "SluttRegNavn")]
			public string SluttRegNavn { get; set; }

			[XmlElement(ElementName = "SluttReg.KB1")]
			public string SluttRegKB1 { get; set; }

			[XmlElement(ElementName = "SluttReg.KB2")]
			public string SluttRegKB2 { get; set; }

			[XmlElement(ElementName = "SluttReg.Fase")]
			public string SluttRegFase { get; set; }


			[XmlElement(ElementName = "Ansatte.IdAns")]
			public string AnsatteIdAns { get; set; }

			[XmlElement(ElementName = "AnsattID")]
			public string AnsattID { get; set; }

			[XmlElement(ElementName = "AnsatteNavn")]
			public string AnsatteNavn { get; set; }

			[XmlElement(ElementName = "SluttReg.SignaturDato")]
			public string SluttRegSignaturDato { get; set; }

			[XmlElement(ElementName = "SluttReg.SignaturDatoKunde")]
			public string SluttRegSignaturDatoKunde { get; set; }

			/// <summary>
			/// These are recomputed through DateHelper on every read, so any conversion error
			/// surfaces where the property is read, not during Deserialize.
			/// </summary>
			[XmlIgnore]
			public DateTime SignatureDate => DateHelper.ConvertToSqlDate(SluttRegSignaturDato);

			[XmlIgnore]
			public DateTime ClientsSignatuteDate => DateHelper.ConvertToSqlDate(SluttRegSignaturDatoKunde);

			[XmlIgnore]
			public DateTime ChecklistDateValue => DateHelper.ConvertToSqlDate(ChecklistDate);
		}
		/// <summary>
		/// A null or empty Checklists gives false.
		/// </summary>
		[XmlIgnore]
		public override bool HasData => Checklists != null && Checklists.Any();
	}
}
