/*
 * Declares refresh and visibility updates for a single untyped item, and a sorting update that
 * takes a sequence of FieldDescriptor.
 */
using System.Collections.Generic;
using NorbeVio.Controls;

namespace NorbeVio.Shared
{
    public interface IListViewItemUpdate
    {
        void RefreshListViewItem(object item);

        void ForceUpdateItemVisibility(object item);
        void ForceUpdateSortings(IEnumerable<FieldDescriptor> sortings);
    }
}
