/*
 * Provides a code-only accordion menu built on a sortable Syncfusion list view. Top-level items
 * are bound through Items, and expanding one item shows its nested items directly below it. The
 * items are wrapped as the nested items of a private root model, whose expand and tap events drive
 * the visible list and the MenuItemTapped event and MenuItemTappedCommand. Each change to Items
 * swaps in a new ObservableRangeCollection as ItemsSource, and expand changes then edit that
 * collection in place. ShowIndicators is copied to every item at any depth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.ListView.XForms;
using NorbeVio.Core.ViewModels;
using NorbeVio.Controls;
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
    public class MenuViewBase : SortableListView
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IEnumerable<MenuItemViewModel>),
            typeof(MenuViewBase), defaultValue: null, BindingMode.OneWay, null, ItemsPropertyChanged);

        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(nameof(ShowIndicators), typeof(bool),
            typeof(MenuViewBase), defaultValue: false, BindingMode.OneWay, null, ShowIndicatorsPropertyChanged);

        public static readonly BindableProperty MenuItemTappedCommandProperty = BindableProperty.Create(nameof(MenuItemTappedCommand),
            typeof(CustomCommand<MenuItemViewModel>), typeof(MenuViewBase), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Never displayed itself; it holds the current top-level items, and its ExpandedChanged
        /// and MenuItemTap events are the only ones this view subscribes to.
        /// </summary>
        private readonly MenuItemViewModel _rooItemModel;

        public IEnumerable<MenuItemViewModel> Items
        {
            get => (IEnumerable<MenuItemViewModel>) GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        private static void ShowIndicatorsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var menuView = (MenuViewBase)bindable;
            if (menuView.Items != null)
            {
                menuView.UpdateIndicatorsVisibility(menuView.Items);
            }
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        /// <summary>
        /// Recurses through NestedItems at any depth, so item A with nested a1 and a2 sets all
        /// three; an item with no NestedItems ends that branch.
        /// </summary>
        private void UpdateIndicatorsVisibility(IEnumerable<MenuItemViewModel> items)
        {
            foreach (var item in items)
            {
                item.ShowIndicators = ShowIndicators;
                if (item.NestedItems != null)
                {
                    UpdateIndicatorsVisibility(item.NestedItems);
                }
            }
        }

        public event EventHandler<MenuItemViewModel> MenuItemTapped;

        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand
        {
            get => (CustomCommand<MenuItemViewModel>) GetValue(MenuItemTappedCommandProperty);
            set => SetValue(MenuItemTappedCommandProperty, value);
        }

        /// <summary>
        /// Stored in ItemsSource, so the list shows whatever collection is assigned here.
        /// </summary>
        private ObservableRangeCollection<MenuItemViewModel> VisibleItems
        {
            get => (ObservableRangeCollection<MenuItemViewModel>)ItemsSource;
            set => ItemsSource = value;
        }

        public MenuViewBase()
        {
            _rooItemModel = new MenuItemViewModel(Bll.Enums.MenuItemModelId.None);
            VisibleItems = new ObservableRangeCollection<MenuItemViewModel>();
            // A transparent selection background means a tapped row gets no highlight from the
            // list itself.
            SelectionBackgroundColor = Color.Transparent;
            // Syncfusion's height auto-fit sizes each row to its content, so parent and nested
            // rows can differ in height.
            AutoFitMode = AutoFitMode.Height;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }

        private static void ItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var menuView = (MenuViewBase)bindable;
            // The new value must be an IList of items or null; null gives an empty menu.
            var items = (IList<MenuItemViewModel>)newValue ?? new List<MenuItemViewModel>();
            // Detaching before attaching keeps one subscription per event however often Items
            // changes, and removing a handler that was never added does nothing.
            menuView._rooItemModel.ExpandedChanged -= menuView.OnMenuItemExpandedChanged;
            menuView._rooItemModel.MenuItemTap -= menuView.OnMenuItemTapped;
            menuView._rooItemModel.NestedItems = new ReadOnlyCollection<MenuItemViewModel>(items);
            menuView._rooItemModel.ExpandedChanged += menuView.OnMenuItemExpandedChanged;
            menuView._rooItemModel.MenuItemTap += menuView.OnMenuItemTapped;
            // Runs before the new collection is built, so every row already has the current
            // ShowIndicators value when the list first shows it.
            menuView.UpdateIndicatorsVisibility(menuView._rooItemModel.NestedItems);
            // Assigning a new collection resets ItemsSource to the top-level items alone, with
            // nothing expanded on screen.
            menuView.VisibleItems = new ObservableRangeCollection<MenuItemViewModel>(menuView._rooItemModel.NestedItems);
        }

        private void OnMenuItemTapped(object sender, MenuItemViewModel menuItem)
        {
            MenuItemTapped?.Invoke(this, menuItem);
            // Both the event and the command are optional; with neither set, a tap is ignored.
            MenuItemTappedCommand?.Execute(menuItem);
        }

        private void OnMenuItemExpandedChanged(object sender, MenuItemViewModel itemExpandedChanged)
        {
            // Shown sub-items are removed first, whatever toggled. Removing a count of items from
            // the first one's index assumes a single contiguous run, which insertion keeps.
            // Example: [A, B, b1, b2, C] gives index 2 and count 2, leaving [A, B, C].
            var itemsToRemove = VisibleItems.Where(vm => vm.IsSubitem).ToArray();
            if (itemsToRemove.Length > 0)
            {
                var index = VisibleItems.IndexOf(itemsToRemove.First());
                VisibleItems.RemoveRangeFromIndex(index, itemsToRemove.Length, System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
            }

            if (itemExpandedChanged.IsExpanded)
            {
                // Collapses every other expanded top-level item, so at most one group stays open;
                // the list snapshot fixes which items before their flags change.
                foreach (var otherItemExpanded in _rooItemModel.NestedItems.Where(vm => vm != itemExpandedChanged && vm.IsExpanded).ToList())
                {
                    otherItemExpanded.IsExpanded = false;
                }

                // Continuing the example, expanding C, which holds c1, inserts at IndexOf(C)+1 =
                // 3, giving [A, B, C, c1].
                var index = VisibleItems.IndexOf(itemExpandedChanged) + 1;
                VisibleItems.InsertRange(itemExpandedChanged.NestedItems, index, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
        }

        public void Refresh()
        {
            VisibleItems?.Refresh();
        }
    }
}
