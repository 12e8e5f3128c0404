namespace NorbeVio.Properties
{
    /// <summary>
    /// Specifies assertion type. If the assertion method argument satisifes the condition,
    /// then the execution continues. Otherwise, execution is assumed to be halted
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicates the following assertion method argument has boolean type and should be true
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// Indicates the following assertion method argument has boolean type and should be false
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Indicates the following assertion method argument has reference type and should be null
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Indicates the following assertion method argument has reference type and should be not null
        /// </summary>
        IS_NOT_NULL = 3
    }
}
