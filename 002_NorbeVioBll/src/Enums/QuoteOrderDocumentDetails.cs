/*
 * Levels of document detail, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum QuoteOrderDocumentDetails
    {
        GrandTotal,
        TotalsAndGrandTotal,
        AllDetailsAndTotalsAndGrandTotal
    }
}
