namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Type id a report's own templates are looked up by; Timers is 0, as for the other reports not
    /// tied to an order type.
    /// </summary>
    public enum ReportType
    {
        Timers = 0
    }
}
