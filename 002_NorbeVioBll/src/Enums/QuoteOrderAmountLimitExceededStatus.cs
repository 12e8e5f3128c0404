/*
 * Amount-limit states for a quote order, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum QuoteOrderAmountLimitExceededStatus
    {
        NotExceeded,
        ExceededWaitingForApprove,
        ExceededApproved
    }
}
