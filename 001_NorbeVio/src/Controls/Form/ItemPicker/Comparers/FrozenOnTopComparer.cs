/*
 * Orders objects so that members of a given top list are treated as smaller than all other
 * objects, keeping their list order among themselves. Objects outside that list are ordered by an
 * optional base comparer, or else by a culture-aware comparison of a named property's value. The
 * SortDirection property flips the sign only of results that involve top items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Core.Extensions;
using Syncfusion.DataSource;

namespace NorbeVio.Controls.Form.ItemPicker.Comparers
{
    public class FrozenOnTopComparer : IComparer<object>, ISortDirection
    {
        #region Private fields

        private readonly IEnumerable<object> _topItems;
        private readonly string _propertyName;
        private readonly IComparer<object>? _baseComparer;

        #endregion

        #region Constructors

        public FrozenOnTopComparer(IEnumerable<object> topItems, string propertyName, IComparer<object>? baseComparer = null)
        {
            _topItems = topItems;
            _propertyName = propertyName;
            _baseComparer = baseComparer;
        }

        #endregion

        #region Interface implementation

        public ListSortDirection SortDirection { get; set; }

        public int Compare(object x, object y)
        {
            var xContains = _topItems.Contains(x);
            var yContains = _topItems.Contains(y);

            // When both objects are top items, their positions in _topItems decide. With top items
            // [A, B], Compare(B, A) compares 1 with 0 and gives 1, or -1 when the direction is
            // Descending.
            if (xContains && yContains)
            {
                var compareResult = new System.Collections.Comparer(CultureInfo.CurrentCulture).Compare(_topItems.IndexOf(x), _topItems.IndexOf(y));
                return SortDirection == ListSortDirection.Descending ? compareResult * -1 : compareResult;
            }
            // Only one object is a top item, so it sorts first for Ascending and the sign is
            // reversed for Descending.
            if (xContains)
                return SortDirection == ListSortDirection.Descending ? 1 : -1;
            if (yContains)
                return SortDirection == ListSortDirection.Descending ? -1 : 1;
            // Neither object is a top item, and the result here is not adjusted for SortDirection.
            if (_baseComparer is not null)
                return _baseComparer.Compare(x, y);

            return new System.Collections.Comparer(CultureInfo.CurrentCulture).Compare(
                x.GetProperty(_propertyName),
                y.GetProperty(_propertyName)
                );
        }

        #endregion
    }
}
