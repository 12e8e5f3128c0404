/*
 * Carries integer counts for one IdOrdre, pairing MateriellCount with MateriellCountZero and
 * TidAnnetCount with TidAnnetCountZero, plus Elementer.
 */
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class VCheckMatAndHours
    {
        public int IdOrdre { get; set; }

        public int Elementer { get; set; }

        public int MateriellCount { get; set; }

        public int MateriellCountZero { get; set; }

        public int TidAnnetCount { get; set; }

        public int TidAnnetCountZero { get; set; }
    }
}
