using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Shared;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form.ItemPicker
{
    /// <summary>
    /// Picker popup that adds word search, an optional prefilter, select all/none for multi-select,
    /// and a sort field and direction stored per picker name.
    /// </summary>
    public class ItemPickerViewModel : ItemPickerPopupViewModel
    {
        #region private members

        private IListInfoBarViewModel _listInfoBar;
        private bool _isSearchVisible;
        private SelectButtonStateEnum _selectButtonState;
        private ICommand _selectAllCommand;
        private ICommand _selectNoneCommand;
        private ICommand _showSearchCommand;
        private readonly ItemPickerSearchBarViewModel _searchBar;
        #endregion

        #region public structures

        /// <summary>
        /// Enumeration for the possible states of the all/none button
        /// </summary>
        public enum SelectButtonStateEnum
        {
            All,
            None
        }
        #endregion
        #region properties
        /// <inheritdoc cref="IListInfoBarViewModel"/>
        public IListInfoBarViewModel ListInfoBar
        {
            get => _listInfoBar;
            protected set => SetField(ref _listInfoBar, value);
        }

        /// <inheritdoc cref="ItemPickerPopupViewModel.IsPreFilterActive"/>
        public override bool IsPreFilterActive
        {
            get => _isPreFilterActive;
            set
            {
                SetField(ref _isPreFilterActive, value);
                // The prefilter state is pushed to the context and applied to the list only while
                // the prefilter control is visible. Otherwise only the flag is stored.
                if (IsPrefilterVisible)
                {
                    Context.Prefilter.IsPrefilterEnabled = _isPreFilterActive;
                    if (_isPreFilterActive)
                    {
                        PrefilterList();
                    }
                    else
                    {
                        CleanPrefilter();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether search is visible or not.
        /// </summary>
        public bool IsSearchVisible
        {
            get => _isSearchVisible;
            set
            {
                SetField(ref _isSearchVisible, value);
                // Select-none is only visible during search, so its visibility is refreshed with
                // it.
                OnPropertyChanged(nameof(IsSelectNoneVisible));
            }
        }

        /// <summary>
        /// Gets or sets the state of the SelectButton
        /// </summary>
        public SelectButtonStateEnum SelectButtonState
        {
            get => _selectButtonState;
            protected set => SetField(ref _selectButtonState, value);
        }

        /// <summary>
        /// Gets the command that should be executed for the select all button
        /// </summary>
        public ICommand SelectAllCommand => _selectAllCommand ??= new CustomCommand<SfListView>(SelectAll);

        /// <summary>
        /// Gets the command that should be executed for the select none button
        /// </summary>
        public ICommand SelectNoneCommand => _selectNoneCommand ??= new CustomCommand<SfListView>(SelectNone);

        /// <summary>
        /// Gets the command that should be executed for the search button
        /// </summary>
        public ICommand ShowSearchCommand => _showSearchCommand ??= new CustomCommand(ShowSearch);

        /// <summary>
        /// Gets a value indicating whether the selectAll icon is shown or not
        /// </summary>
        public bool IsSelectAllVisible => Context?.IsMultiSelect ?? false;

        /// <summary>
        /// Gets or sets the selected filter items
        /// </summary>
        public List<PickerItemModel> SelectedFilterItems { get; set; }

        /// <summary>
        /// Gets a value indicating whether the selectNone icon is shown or not
        /// </summary>
        public bool IsSelectNoneVisible => (Context?.IsMultiSelect ?? false) && IsSearchVisible;

        /// <inheritdoc cref="ItemPickerSearchBarViewModel"/>
        public ItemPickerSearchBarViewModel SearchBar => _searchBar;
        #endregion

        public ItemPickerViewModel(ISharedPreferences sharedPreferences) : base(sharedPreferences)
        {
            // ExecuteSearch mode refilters the list on each search run, whose timing depends on
            // the search bar.
            _searchBar = new ItemPickerSearchBarViewModel { SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch };
            _searchBar.MarkAsInitialized();
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            ListInfoBar = new ListInfoBarViewModel
            {
                SortingLabelClickCommand = new CustomCommand(async () => await ExecuteSortingCommand()),
                DisplayedItemsCount = Context.ItemsCount,
                TotalItemsCount = Context.ItemsCount,
                SelectedSortingFieldName = Sorting?.DisplayName,
                SelectedSortingOrder = Sorting?.Direction ?? SortingOrder.Ascending,
                ShowSortingInfo = Context.FieldDescriptors != null
            };

            if (Context.Prefilter != null)
            {
                FilterExpression = Context.Prefilter.FilterExpression;
                // Same visibility rule as ShowSearch. It is set before IsPreFilterActive because
                // that setter only applies the prefilter while it is visible.
                IsPrefilterVisible = Context.Prefilter.IsPrefilterVisible && (IsSearchVisible || Context.Prefilter.IsPrefilterEnabled);
                IsPreFilterActive = Context.Prefilter.IsPrefilterEnabled;
            }

            // These values come from Context, which is only ready after initialization, so
            // bindings are told to read them again.
            OnPropertyChanged(nameof(IsSelectAllVisible));
            OnPropertyChanged(nameof(LabelPath));
            OnPropertyChanged(nameof(DescriptionPath));
            OnPropertyChanged(nameof(IconPath));
        }

        /// <summary>
        /// Shows the popup to select sorting options or changes the sorting direction
        /// </summary>
        private async Task ExecuteSortingCommand()
        {
            // With one sortable field there is nothing to choose, so a tap flips the direction
            // instead of opening the popup.
            if (FieldDescriptors.Count == 1)
            {
                Sorting.Direction = Sorting.Direction == SortingOrder.Ascending ? SortingOrder.Descending : SortingOrder.Ascending;
                OnPropertyChanged(nameof(Sorting));
                ListInfoBar.SelectedSortingOrder = Sorting.Direction;
                _sharedPreferences.SetSortingOrderPicker(Context?.PickerName, Sorting.Direction);
            }
            else
            {
                var fields = FieldDescriptors.Select(m => new FieldViewModel(m.PropertyName, m.DisplayName)).ToList();
                // First throws if the current sort property is not among the descriptors, so
                // Sorting must always be one of them.
                var selectedField = fields.First(i => i.Name == Sorting.PropertyName);
                var param = new SortingPopupParameters(fields, selectedField, Sorting.Direction,
                    OnSortingFieldChanged,
                    OnSortingDirectionChanged);

                await Dialog.ShowPopupAsync<SortingPopupViewModel, SortingPopupParameters>(param, PopupStyles.Auto(), true);
            }
        }

        private Task OnSortingFieldChanged(FieldViewModel field)
        {
            var fieldDescriptor = FieldDescriptors.FirstOrDefault(d => d.PropertyName == field.Name);
            // An unknown field name is ignored and leaves the sorting unchanged.
            if (fieldDescriptor == null)
            {
                return Task.CompletedTask;
            }
            // The new field keeps the current direction, and the field and direction are saved
            // together under the picker name.
            fieldDescriptor.Direction = Sorting.Direction;
            Sorting = fieldDescriptor;
            ListInfoBar.SelectedSortingFieldName = field.Label;

            _sharedPreferences.SetSortingFieldPicker(Context?.PickerName, fieldDescriptor.PropertyName);
            _sharedPreferences.SetSortingOrderPicker(Context?.PickerName, fieldDescriptor.Direction);

            return Task.CompletedTask;
        }

        private Task OnSortingDirectionChanged(SortingOrder direction)
        {
            // Direction is changed on the Sorting object in place, so the property change is
            // raised by hand for bindings to pick it up.
            Sorting.Direction = direction;
            OnPropertyChanged(nameof(Sorting));
            ListInfoBar.SelectedSortingOrder = direction;

            _sharedPreferences.SetSortingOrderPicker(Context?.PickerName, Sorting.Direction);

            return Task.CompletedTask;
        }

        protected override async Task OnClose()
        {
            await Dialog.ClosePopupAsync();
        }

        public override bool FilterItems(object obj)
        {
            // The label and description paths are read by reflection and cast to string, so each
            // path must name a string property. A missing path counts as an empty string.
            var labelText = !string.IsNullOrEmpty(LabelPath) ? (string)obj.GetProperty(LabelPath) : string.Empty;
            var descriptionText = !string.IsNullOrEmpty(DescriptionPath) ? (string)obj.GetProperty(DescriptionPath) : string.Empty;

            // With no prefilter every item passes this step. Otherwise only items contained in the
            // prefiltered list pass, and a null item never does.
            var isMatch = PrefilteredList == null || obj != null && PrefilteredList.Contains(obj);

            var isValidSearch = false;
            if (isMatch)
            {
                if (string.IsNullOrEmpty(_searchBar.SearchText))
                {
                    isValidSearch = true;
                }
                else
                {
                    // Splitting on an empty separator array splits on whitespace.
                    // RemoveEmptyEntries drops the empty pieces that repeated spaces would leave,
                    // and lowercasing both sides makes the match case-insensitive.
                    var searchStrings = _searchBar.SearchText.ToLowerInvariant().Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
                    isValidSearch = IsMatch((labelText + " " + descriptionText).ToLowerInvariant(), searchStrings);
                }
            }
            return isMatch && isValidSearch;
        }

        /// <summary>
        /// Check if all search strings can be found within the text
        /// </summary>
        /// <param name="text">The text to check</param>
        /// <param name="searchStrings">The search strings</param>
        /// <returns>True if the text contains all search strings, otherwise false</returns>
        private bool IsMatch(string text, string[] searchStrings)
        {
            // Every word must occur somewhere in the text, in any order. For example "pump 12"
            // matches "Water pump B12" because both "pump" and "12" are substrings. Empty text
            // never matches, even for a search that has words.
            return !string.IsNullOrEmpty(text) && searchStrings.All(x => text.Contains(x));
        }

        /// <summary>
        /// Select all items or remove past selection depending on the current state of the <see cref="SelectButtonStateEnum"/>
        /// </summary>
        /// <param name="listView">SfListView</param>
        private Task SelectAll(SfListView listView)
        {
            if (SelectButtonState == SelectButtonStateEnum.All)
            {
                // add all values that are not already selected, limited to the prefiltered list if one exists
                // and to the items that match the current search
                var candidates = (PrefilteredList ?? (Items as IEnumerable<object>))?.Where(FilterItems);
                if (candidates != null)
                {
                    // Except skips items already selected, so the same item is never added twice.
                    // Candidates come from the prefilter when one exists, so hidden items outside
                    // it are not selected.
                    foreach (var item in candidates.Except(SelectedItems))
                    {
                        SelectedItems.Add(item);
                    }

                    // The list view is refreshed by hand so it shows the selection changes made
                    // directly on SelectedItems.
                    listView.RefreshView();
                }

                // While search is open the button stays on "All". This lets the user select the
                // matches of each new search, and clearing is left to the separate select-none
                // button shown during search.
                if (!IsSearchVisible)
                {
                    SelectButtonState = SelectButtonStateEnum.None;
                }
            }
            else
            {
                // Second press of the toggle: clear everything and let the button offer "All"
                // again.
                SelectNone(listView);
                SelectButtonState = SelectButtonStateEnum.All;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Remove all selected items
        /// </summary>
        private Task SelectNone(SfListView listView)
        {
            SelectedItems.Clear();
            listView.RefreshView();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Toggle IsSearchVisible and update the state of the select button
        /// </summary>
        private Task ShowSearch()
        {
            if (!IsSearchVisible)
            {
                SelectButtonState = SelectButtonStateEnum.All;
            }
            else
            {
                // Closing search clears its text first, so the item count below is compared with
                // an unfiltered list.
                _searchBar.ClearSearchCommand.Execute(null);
                // if search was active and all items were selected, update selectButton:
                if (SelectedItems.Count == (Items as IEnumerable<object>)?.Count())
                {
                    SelectButtonState = SelectButtonStateEnum.None;
                }
            }
            IsSearchVisible = !IsSearchVisible;
            if (Context != null && Context.Prefilter != null)
            {
                // The prefilter control is shown only while search is open or the prefilter is
                // already active. This must run after IsSearchVisible is flipped so it uses the
                // new state.
                IsPrefilterVisible = Context.Prefilter.IsPrefilterVisible && (IsSearchVisible || IsPreFilterActive);
            }
            return Task.CompletedTask;
        }

        protected override void PrefilterList()
        {
            // The search is cleared before the new prefiltered list is built, and the search runs
            // again afterwards so the list view shows the new result.
            _searchBar.ClearSearchCommand.Execute(null);
            SetPrefilteredList();
            SearchBar.OnExecuteItemSearch();
        }

        protected override void CleanPrefilter()
        {
            PrefilteredList = null;
            _searchBar.ClearSearchCommand.Execute(null);
            SearchBar.OnExecuteItemSearch();
        }
    }
}
