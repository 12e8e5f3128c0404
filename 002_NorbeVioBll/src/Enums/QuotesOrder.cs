namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Quote Order Amount Limit Exceed status
    /// </summary>
    public enum QuoteOrderAmountLimitExceededStatus
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Pending
        /// </summary>
        Pending,

        /// <summary>
        /// Accepted
        /// </summary>
        Accepted,

        /// <summary>
        /// Rejected
        /// </summary>
        Rejected,

        NotExceeded = None,
        ExceededWaitingForApprove = Pending,
        ExceededApproved = Accepted
    }

    /// <summary>
    /// Quote Order Amount Limit Exceed status service
    /// </summary>
    public static class QuoteOrderAmountLimitExceededStatusMethods
    {
        /// <summary>
        /// Checks whether the quote is locked by approval.
        /// </summary>
        /// <param name="value">Quote Order Amount Limit Exceed status.</param>
        /// <returns>Status.</returns>
        public static bool IsQuoteLockedByApproval(this QuoteOrderAmountLimitExceededStatus value)
        {
            // Any status other than None, including Accepted and Rejected, counts as locked.
            return value != QuoteOrderAmountLimitExceededStatus.None;
        }
    }
}
