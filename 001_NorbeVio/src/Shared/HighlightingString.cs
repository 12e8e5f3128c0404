/*
 * Holds a string together with a FormattedString of spans in which the parts matching a search
 * text are highlighted, and orders such strings case-insensitively. HighlightBy collects match
 * ranges through FindOccurrences into a sorted map from start index to length, merging ranges that
 * overlap or touch, then cuts the source into alternating normal and highlighted spans.
 * Highlighted spans get a foreground color on UWP and a background color elsewhere, both taken
 * from application resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Shared
{
    public class HighlightingString : ViewModelBase, IComparable<HighlightingString>
    {
        /// <summary>
        /// Read once, when the type is first used, so the application resources must already hold
        /// both keys by then.
        /// </summary>
        private static readonly Color HighlightColor = (Color) Application.Current.Resources["LightBlueHighlightColor"];
        private static readonly Color UwpFontColor = (Color) Application.Current.Resources["BlueTextColor"];

        private FormattedString _markup;
        public FormattedString Markup
        {
            get => _markup;
            private set => SetField(ref _markup, value);
        }

        private string _value;
        public string Value
        {
            get => _value;
            private set => SetField(ref _value, value);
        }

        public HighlightingString()
        {
        }

        /// <summary>
        /// A null value leaves Markup null; any other value becomes one unhighlighted span.
        /// </summary>
        public HighlightingString(string value)
        {
            Value = value;
            if (value != null)
            {
                var fs = new FormattedString();
                AddNormalSection(fs, value);
                Markup = fs;
            }
        }

        public HighlightingString(string value, string searchText, bool splitKeywords)
        {
            Value = value;
            if (value != null)
            {
                Markup = HighlightBy(value, searchText, splitKeywords);
            }
        }

        /// <summary>
        /// Unlike the constructors, this always replaces Markup: a null or empty value yields an
        /// empty FormattedString.
        /// </summary>
        public void SetValue(string value, string searchText, bool splitKeywords)
        {
            Value = value;
            Markup = HighlightBy(value, searchText, splitKeywords);
        }

        /// <summary>
        /// Compares the raw values invariantly and ignoring case; a null other compares as a null
        /// string, which string.Compare orders before any string.
        /// </summary>
        public int CompareTo(HighlightingString other)
        {
            var otherValueString = other?._value;
            return string.Compare(_value, otherValueString, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Splits source text into normal and highlighted sections based on keyword occurrences
        /// </summary>
        /// <param name="source">Text that will be searched for keyword</param>
        /// <param name="keyword">Search text</param>
        /// <param name="splitKeywords">Split keywords by space</param>
        /// <returns></returns>
        public static FormattedString HighlightBy(string source, string keyword, bool splitKeywords)
        {
            if (string.IsNullOrEmpty(source))
            {
                return new FormattedString();
            }

            var fs = new FormattedString();

            // Without a keyword the whole source becomes one normal span.
            if (string.IsNullOrEmpty(keyword))
            {
                AddNormalSection(fs, source);
                return fs;
            }

            // dla kazdego slowa z wpisanej frazy szukamy podciaagow z source np.
            // dla "ob na u d" podciagi to: ob, na, u, d
            var words  = (keyword == null || !splitKeywords) ? new[] { keyword } : keyword.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
            var result = new SortedDictionary<int, int>();

            // With splitKeywords, Split with an empty separator array breaks the keyword on
            // whitespace and drops empty pieces; otherwise the whole keyword is one word.
            foreach (string word in words)
            {
                if (!string.IsNullOrEmpty(word))
                {
                    FindOccurrences(source, word, result);
                }
            }

            try
            {
                // na podstawie otrzymanych wystapien dzielimy source na fragmenty z podswietleniem i bez.
                // dla "oblubienica" i keyword "ob bie c a", slownik z indeksami i dlugosciami wyglada tak: 0 2, 2 2, 4 3, 9 1
                // zatem mamy fragmenty: ob, lu, bie, nic, a

                int lastPosition = 0;
                int index        = 0;
                // Keys come out in ascending order. Example: source "banana" and keyword "an" give
                // the single range {1:4}; the loop adds normal "b" (index 0 up to key 1), then
                // highlighted "anan", and sets index to 5, and the tail step below adds normal
                // "a".
                foreach (int key in result.Keys)
                {
                    // jesli nie mamy podswietlenia (index < pos)
                    if (lastPosition < key)
                    {
                        AddNormalSection(fs, source.Substring(index, key - index));
                    }

                    // jesli mamy podswietlenie 
                    int length = result[key];
                    string occurrence = source.Substring(key, length);

                    // A range that starts before the end of the previous one is not emitted.
                    if (key >= lastPosition)
                    {
                        AddHighlightedSection(fs, occurrence);
                        index = key + length;
                    }
                    lastPosition = key + length;
                }

                // sprawdzamy czy dla ostatniego podswietlenia nie mamy normalnego fragmentu
                if (index < source.Length)
                {
                    AddNormalSection(fs, source.Substring(index, source.Length - index));
                }

                return fs;
            }
            catch (Exception) // gdyby cokolwiek z powyzszych wyjatkow sie wysypalo
            {
                // palimy tego co zrobiliśmy do tej pory 
                fs = new FormattedString();
                // Any exception while slicing, such as a range running past the end of source,
                // discards the partial spans and returns the whole text unhighlighted.
                AddNormalSection(fs, source);
                return fs;
            }
        }

        /// <summary>
        /// Adds every case-insensitive match of keyword in source to result, merging it with any
        /// stored range it overlaps or touches.
        /// </summary>
        private static void FindOccurrences(string source, string keyword, SortedDictionary<int, int> result)
        {
            if (string.IsNullOrEmpty(keyword))
            {
                return;
            }

            if (result == null)
            {
                throw new ArgumentNullException();
            }

            int pos       = 0;
            int lastIndex = -1;

            // The search restarts one character further on each pass, so overlapping matches are
            // all found, e.g. "aa" at 0 and at 1 in "aaa"; a pass that lands on the match just
            // handled is skipped through lastIndex.
            while (pos < source.Length)
            {
                int index = source.IndexOf(keyword, pos++, StringComparison.InvariantCultureIgnoreCase);
                if (index == -1)
                {
                    break;
                }

                if (index == lastIndex)
                {
                    continue;
                }
                lastIndex = index;

                var  doContinue      = true;
                var  overlapping     = false; // czy robimy overlapping
                int  start           = index;
                int  length          = keyword.Length;
                int  end             = start + length - 1;

                while (doContinue)
                {
                    doContinue = false;

                    // czy to co mamy zachlanne przy naszym?
                    KeyValuePair<int, int> overlap = result.FirstOrDefault(kvp =>
                        !(kvp.Key == start && kvp.Value == length)          // czy to nie ten sam element
                        && kvp.Key - 1 <= end                 // lezy bokami czy sie nakłada
                        && kvp.Key + kvp.Value - 1 + 1 >= start
                    );

                    // FirstOrDefault yields a default pair (0, 0) when nothing qualifies; no
                    // stored range has length 0, so a pair with either part nonzero is a hit. The
                    // condition also counts ranges that merely touch, e.g. [1..2] and [3..4].
                    if (overlap.Key != 0 || overlap.Value != 0)
                    {
                        overlapping = true;
                        
                        // Union of the two ranges: start 3, length 2 against stored (1, 2) gives
                        // start 1, length 4.
                        int newStart  = Math.Min(start, overlap.Key);
                        int newLength = Math.Max(end, overlap.Key + overlap.Value - 1) - newStart + 1;

                        // Repeats the search with the widened range, which may now reach further
                        // stored ranges; it stops once the range found already equals the union.
                        if (overlap.Key != newStart || overlap.Value != newLength)
                        {
                            result.Remove(overlap.Key);

                            // If another range already starts at the new start, the longer of the
                            // two lengths is kept.
                            if (result.ContainsKey(newStart))
                            {
                                result[newStart] = Math.Max(result[newStart], newLength);
                            }
                            else
                            {
                                result.Add(newStart, newLength);
                            }

                            doContinue = true;
                            start = newStart;
                            length = newLength;
                            end = start + length - 1;
                        }
                    }
                }

                // An occurrence that merged into an existing range is already recorded; otherwise
                // it is stored, keeping the longer length if its start is taken.
                if (!overlapping && !result.Any(x => x.Key == index && x.Value == keyword.Length))
                {
                    if (result.ContainsKey(index))
                    {
                        result[index] = Math.Max(result[index], keyword.Length);
                    }
                    else
                    {
                        result.Add(index, keyword.Length);
                    }
                }
            }
        }

        private static void AddNormalSection(FormattedString text, string section)
        {
            text.Spans.Add(new Span
            {
                Text = section,
            });
        }

        private static void AddHighlightedSection(FormattedString text, string section)
        {
            // UWP colors the highlighted text itself; other platforms shade its background.
            if (Device.RuntimePlatform == "UWP")
            {
                text.Spans.Add(new Span
                {
                    Text = section,
                    ForegroundColor = UwpFontColor,
                });
            } 
            else
            {
                text.Spans.Add(new Span
                {
                    Text = section,
                    BackgroundColor = HighlightColor,
                });
            }
        }
    }
}
