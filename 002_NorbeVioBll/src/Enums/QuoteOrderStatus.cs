namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Quote is 0, so a new record defaults to the Quote status.
    /// </summary>
    public enum QuoteOrderStatus
    {
        /* DO NOT CHANGE THE ORDER OF (WITH EXISTING VALUES) OR VALUES! */
        Quote,
        Accepted,
        Rejected,
        Sent,
        New = Quote
    }
}
