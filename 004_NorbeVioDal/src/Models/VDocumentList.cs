/*
 * Maps rows of DocumentListView, keyed by IdDocument. The document date stays as text, and
 * DocDateTime parses it on demand.
 */
using System.Diagnostics;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [Table("DocumentListView")]
    [SkipInit]
    [DebuggerDisplay("{IdDocument} - {Name}")]
    public class VDocumentList
    {
        [PrimaryKey]
        public int IdDocument { get; set; }

        public int FR_Ordre { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string FilePath { get; set; }
        public string DocDate { get; set; }

        /// <summary>
        /// Parses DocDate on each read; it has no setter, so DocDate stays the only stored form.
        /// </summary>
        [Ignore]
        public System.DateTime DocDateTime => DateHelper.ConvertToSqlDate(DocDate);

        public DocumentType DocType { get; set; }
        public string KB1 { get; set; }
        public string KB2 { get; set; }
        public string Fase { get; set; }
        public long FileSize { get; set; }
        public string LastWriteTime { get; set; }
        public bool SignedChecklist { get; set; }
        public string AnsattID { get; set; }
        public string AnsNavn { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Nullable, so a NULL in the view stays null instead of becoming false.
        /// </summary>
        public bool? Finished { get; set; }
        public string ChecklistDisplayName { get; set; }

        public int FR_QuoteOrder { get; set; }
        public int FR_Sluttkontroll { get; set; }
        public int FR_Ansatt { get; set; }
    }
}
