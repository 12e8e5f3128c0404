namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Definition of a checklist type, including its signature texts and back-office identifiers.
    /// </summary>
    public class ChecklistType
    {
        public int ChecklistTypeID { get; set; }
        public string Name { get; set; }
        public int FK_DocumentType { get; set; }
        public string Description { get; set; }
        public string SignatureTextUser { get; set; }
        public string SignatureTextCustomer { get; set; }
        public string Version { get; set; }
        public string CopyRight { get; set; }
        public string Category { get; set; }
        public string Footer { get; set; }
        public string ChecklistGUID { get; set; }
        public string BackofficeID { get; set; }
    }
}
