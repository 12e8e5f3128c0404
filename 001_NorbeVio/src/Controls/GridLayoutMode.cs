namespace NorbeVio.Controls
{
    /// <summary>
    /// Shows the tiles in a grid
    /// </summary>
    public class GridLayoutMode : BaseLayoutMode
    {
        /// <summary>
        /// Default of four columns applies until a caller sets another count.
        /// </summary>
        public int ColumnCount { get; set; } = 4;
    }
}
