using System.Collections.Generic;
using NorbeVio.Controls;

namespace NorbeVio.Shared
{
    /// <summary>
    /// This dummy class is meant to be used in fallback scenario, where ListView doesn't provide functionality
    /// If any of methods from this class are called, it means that there is a bug somewhere in the code
    /// </summary>
    public class DummyListViewItemUpdate : IListViewItemUpdate
    {
        /// <summary>
        /// Does nothing, so callers see no error when the list view lacks item refresh support.
        /// </summary>
        public void RefreshListViewItem(object item)
        {
            // Left empty on purpose
        }

        public void ForceUpdateItemVisibility(object item)
        {
            // Left empty on purpose
        }

        public void ForceUpdateSortings(IEnumerable<FieldDescriptor> sortings)
        {
            // Left empty on purpose
        }
    }
}
