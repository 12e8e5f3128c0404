using System;

namespace NorbeVio.Shared
{
    /// <summary>
    /// Class is meant to provide dummy implementation of automatic ListView filter management
    /// If any of methods from this class are called, it means that there is a bug somewhere in the code
    /// </summary>
    public class DummyListViewWithFilter : IListViewWithFilter
    {
        /// <summary>
        /// Ignores the filter; the list stays unfiltered.
        /// </summary>
        public void UpdateFilter(Predicate<object> filter)
        {
            // Left empty on purpose
        }
    }
}
