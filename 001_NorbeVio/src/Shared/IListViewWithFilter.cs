/*
 * Declares one hook that replaces a list view's filter with a predicate over untyped items.
 */
using System;

namespace NorbeVio.Shared
{
    public interface IListViewWithFilter
    {
        void UpdateFilter(Predicate<object> filter);
    }
}
