/*
 * Describes one field by property name, with a display name, a sort direction and an optional
 * object comparer.
 */
using NorbeVio.Bll.Enums;
using System.Collections.Generic;

namespace NorbeVio.Controls
{
    public class FieldDescriptor
    {
        public FieldDescriptor(string propertyName, string displayName, IComparer<object> comparer = null)
        {
            PropertyName = propertyName;
            DisplayName = displayName;
            Direction = SortingOrder.asc;
            Comparer = comparer;
        }

        /// <summary>
        /// Takes an explicit direction and leaves the display name empty, whereas the other
        /// constructor always starts ascending.
        /// </summary>
        public FieldDescriptor(string propertyName, SortingOrder direction, IComparer<object> comparer = null)
        {
            PropertyName = propertyName;
            DisplayName = string.Empty;
            Direction = direction;
            Comparer = comparer;
        }

        public string PropertyName { get; }

        public string DisplayName { get; }

        /// <summary>
        /// Settable, unlike the other properties, so the direction can be changed after
        /// construction.
        /// </summary>
        public SortingOrder Direction { get; set; }

        public IComparer<object> Comparer { get; }
    }
}
