/*
 * Shows a one-level accordion menu in a recycling Xamarin.Forms ListView. Top-level items come in
 * through Items, and expanding one puts its nested items into the list directly below it. The
 * items become the nested items of a private root model, and this view handles that model's expand
 * and tap events, passing taps on to MenuItemTapped and MenuItemTappedCommand. ItemsSource is one
 * ObservableRangeCollection that is edited in place, and ShowIndicators is copied to items at
 * every depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using NorbeVio.Core;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuView : ListView
	{
		public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IEnumerable<MenuItemViewModel>),
			typeof(MenuView), defaultValue: null, BindingMode.OneWay, null, ItemsPropertyChanged);

		public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(nameof(ShowIndicators), typeof(bool),
			typeof(MenuView), defaultValue: false, BindingMode.OneWay, null, ShowIndicatorsPropertyChanged);

		public static readonly BindableProperty MenuItemTappedCommandProperty = BindableProperty.Create(nameof(MenuItemTappedCommand),
			typeof(CustomCommand<MenuItemViewModel>), typeof(MenuView), defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Never displayed itself; it holds the current top-level items, and its events are the
		/// only ones this view handles.
		/// </summary>
		private readonly MenuItemViewModel _rooItemModel;

		/// <summary>
		/// RecycleElement reuses cells as rows scroll, so each row's content has to come from
		/// bindings on the item view models.
		/// </summary>
		public MenuView() : base(ListViewCachingStrategy.RecycleElement)
		{
			InitializeComponent();
			_rooItemModel = new MenuItemViewModel(Bll.Enums.MenuItemModelId.None);
			// This collection becomes ItemsSource, and every later change edits it rather than
			// replacing it.
			VisibleItems = new ObservableRangeCollection<MenuItemViewModel>();
		}

		public IEnumerable<MenuItemViewModel> Items
		{
			get => (IEnumerable<MenuItemViewModel>)GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}

		private static void ShowIndicatorsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var menuView = (MenuView)bindable;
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
		/// Walks the tree depth first, so item A and its nested a1 and a2 all get the current
		/// ShowIndicators value; an item with no NestedItems ends the recursion.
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
			get => (CustomCommand<MenuItemViewModel>)GetValue(MenuItemTappedCommandProperty);
			set => SetValue(MenuItemTappedCommandProperty, value);
		}

		private ObservableRangeCollection<MenuItemViewModel> VisibleItems
		{
			get => (ObservableRangeCollection<MenuItemViewModel>)ItemsSource;
			set => ItemsSource = value;
		}

		private static void ItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var menuView = (MenuView)bindable;
			// The new value must be an IList of items or null; null gives an empty menu.
			var items = (IList<MenuItemViewModel>)newValue ?? new List<MenuItemViewModel>();
			// Detaching before attaching keeps one subscription per event however often Items
			// changes, and removing a handler that was never added does nothing.
			menuView._rooItemModel.ExpandedChanged -= menuView.OnMenuItemExpandedChanged;
			menuView._rooItemModel.MenuItemTap -= menuView.OnMenuItemTapped;
			menuView._rooItemModel.NestedItems = new ReadOnlyCollection<MenuItemViewModel>(items);
			menuView._rooItemModel.ExpandedChanged += menuView.OnMenuItemExpandedChanged;
			menuView._rooItemModel.MenuItemTap += menuView.OnMenuItemTapped;
			menuView.UpdateIndicatorsVisibility(menuView._rooItemModel.NestedItems);
			// Clearing and refilling the same collection raises change notifications on the
			// existing ItemsSource instead of assigning a new one.
			menuView.VisibleItems.Clear();
			menuView.VisibleItems.AddRange(menuView._rooItemModel.NestedItems, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
		}

		private void OnMenuItemTapped(object sender, MenuItemViewModel menuItem)
		{
			MenuItemTapped?.Invoke(this, menuItem);
			MenuItemTappedCommand?.Execute(menuItem);
		}

		private void OnMenuItemExpandedChanged(object sender, MenuItemViewModel itemExpandedChanged)
		{
			// Any sub-items on show are dropped first, whichever parent toggled. Removing a count
			// of items from the first one's index assumes they sit in one run, which holds because
			// insertion always places them together. Example: [A, B, b1, b2, C] gives index 2 and
			// count 2, leaving [A, B, C].
			var itemsToRemove = VisibleItems.Where(vm => vm.IsSubitem).ToArray();
			if (itemsToRemove.Length > 0)
			{
				foreach (var item in itemsToRemove)
				{
					item.IsVisible = false;
				}
				var index = VisibleItems.IndexOf(itemsToRemove.First());
				VisibleItems.RemoveRangeFromIndex(index, itemsToRemove.Length, System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
			}

			if (itemExpandedChanged.IsExpanded)
			{
				// Keeps at most one top-level item expanded; the snapshot fixes which items get
				// collapsed before their IsExpanded values change.
				foreach (var otherItemExpanded in _rooItemModel.NestedItems.Where(vm => vm != itemExpandedChanged && vm.IsExpanded).ToList())
				{
					otherItemExpanded.IsExpanded = false;
				}

				foreach (var item in itemExpandedChanged.NestedItems)
				{
					item.IsVisible = true;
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
