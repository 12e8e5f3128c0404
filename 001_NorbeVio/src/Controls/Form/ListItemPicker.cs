using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using NorbeVio.Core.Extensions;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Controls.Form.ItemPicker.Comparers;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Form control used to display selectable items
    /// </summary>
    /// <seealso cref="Xamarin.Forms.View" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class ListItemPicker : CustomPicker
    {
        #region 

        public ListItemPicker()
        {

        }

        #endregion

        #region Fields

        /// <summary>
        /// Merged item source with TopItems and Items as the parameters or its collections
        /// Cached for better performance
        /// </summary>
        private object _mergedItemsSource;

        /// <summary>
        /// Cached value for items Count of the items source
        /// Set when _mergedItemSource is initialized
        /// </summary>
        private int _mergedItemsCount;

        #endregion
        #region Events

        /// <summary>
        /// Event called when the selection of the picker has changed
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion
        #region Properties

        public static readonly BindableProperty IsLabelVisibleProperty = BindableProperty.Create(
            nameof(IsLabelVisible),
            typeof(bool),
            typeof(ListItemPicker),
            false,
            BindingMode.OneWay,
            coerceValue: EvaluateLabelVisibilityChange);

        /// <summary>
        /// Toggle whether the top Label is visible or replaced with the placeholder
        /// </summary>
        /// <value><c>true</c> if the Label is visible; otherwise, <c>false</c>.</value>
        public bool IsLabelVisible
        {
            get => (bool)GetValue(IsLabelVisibleProperty);
            set => SetValue(IsLabelVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets the command fired when selection is canceled
        /// </summary>
        /// <value>The selection canceled command.</value>
        public ICommand SelectionCanceledCommand
        {
            get => (ICommand)GetValue(SelectionCanceledCommandProperty);
            set => SetValue(SelectionCanceledCommandProperty, value);
        }

        public static readonly BindableProperty SelectionCanceledCommandProperty = BindableProperty.Create(
            nameof(SelectionCanceledCommand),
            typeof(ICommand),
            typeof(ListItemPicker),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets if the id of the control is accessible by the tester
        /// </summary>
        public string PickerName
        {
            get => (string)GetValue(PickerNameProperty);
            set => SetValue(PickerNameProperty, value);
        }

        public static readonly BindableProperty PickerNameProperty = BindableProperty.Create(
            nameof(PickerName),
            typeof(string),
            typeof(ListItemPicker), "",
            BindingMode.OneWay);

        /// <summary>
        /// Gets if multiple items are selected or not at the same time
        /// </summary>
        /// <value>if is true all selected items are in <see cref="SelectedItems"/></value>
        public bool IsMultiSelect { get; private set; }

        /// <summary>
        /// Gets the name of the display property of the selectable objects.
        /// </summary>
        public string ItemDisplayProperty => GetBindingPath(ItemDisplayBinding);

        /// <summary>
        /// Gets or sets the name of the display property of the selectable objects.
        /// </summary>
        public BindingBase ItemDisplayBinding { get; set; } = new Binding("Name");

        /// <summary>
        /// Gets or sets the details text for each item
        /// </summary>
        public BindingBase ItemDetailsBinding { get; set; }

        /// <summary>
        /// Gets  the details text display property name for each item
        /// </summary>
        public string ItemDetailsProperty => GetBindingPath(ItemDetailsBinding);

        /// <summary>
        /// Gets or sets the name text for each item
        /// </summary>
        public BindingBase ItemNameBinding { get; set; }

        /// <summary>
        /// Gets the name text display for each item. This is the name property path that will be used for sorting,
        /// if the name binding is not set, it will fallback to ItemDisplayProperty. The property is used only if <see cref="FieldDescriptors"/>
        /// wasn't set
        /// </summary>
        public string ItemNameProperty => GetBindingPath(ItemNameBinding);

        /// <summary>
        /// Gets or sets the number text for each item
        /// </summary>
        public BindingBase ItemNumberBinding { get; set; }

        /// <summary>
        /// Gets the number text display value for each item
        /// used for sorting and number binding
        /// </summary>
        public string ItemNumberProperty => GetBindingPath(ItemNumberBinding);

        /// <summary>
        /// Gets or sets the icon property for each item
        /// </summary>
        public BindingBase ItemIconBinding { get; set; }

        /// <summary>
        /// Gets the icon property name for each item
        /// </summary>
        public string ItemIconProperty => GetBindingPath(ItemIconBinding);

        /// <summary>
        /// Gets or sets whether or not the sorting is enabled
        /// </summary>
        public bool IsSortingEnabled
        {
            get => (bool)GetValue(IsSortingEnabledProperty);
            set => SetValue(IsSortingEnabledProperty, value);
        }

        public static readonly BindableProperty IsSortingEnabledProperty = BindableProperty.Create(
            nameof(IsSortingEnabled),
            typeof(bool),
            typeof(ListItemPicker),
            true,
            BindingMode.OneWay);

        /// <summary>
        /// Each read may rebuild the merged cache, and it throws NotSupportedException when pinned
        /// items are not part of ItemsSource.
        /// </summary>
        public int ItemsCount => MergeItemSources();

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(object),
            typeof(ListItemPicker),
            propertyChanged: (bindable, oldValue, newValue) => ((ListItemPicker)bindable).ItemsSourceChanged(oldValue, newValue, false));

        /// <summary>
        /// Gets or sets the behavior of the picker when it opens.
        /// </summary>
        public PickerBehaviorMode PickerBehavior
        {
            get => (PickerBehaviorMode)GetValue(PickerBehaviorProperty);
            set => SetValue(PickerBehaviorProperty, value);
        }

        public static readonly BindableProperty PickerBehaviorProperty = BindableProperty.Create(
            nameof(PickerBehavior),
            typeof(PickerBehaviorMode),
            typeof(ListItemPicker),
            PickerBehaviorMode.Auto,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets from how much items the PickerBehavior.Popup will be shown
        /// Default is 6
        /// If the items are more the picker will show fullscreen
        /// </summary>
        public int PopupItemLimit
        {
            get => (int)GetValue(PopupItemLimitProperty);
            set => SetValue(PopupItemLimitProperty, value);
        }

        public static readonly BindableProperty PopupItemLimitProperty = BindableProperty.Create(
            nameof(PopupItemLimit),
            typeof(int),
            typeof(ListItemPicker),
            6,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the selected item in the list.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(ListItemPicker),
            null,
            BindingMode.TwoWay,
            propertyChanged: SelectedItemChanged);

        /// <summary>
        /// Gets the SelectedItems
        /// </summary>
        public ObservableCollection<object> SelectedItems
        {
            get => (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Backing BindableProperty for <see cref="SelectedItems"/> property.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(
            nameof(SelectedItems),
            typeof(ObservableCollection<object>),
            typeof(ListItemPicker),
            propertyChanged: (bindable, oldValue, newValue) => ((ListItemPicker)bindable).SelectedItemsChanged((ObservableCollection<object>)oldValue, (ObservableCollection<object>)newValue));

        /// <summary>
        /// Gets or sets the top items.
        /// </summary>
        public object TopItemsSource
        {
            get => GetValue(TopItemsSourceProperty);
            set => SetValue(TopItemsSourceProperty, value);
        }

        public static readonly BindableProperty TopItemsSourceProperty = BindableProperty.Create(
            nameof(TopItemsSource),
            typeof(object),
            typeof(ListItemPicker),
            propertyChanged: (bindable, oldValue, newValue) => ((ListItemPicker)bindable).ItemsSourceChanged(oldValue, newValue, true));

        /// <summary>
        /// Backing BindableProperty for the property <see cref="FieldDescriptors"/>
        /// </summary>
        public static readonly BindableProperty FieldDescriptorsProperty = BindableProperty.Create(
            nameof(FieldDescriptors),
            typeof(IEnumerable<FieldDescriptor>),
            typeof(ListItemPicker),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Fields model to sort the data by
        /// Create as empty list to show nothing in the sorting fields
        /// If it's null, the model will be generated automatically based on bindings
        /// </summary>
        public IEnumerable<FieldDescriptor> FieldDescriptors
        {
            get => (IEnumerable<FieldDescriptor>)GetValue(FieldDescriptorsProperty);
            set => SetValue(FieldDescriptorsProperty, value);
        }

        /// <summary>
        /// Backing BindableProperty for the property <see cref="FilterPickerParamsExtension"/>
        /// </summary>
        public static readonly BindableProperty FilterPickerParamsExtensionProperty = BindableProperty.Create(
            nameof(FilterPickerParamsExtension),
            typeof(ItemPickerParamsExtension),
            typeof(ListItemPicker),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the class that will filter the picker data
        /// It will also determine each SortByField model
        /// </summary>
        public ItemPickerParamsExtension FilterPickerParamsExtension
        {
            get => (ItemPickerParamsExtension)GetValue(FilterPickerParamsExtensionProperty);
            set => SetValue(FilterPickerParamsExtensionProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Coerce callback that updates the top label visibility whenever IsLabelVisible is set,
        /// then returns the value unchanged.
        /// </summary>
        private static object EvaluateLabelVisibilityChange(BindableObject bindable, object value)
        {
            var picker = (ListItemPicker)bindable;
            picker.CalculateTopLabelVisibility(picker.Label, !(bool)value);
            return value;
        }

        protected override void OnLabelChanged(string label)
        {
            CalculateTopLabelVisibility(label, !IsLabelVisible);
        }

        /// <summary>
        /// Called when the property <see cref="SelectedItemProperty"/> changes
        /// </summary>
        private static void SelectedItemChanged(BindableObject bindable, object oldValue, object newValue) => ((ListItemPicker)bindable).UpdateCurrentSelection();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Update the selected items when binding context changes.
            UpdateCurrentSelection();
        }

        private void SelectedItemsChanged(ObservableCollection<object> oldItems, ObservableCollection<object> newItems)
        {
            // Multi-select mode is driven entirely by whether a SelectedItems collection is
            // assigned. Setting it back to null returns the picker to single selection.
            IsMultiSelect = newItems != null;

            // Clear the old items.
            if (newItems != oldItems)
            {
                // Unsubscribing from the old collection stops changes to a detached collection
                // from rewriting this picker's text.
                if (oldItems != null)
                {
                    oldItems.CollectionChanged -= OnSelectedItemsCollectionChanged;
                }

                if (newItems != null)
                {
                    // Runs before subscribing so the text reflects the collection's current
                    // contents even when no change event will follow.
                    UpdateCurrentSelection();
                    // Handle any changes to the selector after selection has already happened.
                    newItems.CollectionChanged += OnSelectedItemsCollectionChanged;
                }
            }
        }

        void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            UpdateCurrentSelection();
        }

        /// <summary>
        /// Called when the SelectedItem changes or after the BindingContext has changed
        /// </summary>
        private void UpdateCurrentSelection()
        {
            // With more than one selected item, the text reads as "< 3 Label >" for three items.
            // Description is cleared because no single item's details apply.
            if (IsMultiSelect && SelectedItems.Count > 1)
            {
                DisplayText = $"< {SelectedItems.Count} {Label} >";
                Description = null;
            }
            else if (IsMultiSelect && SelectedItems.Count == 1)
            {
                DisplayText = GetPropertyByBinding(SelectedItems.First(), ItemDisplayBinding);
                if (ItemDetailsBinding != null)
                {
                    Description = GetPropertyByBinding(SelectedItems.First(), ItemDetailsBinding);
                }
            }
            else if (SelectedItem != null)
            {
                DisplayText = GetPropertyByBinding(SelectedItem, ItemDisplayBinding);
                if (ItemDetailsBinding != null)
                {
                    Description = GetPropertyByBinding(SelectedItem, ItemDetailsBinding);
                }

                // In editable mode the typed Value mirrors the display text of the picked item.
                // GetSelectedItemForPopup relies on this to find the item again.
                if (IsValueEditable)
                {
                    Value = DisplayText;
                }
            }
            else
            {
                // With nothing selected, the placeholder is shown, or an empty string when there
                // is no placeholder. An editable value is cleared.
                DisplayText = Placeholder ?? string.Empty;
                Description = null;
                if (IsValueEditable)
                {
                    Value = null;
                }
            }
        }

        private string GetPropertyByBinding(object item, BindingBase textBinding)
        {
            // Non-Binding bindings fall back to the item's ToString. A null item throws here, so
            // callers pass only non-null items.
            if (textBinding is Binding binding)
            {
                return item.GetProperty(binding.Path)?.ToString();
            }

            return item.ToString();
        }

        /// <summary>
        /// Called when the property <see cref="ItemsSource"/> or <see cref="TopItemsSource"/> changes
        /// </summary>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        /// <param name="topItems">if set to <c>true</c> the property is <see cref="TopItemsSource"/>, else if <see cref="ItemsSource"/></param>
        private void ItemsSourceChanged(object oldValue, object newValue, bool topItems)
        {
            _mergedItemsSource = null;
            // TopItemsSource is not watched for collection changes. Only replacing the whole
            // property clears the cache.
            if (topItems)
            {
                return;
            }

            // Moving the handler from the old observable to the new one keeps the cache
            // invalidated on adds and removes.
            if (oldValue is INotifyCollectionChanged oldValueObservable)
            {
                oldValueObservable.CollectionChanged -= OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newValueObservable)
            {
                newValueObservable.CollectionChanged += OnItemsSourceCollectionChanged;
            }
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            _mergedItemsSource = null;
        }

        private int MergeItemSources()
        {
            if (_mergedItemsSource != null)
            {
                return _mergedItemsCount;
            }
            // Returns the cached count while the merged source is still valid. The cache is
            // cleared whenever ItemsSource or TopItemsSource is replaced, or when an observable
            // ItemsSource raises CollectionChanged.
            var items = GetItemsSourceAsEnumerable(ItemsSource);
            // We verify subset because user might call _listItemPicker.ItemsSource.Add, which will bypass the binding on _listItemPicker.ItemsSource
            if (TopItemsSource != null && GetItemsSourceAsEnumerable(TopItemsSource).Any(ti => !items.Contains(ti)))
            {
                throw new NotSupportedException("ListItemPicker TopItems must be subset of Items");
            }

            // The merged source holds only ItemsSource. Pinned items are not added again; they are
            // kept on top by the comparers built in GetFieldDescriptors.
            _mergedItemsSource = items;
            // The count is computed once here and cached together with the merged source.
            return _mergedItemsCount = GetItemsSourceCount(items);
        }

        private static IEnumerable<object> GetItemsSourceAsEnumerable(object itemsSource)
        {
            if (itemsSource == null)
            {
                return new List<object>();
            }
            // A Lazy<T> source is unwrapped through its Value property, which forces the lazy
            // value to be created. The result is then resolved recursively, so a nested Lazy is
            // unwrapped as well.
            if (itemsSource.GetType().IsGenericType && itemsSource.GetType().GetGenericTypeDefinition() == typeof(Lazy<>))
            {
                return GetItemsSourceAsEnumerable(itemsSource.GetProperty("Value"));
            }

            // A source that is not an IEnumerable<object> becomes a one-item list holding that
            // object. Covariance means a List<string> passes as is, but a List<int> does not, and
            // would count as a single item.
            return itemsSource as IEnumerable<object> ?? new List<object> { itemsSource };
        }

        private static int GetItemsSourceCount(object itemsSource)
        {
            if (itemsSource == null)
            {
                return 0;
            }

            // ICollection gives the count without enumerating. Other enumerables are walked once
            // to the end, which costs O(n) for each cache refresh.
            if (itemsSource is ICollection itemsCollection)
            {
                return itemsCollection.Count;
            }

            if (itemsSource is IEnumerable enumerable)
            {
                int counter = 0;
                var enumerator = enumerable.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    counter++;
                }

                return counter;
            }

            // Only reached for a non-enumerable object, which counts as one item. This matches how
            // GetItemsSourceAsEnumerable wraps such an object.
            return 1;
        }

        private static string GetBindingPath(BindingBase binding)
        {
            // Returns null for any BindingBase that is not a plain Binding, such as a
            // MultiBinding, and for a null binding.
            return (binding as Binding)?.Path;
        }

        /// <summary>
        /// Overridden method invoked after the PickerBehaviorMode is calculated. Opens the Popup if the conditions are met.
        /// </summary>
        public override async void OpenPicker()
        {
            // When an OpenPickerCommand is set, opening is fully delegated to the base class. The
            // enabled and empty checks below are skipped.
            if (OpenPickerCommand != null)
            {
                base.OpenPicker();
                return;
            }

            if (!IsEnabled)
            {
                return;
            }

            // An empty source never opens a picker. ItemsCount also refreshes the merge, which may
            // throw if pinned items are missing.
            if(ItemsCount == 0)
            {
                return;
            }
            // Show popup or fullscreen?
            if (PickerBehavior == PickerBehaviorMode.Popup ||
                PickerBehavior == PickerBehaviorMode.Auto && PopupItemLimit > 0 && ItemsCount <= PopupItemLimit)
            {
                await this.RetrieveDialog().ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(GetParams(), PopupStyles.Auto() /* Where it is shown is determined by popup style */, true);
            }
            else
            {
                await this.RetrieveDialog().ShowPopupAsync<ItemPickerViewModel, ItemPickerParams>(GetParams(), PopupStyles.FullModal(), true);
            }
        }

        /// <summary>
        /// Gets the item that will be passed to the popup
        /// Used for finding the proper item in the popup
        /// </summary>
        /// <returns></returns>
        private object GetSelectedItemForPopup()
        {
            // In non-editable mode the bound SelectedItem is passed through unchanged.
            if (!IsValueEditable)
            {
                return SelectedItem;
            }

            // In editable mode the item is found by comparing its display text with Value using
            // ordinal string equality. The first match wins, and null is returned when the typed
            // text matches nothing.
            return GetItemsSourceAsEnumerable(ItemsSource).
                FirstOrDefault(item => GetPropertyByBinding(item, ItemDisplayBinding) == Value);
        }

        /// <summary>
        /// Gets the parameters for the picker popup and fullscreen
        /// </summary>
        /// <returns>ItemPickerParams.</returns>
        private ItemPickerParams GetParams()
        {
            // ItemsCount must be read before _mergedItemsSource, because evaluating it fills that
            // cache. Arguments are evaluated left to right, so this order holds.
            return new ItemPickerParams(ItemDisplayProperty, ItemDetailsProperty, Label, GetFieldDescriptors(),
                    IsMultiSelect, ItemsCount, _mergedItemsSource, SelectedItems, GetSelectedItemForPopup(), SelectedItemChanged, FilterPickerParamsExtension)
                {
                    ClosePickerCallback = RaiseSelectionChanged,
                    SelectionCanceledCallback = RaiseSelectionCanceled,
                    ItemIconProperty = ItemIconProperty,
                    PickerName = PickerName
                };
        }

        /// <summary>
        /// Callback from the popup. Assigning a different item raises the property change, and the
        /// bindable callback then updates the text.
        /// </summary>
        private void SelectedItemChanged(object selectedItem)
        {
            if (SelectedItem != selectedItem)
            {
                SelectedItem = selectedItem;
                return;
            }

            // Re-picking the same item raises no change on its own, so the text is refreshed here
            // and the notification is forced below.
            UpdateCurrentSelection();

            // Force raising OnPropertyChanged on SelectedItem even if the picked item is identical (e.g. for resetting selection)
            OnPropertyChanged(nameof(SelectedItem));
        }

        private void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, new EventArgs());

        private void RaiseSelectionCanceled() => SelectionCanceledCommand?.Execute(null);

        /// <summary>
        /// Gets the field descriptors.
        /// </summary>
        /// <returns>IList&lt;FieldDescriptor&gt;.</returns>
        public IList<FieldDescriptor> GetFieldDescriptors()
        {
            // A null result rather than an empty list is returned when sorting is disabled. This
            // lets the popup tell that sorting is off.
            if (!IsSortingEnabled)
            {
                return null;
            }

            var list = new List<FieldDescriptor>();
            var topItems = GetItemsSourceAsEnumerable(TopItemsSource);
            // An empty FieldDescriptors collection is treated like null here, so descriptors are
            // still generated from the bindings.
            if (FieldDescriptors != null && FieldDescriptors.Any())
            {
                foreach (var fieldDescriptor in FieldDescriptors)
                {
                    AddFieldDescriptor(list, topItems, fieldDescriptor.PropertyName, fieldDescriptor.DisplayName);
                }
            }
            else
            {
                if (ItemNumberBinding != null)
                {
                    AddFieldDescriptor(list, topItems, ItemNumberProperty, SharedStrings.ItemPicker_GenericNumberField);
                }

                // The name field is always added, falling back to the display property path. That
                // path is itself null when ItemDisplayBinding is not a plain Binding.
                AddFieldDescriptor(list, topItems, ItemNameProperty ?? ItemDisplayProperty, SharedStrings.ItemPicker_GenericLabelField);

                if (ItemDetailsBinding != null)
                {
                    AddFieldDescriptor(list, topItems, ItemDetailsProperty, SharedStrings.ItemPicker_GenericDescriptionField);
                }
            }

            return list;
        }

        private static void AddFieldDescriptor(IList<FieldDescriptor> list, IEnumerable<object> topItems, string propertyName, string label)
        {
            // topItems is never null here, because an unset source becomes an empty list. Every
            // descriptor therefore gets a pinned-items comparer.
            var topItemComparer = topItems != null ? new FrozenOnTopComparer(topItems, propertyName, null) : null;
            list.Add(new FieldDescriptor(propertyName, label, topItemComparer));
        }

        #endregion
    }
}
