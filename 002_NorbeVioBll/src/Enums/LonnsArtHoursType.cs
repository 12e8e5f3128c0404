namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of hours a salary code (LonnsArt.HoursType) registers.
    /// </summary>
    public enum LonnsArtHoursType
    {
        HoursNormal = 0,
        HoursSpot = 1,
        HoursBreakDuty = 2,
        HoursCompDay = 3,
        HoursHourWallet = 4,
        HoursSickAbsent = 5,
        HoursSickAbsentProcedure = 6,
        HoursBonus = 7
    }
}
