/*
 * Backs the item picker popup, letting the user choose one or several objects from the context's
 * ItemsSource. OnInitializeAsync copies the title, prefilter settings, initial selection and
 * stored sort field from the context into this view model, and only then subscribes to
 * SelectedItems. In single-select mode, adding an item to SelectedItems commits the selection and
 * closes the popup at once. In multi-select mode, SelectCommand writes the working SelectedItems
 * back into the context. Prefiltering builds PrefilteredList and raises ExecutePrefilter so the
 * view can filter again through FilterItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class ItemPickerPopupViewModel : ContentViewModel<ItemPickerParams>
    {
        protected ISharedPreferences _sharedPreferences;

        #region Private properties

        private string _cancelCommandText;
        private string _selectCommandText;
        protected bool _isPreFilterActive;
        protected bool _isPrefilterVisible;
        private FieldDescriptor _sorting;

        /// <summary>
        /// When null, no prefilter applies and FilterItems accepts every item.
        /// </summary>
        protected List<object> PrefilteredList;

        #endregion

        #region Public properties

        public string CancelCommandText
        {
            get => _cancelCommandText;
            protected set => SetField(ref _cancelCommandText, value);
        }

        public Func<object, bool> FilterExpression { get; set; }

        public virtual bool IsPreFilterActive
        {
            get => _isPreFilterActive;
            // The rest of the setter runs whatever SetField returns. It writes the flag back to
            // Context.Prefilter so the params object carries the choice, then rebuilds or clears
            // the list.
            set
            {
                SetField(ref _isPreFilterActive, value);
                Context.Prefilter.IsPrefilterEnabled = _isPreFilterActive;
                if (_isPreFilterActive) PrefilterList();
                else CleanPrefilter();
            }
        }

        public bool IsPrefilterVisible
        {
            get => _isPrefilterVisible;
            set => SetField(ref _isPrefilterVisible, value);
        }

        public string PrefilterText { get; set; }

        public string SelectCommandText
        {
            get => _selectCommandText;
            protected set => SetField(ref _selectCommandText, value);
        }

        public NorbeVio.Core.ViewModels.CustomCommand CloseMenuPopupCommand { get; set; }

        public ICommand CancelCommand =>
            new NorbeVio.Core.ViewModels.CustomCommand(
                async () => { await ClosePopupWithNotifyParent(); });

        public ICommand SelectCommand =>
            new NorbeVio.Core.ViewModels.CustomCommand(async () => { await OnSaveSelection(); });

        public object Items => Context?.ItemsSource;

        protected object SelectedItem { get; set; }

        public ObservableCollection<object> SelectedItems { get; }
        public string LabelPath => Context?.ItemDisplayProperty;
        public string DescriptionPath => Context?.ItemDetailsProperty;
        public string IconPath => Context?.ItemIconProperty;

        /// <summary>
        /// In single-select mode each row gets the white resource colour on a transparent list. In
        /// multi-select mode the list is white and rows have no colour of their own.
        /// </summary>
        public Color? ItemBackgroundColor =>
            Context?.IsMultiSelect ?? false
                ? (Color?)null
                : (Color?)Application.Current.Resources["WhiteBackgroundColor"];

        public Color? ListBackgroundColor =>
            Context?.IsMultiSelect ?? false
                ? (Color?)Application.Current.Resources["WhiteBackgroundColor"]
                : (Color?)Color.Transparent;

        public int ItemHeightRequest
        {
            get
            {
                // Example: 4 items with a template height of 50 give 200, and single-select off
                // UWP adds 25 for 225. The multiplication keeps the nullable count, so the result
                // is read through Value.
                var itemsCount = ((IEnumerable<object>)Items)?.Count();
                var ifNoneExist = Device.RuntimePlatform != Device.UWP && !(Context?.IsMultiSelect??false);
                var totalHeight = itemsCount * (double)Application.Current.Resources["ItemPickerPopupTemplateHeight"];
                var finalHeight = ifNoneExist ? totalHeight + 25 : totalHeight;
                return (int)finalHeight.Value;
            }
        }

        public FieldDescriptor Sorting
        {
            get => _sorting;
            protected set => SetField(ref _sorting, value);
        }

        protected IList<FieldDescriptor> FieldDescriptors => Context.FieldDescriptors;

        public event EventHandler ExecutePrefilter;

        #endregion

        #region Constructor

        public ItemPickerPopupViewModel(ISharedPreferences sharedPreferences)
        {
            SelectedItems = new ObservableCollection<object>();

            _sharedPreferences = sharedPreferences;

            // In multi-select mode this does nothing, so the popup stays open until Select or
            // Cancel.
            CloseMenuPopupCommand =
                new CustomCommand(async () =>
                {
                    if (!(Context?.IsMultiSelect ?? false))
                    {
                        await Dialog.ClosePopupAsync();
                    }
                });
        }

        #endregion

        #region Public methods

        protected override Task OnInitializeAsync()
        {
            Title = Context.Label;
            // Single-select has no select button text because tapping an item commits the
            // selection.
            SelectCommandText = Context.IsMultiSelect ? SharedStrings.ItemPicker_SelectButton : null;
            if (Context.Prefilter != null)
            {
                FilterExpression = Context.Prefilter.FilterExpression;
                IsPrefilterVisible = Context.Prefilter.IsPrefilterVisible;
                // Setting this runs PrefilterList when enabled, so FilterExpression must be set
                // first; the list is built again below once the initial selection is copied.
                IsPreFilterActive = Context.Prefilter.IsPrefilterEnabled;
                PrefilterText = Context.Prefilter.PrefilterText;
            }
            else
            {
                IsPrefilterVisible = false;
            }

            // Filling SelectedItems here does not trigger a save, because the CollectionChanged
            // handler is attached only afterwards.
            if (Context.IsMultiSelect && Context.SelectedItems != null)
            {
                foreach (var item in Context.SelectedItems)
                {
                    SelectedItems.Add(item);
                }
            }
            else if (Context.SelectedItem != null)
            {
                SelectedItems.Add(Context.SelectedItem);
                SelectedItem = Context.SelectedItem;
            }

            // Rebuild the prefiltered list now that the initial selection is known.
            if (PrefilteredList != null) PrefilterList();

            // Attached after the initial fill; otherwise adding the preselected item in
            // single-select mode would commit and close the popup immediately.
            SelectedItems.CollectionChanged += SelectedItemsOnCollectionChanged;

            if (FieldDescriptors != null)
            {
                // The stored property name is matched case-insensitively. A stored direction,
                // defaulting to Ascending, is applied only on a match. Otherwise the first
                // descriptor is used with its own direction, or null if the list is empty.
                var sortingProperty = _sharedPreferences.GetSortingFieldPicker(Context?.PickerName);
                Sorting = FieldDescriptors?.FirstOrDefault(item =>
                    item.PropertyName.Equals(sortingProperty, StringComparison.OrdinalIgnoreCase));

                if (Sorting == null)
                {
                    Sorting = FieldDescriptors?.FirstOrDefault();
                }
                else
                {
                    Sorting.Direction = _sharedPreferences.GetSortingOrderPicker(Context?.PickerName, SortingOrder.Ascending);
                }
            }

            // These getters read from Context, so the view must be told they now have values.
            OnPropertyChanged(nameof(LabelPath));
            OnPropertyChanged(nameof(DescriptionPath));
            OnPropertyChanged(nameof(IconPath));
            OnPropertyChanged(nameof(Items));

            return Task.FromResult(false);
        }

        #endregion

        #region private methods
        /// <summary>
        /// The handler is async void because it is an event handler. In single-select mode an Add
        /// stores the first new item before OnSaveSelection commits it.
        /// </summary>
        private async void SelectedItemsOnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (!Context.IsMultiSelect)
            {
                if (notifyCollectionChangedEventArgs.NewItems != null &&
                    notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    SelectedItem = notifyCollectionChangedEventArgs.NewItems[0];
                }
                else if (notifyCollectionChangedEventArgs.OldItems != null &&
                         notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    SelectedItem = notifyCollectionChangedEventArgs.OldItems[0];
                }

                await OnSaveSelection();
            }
        }

        /// <summary>
        /// Closes the popup first, then writes the result into Context and finally calls
        /// ClosePickerCallback. In multi-select mode, a bulk ReplaceRange is used when the target
        /// is an ObservableRangeCollection; any other collection is cleared and refilled.
        /// Context.SelectedItem becomes the first selected item, or null when none are selected.
        /// </summary>
        private async Task OnSaveSelection()
        {
            await OnClose();

            if (Context.IsMultiSelect && Context.SelectedItems != null)
            {
                if (Context.SelectedItems is ObservableRangeCollection<object> selectedItems)
                {
                    selectedItems.ReplaceRange(SelectedItems);
                }
                else
                {
                    Context.SelectedItems.Clear();
                    foreach (var item in SelectedItems)
                    {
                        Context.SelectedItems.Add(item);
                    }
                }

                Context.SelectedItem = SelectedItems.FirstOrDefault();
            }
            else
            {
                Context.SelectedItem = SelectedItem;
            }

            Context.ClosePickerCallback?.Invoke();
        }

        /// <summary>
        /// Context selections are left untouched, so the caller keeps its previous values after the
        /// cancel callback.
        /// </summary>
        private async Task ClosePopupWithNotifyParent()
        {
            Context?.SelectionCanceledCallback?.Invoke();
            await OnClose();
        }

        protected virtual async Task OnClose()
        {
            await Dialog.ClosePopupAsync();
        }

        protected void SetPrefilteredList()
        {
            // Items and FilterExpression must both be set, because Where throws on a null source
            // or predicate. Example: items A, B, C, a filter matching only A, and selected C give
            // [A, C]. A selected item that also matches the filter appears twice, which Contains
            // tolerates.
            PrefilteredList = ((IEnumerable<object>)Items).Where(FilterExpression).ToList();

            // We always prefilter the selected items because they should be visible to the user
            // even if they don't fit the prefilter view
            if (SelectedItems != null) PrefilteredList.AddRange(SelectedItems);
        }

        protected virtual void PrefilterList()
        {
            SetPrefilteredList();
            // Subscribers re-run their view filter, which calls FilterItems against the new list.
            ExecutePrefilter?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void CleanPrefilter()
        {
            PrefilteredList = null;
            ExecutePrefilter?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool FilterItems(object obj)
        {
            // With no prefiltered list, every item passes.
            return PrefilteredList?.Contains(obj) ?? true;
        }

        #endregion
    }
}
