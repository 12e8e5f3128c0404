/*
 * Carries one order's main and two extra category IDs, plus two role flags, between a categories
 * context and the view model that edits them.
 */
using Newtonsoft.Json;

namespace NorbeVio.Content.OrderDetails.Categories
{
    public class CategoriesModel
    {
        public int DefaultCategory { get; set; }
        public int Extra1Category { get; set; }
        public int Extra2Category { get; set; }

        /// <summary>
        /// Read by IsCategoryEnabled when the edit setting is MainParticipant or OfficialInCharge.
        /// </summary>
        public bool IsMainParticipant { get; set; }

        public bool IsOfficialInCharge { get; set; }

        public CategoriesModel(int defaultCategory, int extra1Category, int extra2Category, bool isMainParticipant, bool isOfficialInCharge)
        {
            DefaultCategory = defaultCategory;
            Extra1Category = extra1Category;
            Extra2Category = extra2Category;

            IsMainParticipant = isMainParticipant;
            IsOfficialInCharge = isOfficialInCharge;
        }
    }
}
