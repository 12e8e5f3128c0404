/*
 * Backs a text-editing screen where the user builds a description by typing and by picking entries
 * from task, object and location lists that belong to a selectable dictionary type. On
 * initialization it takes the starting text, length limit and topic from the navigation data. It
 * loads the dictionary types, restores the last type used for the topic and fills the three lists
 * for it. Picking an entry routes its text through AppendText, which inserts it at the tracked
 * cursor or replaces the selection, then locks the cursor against editor updates. Submit stores
 * the chosen type for the topic, closes the screen and hands the text to the SetText callback;
 * cancel closes the screen and hands back null.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Enums;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Dictionary
{
    public class DictionaryInfoViewModel : ContentViewModel<DictionaryInfoViewModel.NavigationData>
    {
        /// <summary>
        /// Input for the screen: starting text, an optional title override, the length limit, the
        /// topic used to remember the dictionary type, whether the screen is a popup, and the
        /// result callback.
        /// </summary>
        public class NavigationData
        {
            public string Text { get; set; }
            public string Title { get; set; }
            public int MaxLength { get; set; }
            public DictionaryType Type { get; set; }
            public bool PickerMode { get; set; }

            /// <summary>
            /// Called after the screen closes, with the final description on submit and null on
            /// cancel; it is invoked without a null check, so callers must set it.
            /// </summary>
            public Action<string> SetText;
        }

        #region Fields

        [JsonIgnore]
        private readonly IDictionaryManager _dictionaryManager;

        /// <summary>
        /// When true, the cursor setters keep the stored position and only re-raise the change
        /// notification, so a bound editor is pushed back to it. It is set true after each
        /// programmatic insertion and cleared by TextEditorFocused.
        /// </summary>
        private bool _ignoreAttemptToChangeCursor = false;

        private int _cursorStart;
        private int _cursorEnd;

        private string _description;
        private int _maximumLength;

        private List<DictionaryItemModel> _tasks;
        private DictionaryItemModel _selectedTask;

        private List<DictionaryItemModel> _objects;
        private DictionaryItemModel _selectedObject;

        private List<DictionaryItemModel> _locations;
        private DictionaryItemModel _selectedLocation;

        private DictionaryTypeModel _selectedDictionaryType;
        private List<DictionaryTypeModel> _dictionaryTypes;

        #endregion

        #region Properties

        /// <summary>
        /// Uses the title passed in the navigation data when it is non-empty, otherwise the
        /// localized default.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                if (!string.IsNullOrEmpty(Context.Title))
                {
                    return Context.Title;
                }

                return SharedStrings.DictionaryInfo_Title;
            }
        }

        public int CursorStart
        {
            get => _cursorStart;
            set
            {
                if (!_ignoreAttemptToChangeCursor)
                {
                    SetField(ref _cursorStart, value);
                }
                else
                {
                    // Re-announcing the unchanged value makes the binding reset the editor's
                    // cursor to the stored position.
                    OnPropertyChanged(nameof(CursorStart));
                }
            }
        }

        public int CursorEnd
        {
            get => _cursorEnd;
            set
            {
                if (!_ignoreAttemptToChangeCursor)
                {
                    SetField(ref _cursorEnd, value);
                }
                else
                {
                    OnPropertyChanged(nameof(CursorEnd));
                }
            }
        }

        /// <summary>
        /// Re-enables cursor tracking once the user focuses the editor, so their own cursor moves
        /// are recorded again.
        /// </summary>
        public void TextEditorFocused()
        {
            _ignoreAttemptToChangeCursor = false;
        }

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public int MaximumLength
        {
            get => _maximumLength;
            set => SetField(ref _maximumLength, value);
        }

        public List<DictionaryItemModel> Tasks
        {
            get => _tasks;
            set => SetField(ref _tasks, value);
        }

        public DictionaryItemModel SelectedTask
        {
            get => _selectedTask;

            set
            {
                SetField(ref _selectedTask, value);

                // AppendText runs for every non-null assignment, even when the value equals the
                // current selection.
                if (value != null)
                {
                    AppendText(_selectedTask.Text);
                }
            }
        }

        /// <summary>
        /// Computed, so it is not announced with Tasks; UpdateTaskObjectsLocations raises its
        /// notification.
        /// </summary>
        public bool HasTasks => Tasks != null && Tasks.Any();

        public List<DictionaryItemModel> Objects
        {
            get => _objects;
            set => SetField(ref _objects, value);
        }

        public DictionaryItemModel SelectedObject
        {
            get => _selectedObject;

            set
            {
                SetField(ref _selectedObject, value);

                if (value != null)
                {
                    AppendText(_selectedObject.Text);
                }
            }
        }

        public bool HasObjects => Objects != null && Objects.Any();

        public List<DictionaryItemModel> Locations
        {
            get => _locations;
            set => SetField(ref _locations, value);
        }

        public DictionaryItemModel SelectedLocation
        {
            get => _selectedLocation;

            set
            {
                SetField(ref _selectedLocation, value);

                if (value != null)
                {
                    AppendText(_selectedLocation.Text);
                }
            }
        }

        public bool HasLocations => Locations != null && Locations.Any();

        public DictionaryTypeModel SelectedDictionaryType
        {
            get => _selectedDictionaryType;
            set
            {
                SetField(ref _selectedDictionaryType, value);

                // Changing the type reloads all three entry lists for the new type id.
                UpdateTaskObjectsLocations();
            }
        }

        public bool HasDictionaryTypes => DictionaryTypes != null && DictionaryTypes.Any();

        public List<DictionaryTypeModel> DictionaryTypes
        {
            get => _dictionaryTypes;
            set => SetField(ref _dictionaryTypes, value);
        }

        #endregion

        #region Commands

        public ICommand CancelCommand { get; }

        public ICommand SubmitCommand { get; }

        public ICommand SelectionCanceled { get; }

        #endregion

        public DictionaryInfoViewModel(IDictionaryManager dictionaryManager)
        {
            _dictionaryManager = dictionaryManager;

            CancelCommand = new CustomCommand(async () => { await CancelCommandHandler(); });
            SubmitCommand = new CustomCommand(async () => { await ExecuteSubmitCommand(); });
            // Completes at once without changing any state.
            SelectionCanceled = new CustomCommand(ExecuteSelectionCanceled);
        }

        #region Private Methods

        private async Task CloseScreen()
        {
            // In picker mode the screen is a popup and is closed, otherwise navigation goes back.
            if (Context.PickerMode)
            {
                await Dialog.ClosePopupAsync();
            }
            else
            {
                await Navigation.NavigateBackAsync();
            }
        }

        private async Task CancelCommandHandler()
        {
            await CloseScreen();
            Context.SetText.Invoke(null);
        }

        private Task ExecuteSelectionCanceled()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds text at the end with one separating space unless the description is empty or
        /// already ends in a space, e.g. "Check" plus "pump" gives "Check pump" and a cursor of 10.
        /// </summary>
        private void AppendTextByLastCharacter(string text)
        {
            if (string.IsNullOrEmpty(Description))
            {
                Description = text;
            }
            else if (Description.EndsWith(" "))
            {
                Description += text;
            }
            else
            {
                Description = Description + " " + text;
            }

            // The flag is cleared first so the setters below store the new end position, then set
            // again to lock it.
            _ignoreAttemptToChangeCursor = false;

            CursorStart = Description?.Length ?? 0;
            CursorEnd = Description?.Length ?? 0;

            _ignoreAttemptToChangeCursor = true;
        }

        private void AppendTextByCustomPosition(string text)
        {
            if (string.IsNullOrEmpty(Description))
            {
                // An empty description goes through AppendText's empty case, which sets the text
                // and cursor directly.
                AppendText(text);
                return;
            }

            text = text ?? string.Empty;

            // Requires CursorStart within the description; AppendText only calls this with a
            // collapsed cursor before the end.
            string before = Description.Substring(0, CursorStart);
            string after = Description.Substring(CursorStart);

            // Spaces are added only where both neighbours are non-empty and neither already
            // supplies a space. E.g. "fix valve" with cursor 4 and text "main": before is "fix "
            // and needs no space, after is "valve" and gets one, giving "fix main valve" with
            // cursor 4 + 5 = 9.
            string spaceBefore = (!string.IsNullOrEmpty(before)
                        && !before.EndsWith(" ")
                        && !string.IsNullOrEmpty(text) && !text.StartsWith(" ")) ? " " : string.Empty;

            string spaceAfter = (!string.IsNullOrEmpty(text)
                && !text.EndsWith(" ")
                        && !string.IsNullOrEmpty(after)
                        && !after.StartsWith(" ")) ? " " : string.Empty;

            text = spaceBefore + text + spaceAfter;

            Description = $"{before}{text}{after}";

            _ignoreAttemptToChangeCursor = false;

            CursorStart = (before?.Length ?? 0) + (text?.Length ?? 0);
            CursorEnd = (before?.Length ?? 0) + (text?.Length ?? 0);

            _ignoreAttemptToChangeCursor = true;
        }

        /// <summary>
        /// An empty description takes the text as is. A collapsed cursor at or past the end
        /// appends, a collapsed cursor inside the text inserts, and a non-empty selection is
        /// replaced.
        /// </summary>
        private void AppendText(string text)
        {
            if (string.IsNullOrEmpty(Description))
            {
                Description = text;

                _ignoreAttemptToChangeCursor = false;

                CursorStart = (text?.Length ?? 0);
                CursorEnd = (text?.Length ?? 0);

                _ignoreAttemptToChangeCursor = true;

                return;
            }

            if (CursorStart == CursorEnd)
            {
                if (CursorEnd >= Description.Length)
                {
                    AppendTextByLastCharacter(text);
                }
                else
                {
                    AppendTextByCustomPosition(text);
                }

                return;
            }

            // Selection replacement adds no padding spaces.
            ReplaceSelectedText(text);
        }

        /// <summary>
        /// Requires CursorStart ≤ CursorEnd ≤ description length. E.g. "red car" with selection
        /// 0..3 and text "blue" gives "blue car" and cursor 4.
        /// </summary>
        private void ReplaceSelectedText(string text)
        {
            string before = Description.Substring(0, CursorStart);
            string after = Description.Substring(CursorEnd);

            Description = $"{before}{text}{after}";

            _ignoreAttemptToChangeCursor = false;

            CursorStart = (before?.Length ?? 0) + (text?.Length ?? 0);
            CursorEnd = (before?.Length ?? 0) + (text?.Length ?? 0);

            _ignoreAttemptToChangeCursor = true;
        }

        private async Task ExecuteSubmitCommand()
        {
            // Id 0 is stored when no type is selected, and on load 0 makes initialization fall
            // back to the first type.
            _dictionaryManager.SaveLastUsedDictionaryTypeByTopic(Context.Type, SelectedDictionaryType?.Id ?? 0);

            await CloseScreen();

            Context.SetText.Invoke(Description);
        }

        private void UpdateTaskObjectsLocations()
        {
            // Id 0 is passed when no type is selected.
            Tasks = _dictionaryManager.GetTaskDictionaryByTopic(SelectedDictionaryType?.Id ?? 0);
            Objects = _dictionaryManager.GetObjectDictionaryByTopic(SelectedDictionaryType?.Id ?? 0);
            Locations = _dictionaryManager.GetLocationDictionaryByTopic(SelectedDictionaryType?.Id ?? 0);

            // The Has* properties are computed, so their notifications are raised here after the
            // lists change.
            OnPropertyChanged(nameof(HasTasks));
            OnPropertyChanged(nameof(HasObjects));
            OnPropertyChanged(nameof(HasLocations));
        }

        protected override Task OnInitializeAsync()
        {
            // Description is set directly rather than through AppendText, so the cursor lock stays
            // off and the cursor can be placed when the page appears.
            Description = Context.Text;
            MaximumLength = Context.MaxLength;

            DictionaryTypes = _dictionaryManager.GetDictionaryTypes();

            int selectedId = _dictionaryManager.GetLastUsedDictionaryIdByTopic(Context.Type);

            // A stored id of 0 selects the first type. Any other id selects the matching type, or
            // null if none matches, which still triggers a reload with id 0.
            if (selectedId == 0)
            {
                SelectedDictionaryType = DictionaryTypes.FirstOrDefault();
            }
            else
            {
                SelectedDictionaryType = DictionaryTypes.FirstOrDefault(type => type.Id == selectedId);
            }

            // Reloads the lists after the selection setter already did, so they match the final
            // selection.
            UpdateTaskObjectsLocations();

            OnPropertyChanged(nameof(HasDictionaryTypes));

            return Task.FromResult(false);
        }

        /// <summary>
        /// Once the page is shown, the cursor starts at the end of the initial text.
        /// </summary>
        protected override Task OnInitializeAsyncPagePresented()
        {
            CursorStart = Description?.Length ?? 0;
            CursorEnd = Description?.Length ?? 0;

            return Task.FromResult(false);
        }

        #endregion
    }
}
