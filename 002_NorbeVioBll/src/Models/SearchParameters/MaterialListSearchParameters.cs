/*
 * Search text and three flags for a material list search, all plain settable values that start as
 * null or false.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class MaterialListSearchParameters
    {
        public string SearchText { get; set; }
        public bool ZeroQuantityOnly { get; set; }
        public bool HideMovedEntries { get; set; }
        public bool DisplayUnfinishedPlannedQuantity { get; set; }
    }
}
