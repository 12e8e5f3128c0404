/*
 * Backs a list options popup that edits whether done and dismissed events are shown, which
 * grouping is used and whether groups collapse. The constructor reads the show flags from shared
 * preferences, while OnInitializeAsync takes the grouping data from the NavigationData Context,
 * which Save also reads. Save stores the choices and awaits the caller's callback before closing;
 * Cancel closes without storing anything.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Events.ListOptions
{
    public class EventListOptionsViewModel : ContentViewModel<EventListOptionsViewModel.NavigationData>
    {
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Carries the caller's inputs: the grouping choices, the current choice, a callback
        /// awaited on save, and the screen id under which the collapse preference is kept.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(List<PickerItem> groupingFieldList,
                                  PickerItem selectedGrouping,
                                  Func<PickerItem, Task> saveAction,
                                  string screenId)
            {
                GroupingFieldList = groupingFieldList;
                SelectedGrouping = selectedGrouping;
                ParentScreenId = screenId;
                OnSaveAction = saveAction;
            }
            public List<PickerItem> GroupingFieldList { get; }
            public PickerItem SelectedGrouping { get; }
            public Func<PickerItem, Task> OnSaveAction { get; }
            public string ParentScreenId { get; }
        }

        public bool ShowDone
        {
            get => _showDone;
            set => SetField(ref _showDone, value);
        }
        private bool _showDone;

        public bool ShowDismissed
        {
            get => _showDismissed;
            set => SetField(ref _showDismissed, value);
        }
        private bool _showDismissed;

        public List<PickerItem> GroupingFieldList
        {
            get => _groupingFieldList;
            set => SetField(ref _groupingFieldList, value);
        }
        private List<PickerItem> _groupingFieldList;

        public PickerItem SelectedGrouping
        {
            get => _selectedGrouping;
            set
            {
                // Visibility is recomputed only when SetField reports a change, and the option is
                // hidden while the first list entry is selected; this reads GroupingFieldList, so
                // that list must be assigned first.
                if (SetField(ref _selectedGrouping, value))
                {
                    IsCollapseVisible = value != GroupingFieldList.FirstOrDefault();
                }
            }
        }
        private PickerItem _selectedGrouping;

        public bool IsCollapseChecked
        {
            get => _isCollapseChecked;
            set => SetField(ref _isCollapseChecked, value);
        }
        private bool _isCollapseChecked;

        public bool IsCollapseVisible
        {
            get => _isCollapseVisible;
            set => SetField(ref _isCollapseVisible, value);
        }
        private bool _isCollapseVisible;

        public ICommand CancelCommand { get; }

        public ICommand SaveCommand { get; }

        public EventListOptionsViewModel(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;
            ShowDismissed = _sharedPreferences.ShowDismissedEvents;
            ShowDone = _sharedPreferences.ShowDoneEvents;
            SaveCommand = new CustomCommand(async () => await Save());
            CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
        }

        private async Task Save()
        {
            _sharedPreferences.ShowDismissedEvents = ShowDismissed;
            _sharedPreferences.ShowDoneEvents = ShowDone;

            // The collapse setting is stored per ParentScreenId and only while the option is
            // visible, so the checkbox value is not written while the first grouping is selected.
            if (IsCollapseVisible)
            {
                _sharedPreferences.SetShouldCollapseGroups(Context.ParentScreenId, IsCollapseChecked);
            }

            // The preferences are written before this point, so they are already stored when the
            // callback runs; the popup closes only after the callback completes.
            await Context.OnSaveAction.Invoke(SelectedGrouping);
            await Dialog.ClosePopupAsync();
        }

        protected override Task OnInitializeAsync()
        {
            Title = SharedStrings.Common_ListOptions;

            // This is assigned before SelectedGrouping because the SelectedGrouping setter calls
            // FirstOrDefault on it.
            GroupingFieldList = Context.GroupingFieldList;
            SelectedGrouping = Context.SelectedGrouping;
            // The setter skips this when the value is unchanged: for a null selected grouping and
            // a non-empty list, SetField sees no change, so without this line IsCollapseVisible
            // would stay false instead of true.
            IsCollapseVisible = SelectedGrouping != GroupingFieldList.FirstOrDefault();
            IsCollapseChecked = _sharedPreferences.GetShouldCollapseGroups(Context.ParentScreenId);
            return Task.FromResult(false);
        }
    }
}
