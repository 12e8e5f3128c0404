namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Kind of hours a salary code (LonnsArt.HoursType) registers; AbsenceManager lists the
    /// absence types 2 and 3.
    /// </summary>
    public enum LonnsArtHoursType
    {
        HoursNormal = 0,
        HoursSpot = 1,
        HoursSickAbsent = 2,
        HoursSickAbsentProcedure = 3,
        HoursHourWallet = 4,
        HoursBreakDuty = 5,
        HoursCompDay = 6,
        HoursBonus = 7
    }
}
