namespace NorbeVio.Controls
{
    /// <summary>
    /// Default is declared last, so it is value 2. The zero value is Lowercase.
    /// </summary>
    public enum CustomButtonTextType
    {
        /// <summary>
        /// Save to the text label.
        /// </summary>
        Lowercase,

        /// <summary>
        /// SAVE to the uppercase text label.
        /// </summary>
        Uppercase,

        /// <summary>
        /// Ignore this if the language is translated correctly. 
        /// This uses the theme default setting
        /// </summary>
        Default,
    }
}
