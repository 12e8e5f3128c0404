/*
 * Cost line with a comment and an amount, matching GuardCost but without serialization attributes.
 */
namespace NorbeVio.Dal.Models.TravelLog
{
    public class TravelLogCost
    {
        public string Comment { get; set; }
        public double Amount { get; set; }

    }
}
