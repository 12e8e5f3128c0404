/*
 * Distinguishes order, personal and historical documents in a document list.
 */
namespace NorbeVio.Bll.Models
{
    public enum DocumentListItemModelType
    {
        OrderDocument,
        PersonalDocument,
        HistoricalDocument
    }
}
