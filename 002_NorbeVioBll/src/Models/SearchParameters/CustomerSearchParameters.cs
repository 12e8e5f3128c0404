/*
 * Carries the free text for a customer search; it is given at construction and can be changed
 * afterwards.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class CustomerSearchParameters
    {
        public string SearchText { get; set; }

        public CustomerSearchParameters(string searchText)
        {
            SearchText = searchText;
        }
    }
}
