/*
 * Describes, for XmlSerializer, an EquipmentHistory XML reply holding an installation id, a
 * return-type string and a Documents wrapper of Document entries. Each entry is read into a nested
 * HistoryDocument, and HasData then reports whether any entry arrived.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class DocumentListHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "ID_Installation")]
        public string ID_Installation { get; set; }
        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }
        /// <summary>
        /// Each Document child of the Documents wrapper becomes one HistoryDocument. With
        /// IsNullable set to false, a null list item is left out when serializing rather than
        /// written as a nil element.
        /// </summary>
        [XmlArray("Documents")]
        [XmlArrayItem("Document", IsNullable = false)]
        public List<HistoryDocument> Documents { get; set; }

        /// <summary>
        /// Gives false when the Documents wrapper was missing and the list is null; an empty wrapper
        /// gives an empty list and false.
        /// </summary>
        public override bool HasData => Documents != null && Documents.Any();

        [XmlRoot(ElementName = "Document")]
        public class HistoryDocument
        {
            [XmlElement(ElementName = "DocumentID")]
            public int DocumentID { get; set; }
            [XmlElement(ElementName = "Name")]
            public string Name { get; set; }
            [XmlElement(ElementName = "Description")]
            public string Description { get; set; }
            [XmlElement(ElementName = "Filename")]
            public string Filename { get; set; }
            [XmlElement(ElementName = "FileExtension")]
            public string FileExtension { get; set; }
            /// <summary>
            /// A missing FileSize element leaves 0, while text that is not a whole number makes
            /// deserialization throw.
            /// </summary>
            [XmlElement(ElementName = "FileSize")]
            public int FileSize { get; set; }
            [XmlElement(ElementName = "FilePath")]
            public string FilePath { get; set; }
        }
    }
}
