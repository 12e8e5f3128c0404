namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Settings bits of a store (Lager.Innstillinger).
    /// </summary>
    [System.Flags]
    public enum ConfigLagerFlags
    {
        None = 0,
        vLagerVisLagerTilgang = 1
    }
}
