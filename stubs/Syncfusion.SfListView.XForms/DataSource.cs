// Stand-in for Syncfusion.DataSource (Syncfusion's data source for lists): the members the UI (001) calls.
// It does the grouping, sorting and filtering for real over the items it is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    public interface ISortDirection
    {
        ListSortDirection SortDirection { get; set; }
    }

    public class SortDescriptor
    {
        public SortDescriptor()
        {
        }

        public SortDescriptor(string propertyName, ListSortDirection direction = ListSortDirection.Ascending)
        {
            PropertyName = propertyName;
            Direction = direction;
        }

        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }

        public IComparer<object> Comparer { get; set; }
    }

    public class GroupDescriptor
    {
        public GroupDescriptor()
        {
        }

        public GroupDescriptor(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        public IComparer<GroupResult> Comparer { get; set; }
    }

    public class GroupResult
    {
        internal GroupResult(object key, IList<object> items)
        {
            Key = key;
            Items = TypedList(items);
        }

        public object Key { get; }

        public IEnumerable Items { get; }

        public bool IsExpand { get; internal set; } = true;

        public void Expand() => IsExpand = true;

        public void Collapse() => IsExpand = false;

        // The items come as a list of their most derived common type, so callers can treat them as
        // a collection of their own item type.
        private static IList TypedList(IList<object> items)
        {
            var type = items.FirstOrDefault()?.GetType() ?? typeof(object);
            while (!items.All(item => item == null || type.IsInstanceOfType(item)))
                type = type.BaseType;

            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items)
                list.Add(item);
            return list;
        }
    }

    public class DataSource
    {
        private IEnumerable _source;
        private Predicate<object> _filter;
        private int _initLevel;
        private readonly List<object> _displayItems = new List<object>();
        private readonly List<GroupResult> _groups = new List<GroupResult>();

        public DataSource()
        {
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public IEnumerable Source
        {
            get => _source;
            set
            {
                if (_source is INotifyCollectionChanged oldSource)
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                _source = value;
                if (_source is INotifyCollectionChanged newSource)
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                Refresh();
            }
        }

        public Predicate<object> Filter
        {
            get => _filter;
            set => _filter = value;
        }

        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        public IList<object> DisplayItems => _displayItems.AsReadOnly();

        public IList<GroupResult> Groups => _groups.AsReadOnly();

        public void BeginInit() => _initLevel++;

        public void EndInit()
        {
            if (_initLevel > 0 && --_initLevel == 0)
                Refresh();
        }

        public void RefreshFilter() => Refresh();

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            if (_initLevel > 0)
                return;

            var items = _source?.Cast<object>().Where(item => _filter == null || _filter(item)).ToList() ?? new List<object>();
            items = Sort(items, SortDescriptors).ToList();

            var expandStates = _groups.ToDictionary(g => g.Key ?? DBNull.Value, g => g.IsExpand);
            _groups.Clear();
            _displayItems.Clear();

            // Only the first group descriptor is used here, so no nested groups are built.
            // Syncfusion's DataSource groups by each descriptor in turn.
            var groupDescriptor = GroupDescriptors.FirstOrDefault();
            if (groupDescriptor == null)
            {
                _displayItems.AddRange(items);
            }
            else
            {
                var sortDirection = SortDescriptors.FirstOrDefault(s => s.PropertyName == groupDescriptor.PropertyName)?.Direction ?? ListSortDirection.Ascending;
                var groups = items.GroupBy(item => GetValue(item, groupDescriptor.PropertyName))
                    .Select(g => new GroupResult(g.Key, g.ToList()))
                    .ToList();
                if (groupDescriptor.Comparer != null)
                    groups.Sort(groupDescriptor.Comparer);
                else
                    groups = (sortDirection == ListSortDirection.Ascending
                        ? groups.OrderBy(g => g.Key, KeyComparer.Instance)
                        : groups.OrderByDescending(g => g.Key, KeyComparer.Instance)).ToList();

                foreach (var group in groups)
                {
                    if (expandStates.TryGetValue(group.Key ?? DBNull.Value, out var isExpand))
                        group.IsExpand = isExpand;
                    _groups.Add(group);
                    _displayItems.AddRange(group.Items.Cast<object>());
                }
            }

        }

        private static IEnumerable<object> Sort(List<object> items, IEnumerable<SortDescriptor> sortDescriptors)
        {
            IOrderedEnumerable<object> ordered = null;
            foreach (var descriptor in sortDescriptors.Where(d => d != null))
            {
                var comparer = SortComparer(descriptor);
                ordered = ordered == null ? items.OrderBy(x => x, comparer) : ordered.ThenBy(x => x, comparer);
            }

            return (IEnumerable<object>)ordered ?? items;
        }

        private static IComparer<object> SortComparer(SortDescriptor descriptor)
        {
            // A comparer that tracks the direction itself already orders descending.
            if (descriptor.Comparer is ISortDirection)
                return descriptor.Comparer;

            var sign = descriptor.Direction == ListSortDirection.Descending ? -1 : 1;
            if (descriptor.Comparer != null)
                return Comparer<object>.Create((x, y) => sign * descriptor.Comparer.Compare(x, y));

            return Comparer<object>.Create((x, y) => sign * KeyComparer.Instance.Compare(
                GetValue(x, descriptor.PropertyName), GetValue(y, descriptor.PropertyName)));
        }

        internal static object GetValue(object item, string propertyPath)
        {
            if (string.IsNullOrEmpty(propertyPath))
                return item;

            var value = item;
            foreach (var name in propertyPath.Split('.'))
            {
                if (value == null)
                    return null;
                var property = value.GetType().GetRuntimeProperty(name);
                value = property?.GetValue(value);
            }

            return value;
        }

        private class KeyComparer : IComparer<object>
        {
            public static readonly KeyComparer Instance = new KeyComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                    return x == null ? (y == null ? 0 : -1) : 1;
                if (x is string xs && y is string ys)
                    return string.Compare(xs, ys, StringComparison.CurrentCulture);
                if (x.GetType() == y.GetType() && x is IComparable comparable)
                    return comparable.CompareTo(y);
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
