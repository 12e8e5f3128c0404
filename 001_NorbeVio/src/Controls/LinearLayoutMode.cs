namespace NorbeVio.Controls
{
    /// <inheritdoc />
    /// <summary>
    /// Linear layout mode.
    /// </summary>
    public class  LinearLayoutMode: BaseLayoutMode
    {
    }
}
