namespace NorbeVio.Bll.Services.StoreList
{
    /// <summary>
    /// Store kinds the article query service reports in ArticleLocationModel.StoreType.
    /// </summary>
    public static class StoreType
    {
        public const int MainStore = 1;
        public const int Store = 2;
    }
}
