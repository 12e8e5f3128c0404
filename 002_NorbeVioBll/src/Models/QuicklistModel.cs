namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Represents a service_quicklist in SQLite
    /// </summary>
    public class QuicklistModel
    {
        /// <summary>
        /// ItemsCount is a stored number and is not kept in step with any list held here.
        /// </summary>
        public int IdQuickList { get; set; }

        public string Name { get; set; }

        public int ItemsCount { get; set; }
    }
}
