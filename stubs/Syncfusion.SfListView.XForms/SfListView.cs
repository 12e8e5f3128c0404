// Stand-in for Syncfusion.ListView.XForms (Syncfusion's SfListView): the members the UI (001) calls or sets
// in XAML. The list keeps its items (through Syncfusion.DataSource), selection, grouping and scroll row and
// raises the events the views wire; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.GridCommon.ScrollAxis;
using Syncfusion.ListView.XForms.Control;
using Syncfusion.ListView.XForms.Control.DataSources;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum SelectionGesture
    {
        Tap
    }

    public enum AutoFitMode
    {
        None,
        Height
    }

    public enum DragStartMode
    {
        OnDragIndicator
    }

    public enum DragAction
    {
        Drop
    }

    public enum ScrollToPosition
    {
        MakeVisible
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }

    public class GroupExpandCollapseChangingEventArgs : EventArgs
    {
        public GroupExpandCollapseChangingEventArgs(IList<GroupResult> groups)
        {
            Groups = groups;
        }

        public IList<GroupResult> Groups { get; }

        public bool Cancel { get; set; }
    }

    public enum ItemType
    {
        Record,
        GroupHeader
    }

    public class QueryItemSizeEventArgs : EventArgs
    {
        public ItemType ItemType { get; set; }

        public object ItemData { get; set; }

        public double ItemSize { get; set; }

        public bool Handled { get; set; }
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        public DragAction Action { get; set; }

        public int OldIndex { get; set; }

        public int NewIndex { get; set; }
    }

    public class ItemSelectionChangingEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; set; } = new List<object>();

        public bool Cancel { get; set; }
    }

    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView { get; set; }

        /// <summary>
        /// The animation flag is ignored here, and so is the position in the overload below.
        /// Syncfusion's list animates the scroll unless disableAnimation is true.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, bool disableAnimation)
        {
            ListView?.ScrollRows.ScrollTo(rowIndex);
        }

        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position, bool disableAnimation)
        {
            ScrollToRowIndex(rowIndex, disableAnimation);
        }

        // Found by name through reflection by the UI's SfListView extensions.
        internal void UpdateSelectedItems()
        {
        }

        internal ListViewItemInfoBase GetItemInfo(object item)
        {
            var index = ListView?.DataSource.DisplayItems.IndexOf(item) ?? -1;
            return index < 0 ? null : new ListViewItemInfoBase(index);
        }
    }

    public class LinearLayout : LayoutBase
    {
    }

    public class GridLayout : LayoutBase
    {
        public static readonly BindableProperty SpanCountProperty =
            BindableProperty.Create(nameof(SpanCount), typeof(int), typeof(GridLayout), 2);

        public int SpanCount
        {
            get => (int)GetValue(SpanCountProperty);
            set => SetValue(SpanCountProperty, value);
        }
    }

    public class DragIndicatorView : ContentView
    {
        public static readonly BindableProperty ListViewProperty =
            BindableProperty.Create(nameof(ListView), typeof(SfListView), typeof(DragIndicatorView));

        public SfListView ListView
        {
            get => (SfListView)GetValue(ListViewProperty);
            set => SetValue(ListViewProperty, value);
        }
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView),
                propertyChanged: (b, o, n) => ((SfListView)b).DataSource.Source = (IEnumerable)n);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView),
                defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: b => new ObservableCollection<object>());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(SelectionGesture), typeof(SfListView), SelectionGesture.Tap);

        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsStickyHeaderProperty =
            BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));

        public static readonly BindableProperty HeaderSizeProperty =
            BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 48d);

        public static readonly BindableProperty DragStartModeProperty =
            BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView), DragStartMode.OnDragIndicator);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView));

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView));

        public static readonly BindableProperty FooterTemplateProperty =
            BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView));

        public static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView));

        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView),
                propertyChanged: (b, o, n) => ((LayoutBase)n).ListView = (SfListView)b,
                defaultValueCreator: b => new LinearLayout { ListView = (SfListView)b });

        private bool _loaded;

        public SfListView()
        {
            DataSource = new DataSource.DataSource();
        }

        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        public event EventHandler<GroupExpandCollapseChangingEventArgs> GroupCollapsing;

        public event EventHandler<QueryItemSizeEventArgs> QueryItemSize;

        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        public event EventHandler<ItemSelectionChangingEventArgs> SelectionChanging;

        public DataSource.DataSource DataSource { get; }

        internal ScrollAxisBase ScrollRows { get; } = new ScrollAxisBase();

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems
        {
            get => (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public SelectionGesture SelectionGesture
        {
            get => (SelectionGesture)GetValue(SelectionGestureProperty);
            set => SetValue(SelectionGestureProperty, value);
        }

        public Color SelectionBackgroundColor
        {
            get => (Color)GetValue(SelectionBackgroundColorProperty);
            set => SetValue(SelectionBackgroundColorProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public bool AllowGroupExpandCollapse
        {
            get => (bool)GetValue(AllowGroupExpandCollapseProperty);
            set => SetValue(AllowGroupExpandCollapseProperty, value);
        }

        public bool IsStickyHeader
        {
            get => (bool)GetValue(IsStickyHeaderProperty);
            set => SetValue(IsStickyHeaderProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public double HeaderSize
        {
            get => (double)GetValue(HeaderSizeProperty);
            set => SetValue(HeaderSizeProperty, value);
        }

        public DragStartMode DragStartMode
        {
            get => (DragStartMode)GetValue(DragStartModeProperty);
            set => SetValue(DragStartModeProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        public LayoutBase LayoutManager
        {
            get => (LayoutBase)GetValue(LayoutManagerProperty);
            set => SetValue(LayoutManagerProperty, value);
        }

        public void CollapseAll() => CollapseGroups(DataSource.Groups.Where(g => g.IsExpand).ToList());

        public void ExpandAll()
        {
            foreach (var group in DataSource.Groups)
                group.Expand();
        }

        public void CollapseGroup(GroupResult group) => CollapseGroups(new List<GroupResult> { group });

        public void ExpandGroup(GroupResult group) => group?.Expand();

        private void CollapseGroups(IList<GroupResult> groups)
        {
            var args = new GroupExpandCollapseChangingEventArgs(groups);
            GroupCollapsing?.Invoke(this, args);
            if (args.Cancel)
                return;
            foreach (var group in groups)
                group.Collapse();
        }

        /// <summary>
        /// The body is empty here. Syncfusion's RefreshView redraws the list.
        /// </summary>
        public void RefreshView()
        {
        }

        /// <summary>
        /// The body is empty here. Syncfusion's list reloads the items in the given index range.
        /// </summary>
        public void RefreshListViewItem(int startIndex, int endIndex, bool canReload)
        {
        }

        /// <summary>
        /// The body is empty here. Syncfusion's list measures the item sizes again.
        /// </summary>
        public void ForceUpdateItemSize(int index = -1)
        {
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            RaiseLoadedOnce();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            RaiseLoadedOnce();
        }

        // Loaded comes once the list sits in a parent with its binding context, after the current
        // main-thread work (the page's construction) is done.
        private void RaiseLoadedOnce()
        {
            if (_loaded || Parent == null || BindingContext == null)
                return;
            _loaded = true;

            void Raise() => Loaded?.Invoke(this, new ListViewLoadedEventArgs());
            try
            {
                Device.BeginInvokeOnMainThread(Raise);
            }
            catch (InvalidOperationException)
            {
                Raise();
            }
        }
    }
}

namespace Syncfusion.ListView.XForms.Control.DataSources
{
    public class ListViewItemInfoBase
    {
        internal ListViewItemInfoBase(int itemIndex)
        {
            ItemIndex = itemIndex;
        }

        // Read by name through reflection by the UI's SfListView extensions.
        internal int ItemIndex { get; }
    }
}

namespace Syncfusion.ListView.XForms.Control
{
    public class VisualContainer
    {
        internal VisualContainer(ScrollAxisBase scrollRows)
        {
            ScrollRows = scrollRows;
        }

        public ScrollAxisBase ScrollRows { get; }
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class SfListViewHelpers
    {
        public static VisualContainer GetVisualContainer(this SfListView listView) => new VisualContainer(listView.ScrollRows);
    }
}

namespace Syncfusion.GridCommon.ScrollAxis
{
    // Nothing is drawn, so one row at a time counts as visible: the row last scrolled to.
    public class ScrollAxisBase
    {
        public int ScrollLineIndex { get; private set; }

        public int LastBodyVisibleLineIndex => ScrollLineIndex;

        internal void ScrollTo(int rowIndex) => ScrollLineIndex = Math.Max(0, rowIndex);
    }
}
