namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Which documents a document list shows; MyDocuments is the department documents of the main menu.
    /// </summary>
    public enum DocumentUsageFilter
    {
        MyDocuments
    }
}
