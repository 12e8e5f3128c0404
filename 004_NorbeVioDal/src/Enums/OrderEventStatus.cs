namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// OrderEvent.Status values of events the app does not show; they follow the shown states
    /// Active (0) to Disabled (4).
    /// </summary>
    public enum OrderEventStatus
    {
        Hidden = 5,
        Deleted = 6
    }
}
