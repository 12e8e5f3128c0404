/*
 * A Syncfusion list view that shows a two-level accordion menu. The bound Items become the nested
 * items of a private root MenuItemViewModel, and the list's ItemsSource holds only the top-level
 * items plus the children of the one expanded item. Each change to Items rewires the root's
 * ExpandedChanged and MenuItemTap handlers, pushes ShowIndicators down the whole tree and refills
 * the visible list. Expansion events remove the shown submenu rows and insert the new item's
 * children directly after it, while taps go to both an event and a bound command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuViewSf : SfListView
    {
        /// <summary>
        /// Parent of the bound items; this view handles its ExpandedChanged and MenuItemTap events.
        /// </summary>
        private readonly MenuItemViewModel _rooItemModel;

        public MenuViewSf()
        {
            InitializeComponent();
            // Both must exist before ItemsPropertyChanged runs, since it uses the root's events
            // and calls Clear on VisibleItems.
            _rooItemModel = new MenuItemViewModel(MenuItemModelId.Root, null, null, null);
            VisibleItems = new ObservableRangeCollection<MenuItemViewModel>();
        }

        public IEnumerable<MenuItemViewModel> Items
        {
            get => (IEnumerable<MenuItemViewModel>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
            
        }
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            propertyName: "Items",
            returnType: typeof(IEnumerable<MenuItemViewModel>),
            declaringType: typeof(MenuViewSf),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ItemsPropertyChanged);

        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(
            propertyName: "ShowIndicators",
            returnType: typeof(bool),
            declaringType: typeof(MenuViewSf),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ShowIndicatorsPropertyChanged);
        
        private static void ShowIndicatorsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var menu = (MenuViewSf)bindable;
            // With no Items there is no tree to walk, so the new flag is applied on the next Items
            // change instead.
            if (menu.Items != null)
            {
                menu.UpdateIndicatorsVisibility(menu.Items);
            }
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }
        
        /// <summary>
        /// Recurses through NestedItems so every level gets the same flag; a null NestedItems ends
        /// that branch.
        /// </summary>
        private void UpdateIndicatorsVisibility(IEnumerable<MenuItemViewModel> items)
        {
            foreach (var menuItemViewModel in items)
            {
                menuItemViewModel.ShowIndicators = ShowIndicators;
                if (menuItemViewModel.NestedItems != null)
                {
                    UpdateIndicatorsVisibility(menuItemViewModel.NestedItems);
                }
            }
        }
        
        public event EventHandler<MenuItemViewModel> MenuItemTapped;
        public static readonly BindableProperty MenuItemTappedCommandProperty = BindableProperty.Create(
            propertyName: "MenuItemTappedCommand",
            returnType: typeof(CustomCommand<MenuItemViewModel>),
            declaringType: typeof(MenuViewSf),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand
        {
            get => (CustomCommand<MenuItemViewModel>)GetValue(MenuItemTappedCommandProperty);
            set => SetValue(MenuItemTappedCommandProperty, value);
        }

        /// <summary>
        /// Kept in ItemsSource itself, so every add or remove here is what the list displays.
        /// </summary>
        private ObservableRangeCollection<MenuItemViewModel> VisibleItems
        {
            get => (ObservableRangeCollection<MenuItemViewModel>)ItemsSource;
            set => ItemsSource = value;
        }

        private static void ItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var menu = (MenuViewSf)bindable;
            // A null value becomes an empty list, which empties the menu; any other value must
            // implement IList<MenuItemViewModel> or the cast throws.
            var newItems = newValue == null ? new List<MenuItemViewModel>() : (IList<MenuItemViewModel>)newValue;

            // Detaching before attaching leaves one subscription per event, so repeated Items
            // changes do not raise MenuItemTapped more than once per tap.
            menu._rooItemModel.ExpandedChanged -= menu.OnMenuItemExpandedChanged;
            menu._rooItemModel.MenuItemTap -= menu.OnMenuItemTapped;

            menu._rooItemModel.NestedItems = new ReadOnlyCollection<MenuItemViewModel>(newItems);
            menu._rooItemModel.ExpandedChanged += menu.OnMenuItemExpandedChanged;
            menu._rooItemModel.MenuItemTap += menu.OnMenuItemTapped;
            
            // Runs on every reset so newly bound items pick up the current ShowIndicators value.
            menu.UpdateIndicatorsVisibility(menu._rooItemModel.NestedItems);

            menu.VisibleItems.Clear();
            // At first only top-level items are listed; children are added when their parent
            // expands.
            menu.VisibleItems.AddRange(menu._rooItemModel.NestedItems, NotifyCollectionChangedAction.Add);
        }

        private void OnMenuItemTapped(object sender, MenuItemViewModel menuItem)
        {
            MenuItemTapped?.Invoke(this, menuItem);

            MenuItemTappedCommand?.Execute(menuItem);
        }

        private void OnMenuItemExpandedChanged(object sender, MenuItemViewModel itemExpandedChanged)
        {
            // Submenu rows are found by IsSubitem and removed as one block from the first of them,
            // which holds because they are only ever inserted together after a single parent.
            var previouslyExpandedSubmenu = VisibleItems.Where(vm => vm.IsSubitem).ToArray();
            if (previouslyExpandedSubmenu.Any())
            {
                foreach (var item in previouslyExpandedSubmenu)
                {
                    item.IsVisible = false;
                }

                var startIndex = VisibleItems.IndexOf(previouslyExpandedSubmenu.First());
                VisibleItems.RemoveRangeFromIndex(startIndex, previouslyExpandedSubmenu.Length,
                    NotifyCollectionChangedAction.Remove);
            }

            // A collapse only needs the removal above; an expansion also collapses any other
            // expanded top-level item.
            if (itemExpandedChanged.IsExpanded)
            {
                var previouslyExpandedItems = _rooItemModel.NestedItems.Where(vm => vm != itemExpandedChanged && vm.IsExpanded);

                foreach (var item in previouslyExpandedItems)
                {
                    item.IsExpanded = false;
                }

                foreach (var itemExpandedChangedSubitem in itemExpandedChanged.NestedItems)
                {
                    itemExpandedChangedSubitem.IsVisible = true;
                }

                // The index is read after the old rows are gone, so it is the parent's current
                // position: a parent at index 2 with three children puts them at 3, 4 and 5.
                var expandedItemIndex = VisibleItems.IndexOf(itemExpandedChanged) + 1;
                VisibleItems.InsertRange(itemExpandedChanged.NestedItems, expandedItemIndex,
                    NotifyCollectionChangedAction.Add);
            }
        }

        public void Refresh()
        {
            // The null check covers the case where ItemsSource holds no collection.
            VisibleItems?.Refresh();
        }
    }
}
