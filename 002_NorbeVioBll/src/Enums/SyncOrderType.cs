namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// How a purchase order was sent (Bestilling.Sendemetode).
    /// </summary>
    public enum SyncOrderType
    {
        Parecompare = 3
    }
}
