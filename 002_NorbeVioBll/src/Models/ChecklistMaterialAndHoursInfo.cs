/*
 * Holds counts of descriptions, materials and hours on a checklist, with separate counts for the
 * zero-valued entries.
 */
namespace NorbeVio.Bll.Models
{
    public class ChecklistMaterialAndHoursInfo
    {
        public int DescriptionCount { get; set; }
        public int MaterialCount { get; set; }
        public int MaterialZeroCount { get; set; }
        public int HoursCount { get; set; }
        public int HoursZeroCount { get; set; }
    }
}
