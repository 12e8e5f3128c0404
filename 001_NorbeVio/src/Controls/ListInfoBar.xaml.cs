/*
 * A Xamarin.Forms Grid control that summarises a list: it builds a count text from displayed,
 * total and added item counts with a singular or plural item name, and picks a sort-direction icon
 * from the current sort order. The count, name, search-mode and owner-name bindable properties
 * share one change callback, which raises a change notification for the computed CountInfo so
 * bindings to it refresh. A change to the sort order does the same for SortingOrderIcon. The
 * sorting command, field name and ShowSortingInfo flag have no callbacks and are simply stored.
 */
using System;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Resource;
using Graphics = NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListInfoBar : Grid
	{
		public ListInfoBar()
		{
			// Loads the compiled XAML layout for this Grid before any bound property is read.
			InitializeComponent();
		}

		/// <summary>
		/// Bindable command with no default, so nothing runs on a sorting-label click until a
		/// command is bound or set.
		/// </summary>
		public static BindableProperty SortingLabelClickCommandProperty = BindableProperty.Create(
			propertyName: nameof(SortingLabelClickCommand),
			returnType: typeof(ICommand),
			declaringType: typeof(ListInfoBar),
			defaultValue: null,
			defaultBindingMode: BindingMode.TwoWay);

		public ICommand SortingLabelClickCommand
		{
			get => (ICommand)GetValue(SortingLabelClickCommandProperty);
			set => SetValue(SortingLabelClickCommandProperty, value);
		}

		public static readonly BindableProperty ItemNameSingularProperty = BindableProperty.Create(
			propertyName: nameof(ItemNameSingular),
			returnType: typeof(string),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public string ItemNameSingular
		{
			get => (string)GetValue(ItemNameSingularProperty);
			set => SetValue(ItemNameSingularProperty, value);
		}

		public static readonly BindableProperty ItemNamePluralProperty = BindableProperty.Create(
			propertyName: nameof(ItemNamePlural),
			returnType: typeof(string),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public string ItemNamePlural
		{
			get => (string)GetValue(ItemNamePluralProperty);
			set => SetValue(ItemNamePluralProperty, value);
		}

		public static readonly BindableProperty DisplayedItemsCountProperty = BindableProperty.Create(
			propertyName: nameof(DisplayedItemsCount),
			returnType: typeof(int),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(int),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public int DisplayedItemsCount
		{
			get => (int)GetValue(DisplayedItemsCountProperty);
			set => SetValue(DisplayedItemsCountProperty, value);
		}

		public static readonly BindableProperty TotalItemsCountProperty = BindableProperty.Create(
			propertyName: nameof(TotalItemsCount),
			returnType: typeof(int),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(int),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public int TotalItemsCount
		{
			get => (int)GetValue(TotalItemsCountProperty);
			set => SetValue(TotalItemsCountProperty, value);
		}

		/// <summary>
		/// Defaults to true, so sorting info counts as shown unless a binding sets it to false.
		/// </summary>
		public static readonly BindableProperty ShowSortingInfoProperty = BindableProperty.Create(
			propertyName: nameof(ShowSortingInfo),
			returnType: typeof(bool),
			declaringType: typeof(ListInfoBar),
			defaultValue: true,
			defaultBindingMode: BindingMode.TwoWay);

		public bool ShowSortingInfo
		{
			get => (bool)GetValue(ShowSortingInfoProperty);
			set => SetValue(ShowSortingInfoProperty, value);
		}

		/// <summary>
		/// Ignores the old and new values and only re-raises PropertyChanged for CountInfo, because
		/// CountInfo is computed on each read and has no stored value of its own.
		/// </summary>
		static void OnCountOrTemplateChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ListInfoBar)bindable).OnPropertyChanged(nameof(CountInfo));
		}

		public static readonly BindableProperty SearchModeProperty = BindableProperty.Create(
			propertyName: nameof(SearchMode),
			returnType: typeof(bool),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(bool),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public bool SearchMode
		{
			get => (bool)GetValue(SearchModeProperty);
			set => SetValue(SearchModeProperty, value);
		}

		public static readonly BindableProperty AddedItemsCountProperty = BindableProperty.Create(
			propertyName: nameof(AddedItemsCount),
			returnType: typeof(int),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(int),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public int AddedItemsCount
		{
			get => (int)GetValue(AddedItemsCountProperty);
			set => SetValue(AddedItemsCountProperty, value);
		}

		/// <summary>
		/// Plain CLR property, so setting it alone raises no change notification; CountInfo picks
		/// up a new value only when one of the notifying properties changes next.
		/// </summary>
		public string AddedTextValue { get; set; }

		public string CountInfo
		{
			get
			{
				string countInfo;

				// When a filter shows fewer items than exist, both counts appear and the noun
				// follows the displayed count: displayed 1 of total 5 gives "1/5 " plus
				// ItemNameSingular, and displayed 3 of total 10 gives "3/10 " plus ItemNamePlural.
				if (DisplayedItemsCount != TotalItemsCount)
				{
					var itemNameLocalized = DisplayedItemsCount == 1 ? ItemNameSingular : ItemNamePlural;
					countInfo = $"{DisplayedItemsCount}/{TotalItemsCount} {itemNameLocalized}";
				}
				else
				{
					// Only exactly one takes the singular, so a total of 0 gives "0 " plus
					// ItemNamePlural.
					var itemNameLocalized = TotalItemsCount == 1 ? ItemNameSingular : ItemNamePlural;
					countInfo = $"{TotalItemsCount} {itemNameLocalized}";
				}

				// Any non-zero value, negative included, appends a suffix: 2 added turns "4 " plus
				// the plural name into that text followed by " - 2 " and AddedTextValue.
				if (AddedItemsCount != 0)
				{
					countInfo += $" - {AddedItemsCount} {AddedTextValue}";
				}

				return countInfo;
			}
		}

		/// <summary>
		/// Defaults to Ascending, and its callback refreshes SortingOrderIcon whenever the order
		/// changes.
		/// </summary>
		public static BindableProperty SortingOrderProperty = BindableProperty.Create(
			propertyName: nameof(SortingOrder),
			returnType: typeof(SortingOrder),
			declaringType: typeof(ListInfoBar),
			defaultValue: SortingOrder.Ascending,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnSortingOrderChanged);

		static void OnSortingOrderChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ListInfoBar)bindable).OnPropertyChanged(nameof(SortingOrderIcon));
		}

		/// <summary>
		/// Defaults to the shared None string and has no change callback.
		/// </summary>
		public static BindableProperty SortingFieldNameProperty = BindableProperty.Create(
			propertyName: nameof(SortingFieldName),
			returnType: typeof(string),
			declaringType: typeof(ListInfoBar),
			defaultValue: SharedStrings.None,
			defaultBindingMode: BindingMode.TwoWay);

		public string SortingFieldName
		{
			get => (string)GetValue(SortingFieldNameProperty);
			set => SetValue(SortingFieldNameProperty, value);
		}

		public string SortingOrderIcon
		{
			get
			{
				// Reads the raw bindable value, which arrives boxed as an object, so the
				// comparison below uses Equals on the enum.
				var sortingOrder = GetValue(SortingOrderProperty);

				// Only Ascending selects the ascending icon; every other order value falls through
				// to the descending icon.
				if (SortingOrder.Ascending.Equals(sortingOrder))
					return Graphics.Controls.SortAscendingBlackSmall;
				
				return Graphics.Controls.SortDescendingBlackSmall;
			}
		}

		/// <summary>
		/// Uses the shared count callback, so setting it re-raises the CountInfo notification even
		/// though the count text does not read it.
		/// </summary>
		public static readonly BindableProperty OwnerEntityNameProperty = BindableProperty.Create(
			propertyName: nameof(OwnerEntityName),
			returnType: typeof(string),
			declaringType: typeof(ListInfoBar),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnCountOrTemplateChanged);

		public string OwnerEntityName
		{
			get => (string)GetValue(OwnerEntityNameProperty);
			set => SetValue(OwnerEntityNameProperty, value);
		}
	}
}
