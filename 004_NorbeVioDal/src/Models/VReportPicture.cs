/*
 * Describes one row of ReportPictureView: a stored document's name, path, comment, bytes and
 * dates. sqlite-net reads the order and checklist ids from FR_ columns renamed through [Column].
 * The [Ignore] properties convert the DocDate and LastWriteTime strings to DateTime on each read.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [Table("ReportPictureView")]
    public class VReportPicture
    {
        /// <summary>
        /// Recomputed from DocDate on every access; DataMember gives it the raw field's name for
        /// serializers honoring it.
        /// </summary>
        [Ignore]
        [DataMember(Name = "DocDate")]
        public DateTime DocDateTime => DateHelper.ConvertToSqlDate(DocDate);

        [Ignore]
        [DataMember(Name = "LastWriteTime")]
        public DateTime LastWriteDateTime => DateHelper.ConvertToSqlDate(LastWriteTime);

        /// <summary>
        /// [XmlIgnore] keeps the id and the two foreign-key values out of XML output.
        /// </summary>
        [XmlIgnore]
        public int IdDocument { get; set; }

        [XmlIgnore]
        [Column("FR_Ordre")]
        public int OrderId { get; set; }

        [XmlIgnore]
        [Column("FR_Sluttkontroll")]
        public int ChecklistId { get; set; }

        public string Name { get; set; }
        public string FilePath { get; set; }

        [XmlIgnore]
        public string DocDate { get; set; }

        public string Comment { get; set; }
        public byte[] Content { get; set; }

        [XmlIgnore]
        public string LastWriteTime { get; set; }

        public bool Changed { get; set; }
    }
}
