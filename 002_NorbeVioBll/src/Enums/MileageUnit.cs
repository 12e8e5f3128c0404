namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Values of Settings.MileageUnit; Kilometres is the default 0.
    /// </summary>
    public static class MileageUnit
    {
        public const int Kilometres = 0;
        public const int Miles = 1;
    }
}
