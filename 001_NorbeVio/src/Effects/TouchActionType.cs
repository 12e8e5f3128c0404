namespace NorbeVio.Effects
{
    /// <summary>
    /// Touch phases: entered, pressed, moved, released, exited and cancelled.
    /// </summary>
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
