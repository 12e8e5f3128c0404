/*
 * Pairs an integer id with a name; nothing defaults Navn, so it may be null.
 */
namespace NorbeVio.Dal.Models
{
    using System;
    using DevTools;

    [SkipInit]
    public class DictionaryTypeInfo
    {
        public Int32 ID_Teksttype { get; set; }
        public String Navn { get; set; }
    }
}
