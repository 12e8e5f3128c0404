namespace NorbeVio.Dal.Repository
{
    internal static class Constants
    {
        /// <summary>
        /// OfflineDocument.DataType values of the equipment history documents cached below a
        /// history list; the numbers are the history data types the server is asked for.
        /// </summary>
        internal enum DataType
        {
            HistoricalOrdersChecklistsData = 4,
            ServiceReportsLevel1Items = 5,
            HistoricalOrdersEquipmentTreeGrouping = 10,
            ServiceReportsLevel2Items = 11,
            ServiceReportsTree = 12
        }
    }
}
