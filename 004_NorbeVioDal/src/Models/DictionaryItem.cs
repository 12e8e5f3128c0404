/*
 * Carries a text together with an integer type reference, and the text may stay null.
 */
namespace NorbeVio.Dal.Models
{
    using System;
    using DevTools;

    [SkipInit]
    public class DictionaryItem
    {
        public String Tekst { get; set; }
        public Int32 FR_TekstType { get; set; }
    }
}
