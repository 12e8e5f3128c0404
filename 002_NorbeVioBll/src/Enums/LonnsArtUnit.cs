namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Unit of a salary code (LonnsArt.Enhet).
    /// </summary>
    public enum LonnsArtUnit
    {
        Hours = 0,
        Km = 3
    }
}
