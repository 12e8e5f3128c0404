namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of a store change row (SyncLagerEndring.Type).
    /// </summary>
    public enum StoreChangeType
    {
        Purchase = 1
    }
}
