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
        NotFinished = 5,
        Task = 6,
        Planned = Active,
        Completed = Finished,
        Canceled = Dismissed,
        NotAchievable = Stopped,
        Missed = NotFinished
    }
}
