/*
 * Carries a document's id and name together with the order identifiers it is tied to, and it has
 * no SQLite attributes. The constructor replaces null strings with empty ones through
 * SetDefaultValuesWhenNull, while the integer ids start at zero.
 */
namespace NorbeVio.Dal.Models
{
    using Dal.Interfaces.Base;

    public class DocumentWithMissingFile : ISetDefaultValuesWhenNull
    {
        public int DocumentID { get; set; }
        public string DocumentName { get; set; }
        public string OrderBackofficeID { get; set; }
        public int OrderHandymanID { get; set; }

        #region Constructors

        public DocumentWithMissingFile()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (DocumentName == null) DocumentName = string.Empty;
            if (OrderBackofficeID == null) OrderBackofficeID = string.Empty;
        }
    }
}
