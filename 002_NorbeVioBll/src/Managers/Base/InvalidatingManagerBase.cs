namespace NorbeVio.Bll.Managers.Base
{
    /// <summary>
    /// Base Manager Class with cache invalidation
    /// </summary>
    public abstract class InvalidatingManagerBase
    {
        /// <summary>
        /// Default id value for empty value.
        /// </summary>
        public const int ID_NONE = 0;
    }
}
