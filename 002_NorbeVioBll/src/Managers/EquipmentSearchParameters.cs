/*
 * Holds the free-text equipment search string, set by the constructor and changeable afterwards.
 */
namespace NorbeVio.Bll.Managers
{
    public class EquipmentSearchParameters
    {
        public string SearchText { get; set; }


        public EquipmentSearchParameters(
            string searchText)
        {
            SearchText = searchText;
        }
    }
}
