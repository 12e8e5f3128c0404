namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// The lifecycle state of an event. Active is 0, so default(EventStatus) is Active.
    /// </summary>
    public enum EventStatus
    {
        Active,
        Finished,
        Dismissed,
        Stopped,
        Disabled,
        // Other names the code gives these states; 5 and 6 are OrderEventStatus.Hidden and Deleted.
        NotFinished = Active,
        Task = Active,
        Planned = Active,
        Completed = Finished,
        Canceled = Dismissed,
        NotAchievable = Stopped,
        Missed = Disabled,
        Pending = Active,
        Default = Active,
        InProgress = Active,
        Processed = Finished,
        Done = Finished,
        CancelRecurring = Stopped,
        Cancel = Disabled
    }
}
