using System.Linq;

namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// There is no 0 member, so default(OrderStatus) is not a valid status. The values run in
    /// groups of new, changed and finished for each origin, so code comparing ranges depends on
    /// this order.
    /// </summary>
    public enum OrderStatus
    {
        OrderStatusNewNoNumber = 1,       //ID for new order in PDA without Handyman number
        OrderStatusNewNoNumberFinished = 2,
        OrderStatusNewNumber = 3,         //ID for new order in PDA with Handyman number
        OrderStatusNewNumberFinished = 4,
        OrderStatusUnchangedTA = 5,        //ID for order originated from Foreman, having only TimePosts
        OrderStatusChangedTA = 6,
        OrderStatusFinishedTA = 7,
        OrderStatusUnchangedEM = 8,        //ID for order originated from Foreman, having EquipmentResults
        OrderStatusChangedEM = 9,
        OrderStatusFinishedEM = 10,
        OrderStatusKlTa = 11,        //ID for order originated from Foreman, having both TimePosts and EquipmentResults related
        OrderStatusKlEm = 12,
        OrderStatusEm = 13,
        CreditNote = 16,
        Canceled = 31,
        CallDeleted = 32,
        Active = 33,
        ActiveRejected = 34,
        AssignedByOther = 35,
        ClosedWithWarning = 36,
        ClosedWithoutInvoice = 37,
        Draft = 39,
        DraftApproved = 40,
        Incomplete = 41,
        UnforecastedWork = 43,
        // No stored order holds these yet; the order's general screen shows its Handyman number in them.
        Disapproved = 44,
        WaitApprovement2 = 45,
        WaitApprovement3 = 46,
        // Other names the code gives these states.
        Confirmed = OrderStatusNewNumber,
        PendingApproval = OrderStatusNewNoNumber,
        WaitApprovement = PendingApproval,
        Cancelled = Canceled,
        // A rejected order goes to the office and leaves the device as a finished one does.
        Rejected = OrderStatusFinishedTA,
        // The range tests split orders made on the device (1-4) from orders the office sent (5 and up).
        ToBeChanged = OrderStatusNewNumberFinished,
        Underway = OrderStatusUnchangedTA
    }
}
