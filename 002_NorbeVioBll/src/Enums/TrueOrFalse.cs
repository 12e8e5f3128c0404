namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// The 0/1 values of the database's integer yes/no fields.
    /// </summary>
    public static class TrueOrFalse
    {
        public const int False = 0;
        public const int True = 1;
    }
}
