namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Data section whose description sits on its own row under the title (the DataSection
    /// layout).
    /// </summary>
    public class DataSectionTwoRow : DataSection
    {
    }
}
