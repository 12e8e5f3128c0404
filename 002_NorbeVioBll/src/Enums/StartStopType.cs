namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of a running timer (TMS timer Type).
    /// </summary>
    public enum StartStopType
    {
        Time = 0
    }
}
