/*
 * Immutable carrier for one article's number, description and new and old quantities, all fixed at
 * construction and copied into the materials count popup view model when it initializes.
 */
namespace NorbeVio.Content.MaterialList
{
    public class MaterialsCountPopupParameters
    {
        public MaterialsCountPopupParameters(double newQuantity, double oldQuantity, string articleNumber, string description)
        {
            NewQuantity = newQuantity;
            OldQuantity = oldQuantity;
            ArticleNumber = articleNumber;
            Description = description;
        }

        public double NewQuantity { get; }
        public double OldQuantity { get; }
        public string ArticleNumber { get; }
        public string Description { get; }
    }
}
