/*
 * Result holder for OldQuantity and NewQuantity, stored as doubles so fractional amounts are kept.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class TotalForArticleResult
    {
        public double OldQuantity { get; set; }

        public double NewQuantity { get; set; }
    }
}
