namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Which order category a salary code is shown for (LonnsArt.VisForKategori).
    /// </summary>
    public enum LonnsArtCategoryVisible
    {
        Always = 0,
        Project1 = 1,
        Project2 = 2
    }
}
