/*
 * Kinds of source a checklist list is built from: standard, order-specific, equipment history or
 * timer.
 */
namespace NorbeVio.Content.ChecklistList
{
    public enum ChecklistSourceType
    {
        Standard,
        OrderSpecific,
        EquipmentHistory,
        Timer
    }
}
