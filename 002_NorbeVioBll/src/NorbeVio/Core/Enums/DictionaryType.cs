namespace NorbeVio.Core.Enums
{
    /// <summary>
    /// Values are explicit integers, so they may be stored or exchanged by number; renumbering an
    /// entry would change what saved values mean.
    /// </summary>
    public enum DictionaryType
    {
        /// <summary>
        ///     Disable button.
        /// </summary>
        Disabled = -1,

        /// <summary>
        ///     General dictionary.
        /// </summary>
        General = 0,

        /// <summary>
        ///     Message dictionary.
        /// </summary>
        Message = 1,

        /// <summary>
        ///     Material dictionary.
        /// </summary>
        Material = 2,

        /// <summary>
        ///     Hour or cost dictionary.
        /// </summary>
        HoursAndCosts = 3,

        /// <summary>
        ///     Checklist dictionary.
        /// </summary>
        CheckList = 4,

        /// <summary>
        ///     Name of order dictionary.
        /// </summary>
        OrderName = 5,

        /// <summary>
        /// Disabled is the only negative value and marks a dictionary button as turned off rather
        /// than naming a category.
        /// </summary>
        CustomerDescription = 6,
        None = Disabled,
        Info = 7,
        Memo = 8,
        DriversLogPurpose = 9,
        Subject = 10,
        TimerInfo = 11,
        Description = 12,
        ReportedIncident = 13,
        EquipmentComment = 14,
        DefectDescription = 15,
        Absence = 16,
        Matching = 17
    }
}
