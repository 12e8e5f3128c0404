/*
 * Event timing kinds stored as 0 to 11, plus aliases and the extra codes 13 and 20 to 24.
 */
namespace NorbeVio.Dal.Enums
{
    public enum EventType
    {
        Manual = 0,
        SpecificDatetime = 1,
        RelativeToOrderCreate = 2,
        RelativeToOrderStart = 3,
        OnOrderCreate = 4,
        OnOrderStart = 5,
        OnOrderFinish = 6,
        RelativeToPreviousEvent = 7,
        RelativeToOrderStartIsPlanned = 8,
        RelativeToSLAResponseTime = 9,
        RelativeToOnSiteResponseTime = 10,
        RelativeToSLARepairTime = 11,
        // Other names the code gives these types.
        NormalEvent = Manual,
        Event = SpecificDatetime,
        /// <summary>
        /// DeadlineFromEquipmentStart, Event and SpecificDatetime all share 1, so once stored they
        /// cannot be told apart.
        /// </summary>
        DeadlineFromEquipmentStart = SpecificDatetime,
        DeadlineFromOrderCreation = RelativeToOrderCreate,
        DeadlineFromOrderStart = RelativeToOrderStart,
        /// <summary>
        /// DeadlineFromOrderEnded maps to OnOrderFinish (6). Values 4 and 5 have no Deadline alias.
        /// </summary>
        DeadlineFromOrderEnded = OnOrderFinish,
        DeadlineAfterPrevious = RelativeToPreviousEvent,
        // Kinds no event of this app stores.
        DeadlineAfterPreviousNotFinished = 13,
        NotFinished = 20,
        Overdue = 21,
        OverdueNotFinished = 22,
        Warning = 23,
        WarningNotFinished = 24
    }
}
