/*
 * Result holder pairing the integer counts CountedItems and AllItems, both 0 until set.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class StocktakingStatus
    {
        public int CountedItems { get; set; }

        public int AllItems { get; set; }
    }
}
