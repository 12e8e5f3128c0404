/*
 * Immutable list entry pairing a TimeSpan with its display text and its position, all fixed by the
 * constructor.
 */
using System;

namespace NorbeVio.Bll.SharedPreferences
{
    public class TimePeriodListItemModel
    {
        public TimeSpan Value { get; }
        public string DisplayText { get; }
        public int Index { get; }

        public TimePeriodListItemModel(int index, TimeSpan value, string displayText)
        {
            Index = index;
            Value = value;
            DisplayText = displayText;
        }
    }
}
