namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Fixed ids of the order-list category filter's own entries.
    /// </summary>
    public enum SearchCategoryStandartModelId
    {
        All = 0
    }
}
