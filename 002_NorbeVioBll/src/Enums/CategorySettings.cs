namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Settings bits of a category (Kategori.Innstillinger).
    /// </summary>
    [System.Flags]
    public enum CategorySettings
    {
        None = 0,
        Default = 1
    }
}
