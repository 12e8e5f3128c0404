/*
 * Identifies one checklist item by three integers: OrderId, ChecklistId and ChecklistItemId.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class UnfinishedMandatoryPoint
    {
        public int OrderId { get; set; }

        public int ChecklistId { get; set; }

        public int ChecklistItemId { get; set; }
    }
}
