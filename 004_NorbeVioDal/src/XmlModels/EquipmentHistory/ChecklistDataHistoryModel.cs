/*
 * Maps an EquipmentHistory XML document to typed objects through XmlSerializer. Root fields come
 * first, then a Checklists wrapper of Checklist elements, and each of those holds a ChecklistItems
 * wrapper of ChecklistItem elements. Error state comes from the inherited ErrorMessage, and
 * HasData reports whether any checklist was parsed. Three models in this folder use
 * EquipmentHistory as the root name, so the XML does not choose the class; the type handed to
 * XmlSerializer does. Dotted names such as SluttReg.OrdreNummer are legal XML but not legal C#,
 * hence the explicit ElementName mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Parser;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class ChecklistDataHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "ID_Installation")]
        public string ID_Installation { get; set; }

        [XmlElement(ElementName = "ID_ChecklistType")]
        public string ID_ChecklistType { get; set; }

        /// <summary>
        /// DataReturnType is kept as raw text, and nothing in this class interprets it.
        /// </summary>
        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        /// <summary>
        /// When the Checklists element is absent the list can stay null, and then HasData returns
        /// false.
        /// </summary>
        [XmlArray("Checklists")]
        [XmlArrayItem("Checklist", IsNullable = false)]
        public List<Checklist> Checklists { get; set; }


        /// <summary>
        /// XmlRoot on a nested class takes effect only when that class is serialized on its own;
        /// inside the parent, the XmlArrayItem name Checklist sets the element name.
        /// </summary>
        [XmlRoot(ElementName = "Checklist")]
        public class Checklist
        {
            /// <summary>
            /// int elements are parsed with XmlConvert. An empty or non-numeric
            /// SluttReg.OrdreNummer makes Deserialize throw InvalidOperationException, while a
            /// missing element leaves 0.
            /// </summary>
            [XmlElement(ElementName = "SluttReg.OrdreNummer")]
            public int SluttRegOrdreNummer { get; set; }

            [XmlElement(ElementName = "SluttReg.ID_Sluttkontrollreg")]
            private string SluttRegID_Sluttkontrollreg { get; set; }

            [XmlElement(ElementName = "SluttReg.FR_Sluttkontrolltype")]
            private string SluttRegFR_Sluttkontrolltype { get; set; }

            [XmlElement(ElementName = "SluttReg.KanIkkeSlettes")]
            private string SluttRegKanIkkeSlettes { get; set; }

            [XmlElement(ElementName = "SluttReg.Ferdig")]
            private string SluttRegFerdig { get; set; }

            [XmlElement(ElementName = "SluttRegNavn")]
            public string SluttRegNavn { get; set; }

            [XmlElement(ElementName = "SluttReg.KundeSignaturNoneReason")]
            private string SluttRegKundeSignaturNoneReason { get; set; }

            [XmlElement(ElementName = "SluttReg.KB1")]
            private string SluttRegKB1 { get; set; }

            [XmlElement(ElementName = "SluttReg.KB2")]
            private string SluttRegKB2 { get; set; }

            [XmlElement(ElementName = "SluttReg.Fase")]
            private string SluttRegFase { get; set; }

            [XmlElement(ElementName = "SluttkontrollTypeNavn")]
            public string SluttkontrollTypeNavn { get; set; }

            [XmlElement(ElementName = "SluttkontrollType.Bunntekst")]
            private string SluttkontrollTypeBunntekst { get; set; }

            [XmlElement(ElementName = "Declaration")]
            public string Declaration { get; set; }

            [XmlElement(ElementName = "FR_Dokumenttype")]
            public string FR_Dokumenttype { get; set; }

            [XmlElement(ElementName = "Versjon")]
            public string Versjon { get; set; }

            [XmlElement(ElementName = "CopyRight")]
            public string CopyRight { get; set; }

            [XmlElement(ElementName = "Ansatte.IdAns")]
            private string AnsatteIdAns { get; set; }

            [XmlElement(ElementName = "AnsattID")]
            public string AnsattID { get; set; }

            [XmlElement(ElementName = "AnsatteNavn")]
            public string AnsatteNavn { get; set; }
            [XmlElement(ElementName = "ChecklistDisplayName")]
            public string ChecklistDisplayName { get; set; }
            [XmlElement(ElementName = "OrderBackofficeID")]
            public string OrderBackofficeID { get; set; }
            [XmlElement(ElementName = "OrderCustomerName")]
            public string OrderCustomerName { get; set; }
            /// <summary>
            /// DateTime is parsed as xs:dateTime in the form yyyy-MM-ddTHH:mm:ss. An empty or
            /// differently formatted ChecklistDate throws during deserialization, whereas the list
            /// model keeps this same element as a string.
            /// </summary>
            [XmlElement(ElementName = "ChecklistDate")]
            public DateTime ChecklistDate { get; set; }


            /// <summary>
            /// When the ChecklistItems element is absent this list stays null, so check it before
            /// iterating.
            /// </summary>
            [XmlArray("ChecklistItems")]
            [XmlArrayItem("ChecklistItem", IsNullable = false)]
            public List<ChecklistItem> ChecklistItems { get; set; }
        }

        [XmlRoot(ElementName = "ChecklistItem")]
        public class ChecklistItem
        {
            [XmlElement(ElementName = "Id")]
            public int Id { get; set; }

            [XmlElement(ElementName = "Pos")]
            public int Pos { get; set; }

            [XmlElement(ElementName = "State")]
            public string State { get; set; }

            [XmlElement(ElementName = "Info")]
            public string Info { get; set; }

            [XmlElement(ElementName = "Text")]
            public string Text { get; set; }

            /// <summary>
            /// Datatype, Level, IntNumber, ShowTime and ActivateSubitemsValue follow the same int
            /// rule: a missing element gives 0, and empty or non-numeric text throws.
            /// </summary>
            [XmlElement(ElementName = "Datatype")]
            public int Datatype { get; set; }

            [XmlElement(ElementName = "Unit")]
            public string Unit { get; set; }

            [XmlElement(ElementName = "Level")]
            public int Level { get; set; }

            [XmlElement(ElementName = "IntNumber")]
            public int IntNumber { get; set; }

            [XmlElement(ElementName = "ShowTime")]
            public int ShowTime { get; set; }

            [XmlElement(ElementName = "ActivateSubitemsValue")]
            public int ActivateSubitemsValue { get; set; }


            /// <summary>
            /// This value is recomputed on every read and never cached: each access calls
            /// MeasuringInfoParser.Parse on the current Info, so a loop that reads it repeatedly
            /// parses again each time. XmlIgnore keeps it out of serialization.
            /// </summary>
            [XmlIgnore]
            public MeassuringInfo MeassuringInfo => MeasuringInfoParser.Parse(Info);
        }

        /// <summary>
        /// A null or empty Checklists gives false.
        /// </summary>
        [XmlIgnore]
        public override bool HasData => Checklists?.Any() == true;
    }
}
