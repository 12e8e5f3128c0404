namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Index of the selected button in a search and filter bar, from 0 to 4. There is no member
    /// meaning none.
    /// </summary>
    public enum ListSearchFilterBarSelectedButton
    {
        Button1,
        Button2,
        Button3,
        Button4,
        Button5
    }
}
