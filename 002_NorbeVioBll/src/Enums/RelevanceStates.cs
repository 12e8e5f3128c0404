namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// State of a checklist radio-button item; the answered states run from Checked to NotRelevant.
    /// </summary>
    public enum RelevanceStates
    {
        NotChecked = 0,
        Checked = 1,
        Rejected = 2,
        NotRelevant = 3
    }
}
