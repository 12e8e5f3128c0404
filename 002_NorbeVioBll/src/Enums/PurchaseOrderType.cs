namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of a purchase order (Bestilling.Bestilling).
    /// </summary>
    public enum PurchaseOrderType
    {
        NotestedMaterials = 1,
        ArchivedData = 2
    }
}
