/*
 * Holds search text and the field to match it against; SearchField offers Id, Name, SerialNo or
 * All.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class InstallationSearchParameters
    {
        public string SearchText { get; set; }
        public SearchField SearchIn { get; set; }

        public enum SearchField
        {
            Id,
            Name,
            SerialNo,
            All
        }
    }
}
