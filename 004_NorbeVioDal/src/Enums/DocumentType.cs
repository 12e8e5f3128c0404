namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// Values are explicit and stored, so add new types at the end instead of renumbering.
    /// </summary>
    public enum DocumentType
    {
        Other = 0,

        Picture = 1,

        Sound = 2,

        Word = 3,

        Excel = 4,

        HTML = 5,

        PDF = 6,

        AVI = 7,

        Folder = 8,

        Eurolink = 9,

        CircuitList = 10,

        Plugin = 11,

        Masterlink = 12,

        URL = 13,
        EquipmentSketch = 14,
        Sketch = 15,
        Quote = 16,
        Order = 17,
        InvoiceProperty = 18,
        QuickCompanyInvoice = 19,
        Template = 20,
        // A checklist kept as a document; it opens read-only, as its checklist's content.
        Checklist = 21,
        QuickPropertyInvoice = 22,
        Pdf = PDF
    }
}
