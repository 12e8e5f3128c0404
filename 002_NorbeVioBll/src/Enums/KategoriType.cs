namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of a category row (Kategori.Kategoritype).
    /// </summary>
    public enum KategoriType
    {
        RepairCause = 11
    }
}
