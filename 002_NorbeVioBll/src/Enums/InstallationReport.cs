namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Bits of an order's Elementer value.
    /// </summary>
    public enum InstallationReport
    {
        DokumentereRegistrerteTimer = 0
    }
}
