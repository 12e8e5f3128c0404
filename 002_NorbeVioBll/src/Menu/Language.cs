namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// Culture names of the supported interface languages. The switch statements in LanguageUtility
    /// use these constants as case labels, so a new language must be added there too.
    /// </summary>
    public class Language
    {
        public const string Norwegian = "nb-NO"; // Norwegian (Norway)
        public const string Swedish = "sv-SE"; // Swedish (Sweden)
        public const string Danish = "da-DK"; // Danish (Denmark)
        public const string German = "de-DE"; // German (Germany)
        public const string English = "en-GB"; // English (United Kingdom)
        /// <summary>
        /// French and Dutch both use Belgian cultures, so they share one flag.
        /// </summary>
        public const string French = "fr-BE"; // French (Belgium)
        public const string Dutch = "nl-BE"; // Dutch (Belgium)
        public const string Finnish = "fi-FI"; // Finnish (Finland)
        public const string Italian = "it-IT"; // Italian (Italy)
        public const string Hungarian = "hu-HU"; // Hungarian (Hungary)
        public const string Spanish = "es-ES"; // Spanish (Spain)
        public const string Czech = "cs-CZ"; // Czech (Czech Republic)
    }
}
