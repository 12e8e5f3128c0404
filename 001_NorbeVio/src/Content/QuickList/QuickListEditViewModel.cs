/*
 * Backs a dialog that adds, edits or copies a quick list, and keeps its name non-empty and unique
 * before saving. The navigation data supplies the mode and the list id. OnInitializeAsync loads
 * any existing name and sets the title and starting name for that mode. Each name change re-runs
 * the uniqueness check through the quick list manager, which updates IsValid and, in turn, the
 * submit command's enabled state. Submitting saves through the manager, flags the settings that
 * quick lists changed, and navigates back with a ScreenResult holding the id and whether a list
 * was created.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuickList
{
    public class QuickListEditViewModel : ContentViewModel<QuickListEditViewModel.NavigationData>
    {
        [JsonIgnore]
        private readonly IQuicklistManager _quicklistManager;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        #region Fields

        private string _quicklistName;

        #endregion

        #region Properties

        public string DialogTitle { get; set; }

        public ICommand CancelCommand { get; set; }
        public ICommand SubmitCommand { get; set; }

        public string QuickListName
        {
            get => _quicklistName;
            set
            {
                // The invalid flag is re-announced and validity re-evaluated only when SetField
                // reports a change.
                if (SetField(ref _quicklistName, value))
                {
                    OnPropertyChanged(nameof(IsQuicklistnameInvalid));
                    EvaluateIsValid();
                }
            }
        }
        /// <summary>
        /// A null or empty name is always invalid. In Edit mode the list's own id is passed with
        /// the name to the uniqueness check; Add and Copy pass 0.
        /// </summary>
        public bool IsQuicklistnameInvalid => !string.IsNullOrEmpty(QuickListName) ? !_quicklistManager.IsQuicklistNameUnique(Context.Mode == NavigationData.ViewMode.Edit ? Context.Id : 0, QuickListName) : true;

        private void EvaluateIsValid()
        {
            IsValid = !IsQuicklistnameInvalid;
        }

        #endregion

        public QuickListEditViewModel(IQuicklistManager quicklistManager, ISettingsManager settingsManager)
        {
            _quicklistManager = quicklistManager;
            _settingsManager = settingsManager;

            // Keeps the submit command's enabled state in step with IsValid.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();
            SubmitCommand = new CustomCommand(SubmitCommandHandler, () => IsValid);
            // Cancel returns the incoming id with false, because nothing was created.
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync(new ScreenResult(Context.Id, false)));
        }

        protected override Task OnInitializeAsync()
        {
            // An id of 0 means there is no existing list, so nothing is loaded and the name starts
            // empty.
            var quicklist = Context.Id == 0 ? null : _quicklistManager.GetQuicklist(Context.Id);
            QuickListName = quicklist?.Name ?? string.Empty;

            switch (Context.Mode)
            {
                case NavigationData.ViewMode.Add:
                    DialogTitle = SharedStrings.Common_Add;
                    QuickListName = string.Empty;
                    break;

                case NavigationData.ViewMode.Edit:
                    DialogTitle = SharedStrings.Common_Edit;
                    QuickListName = quicklist?.Name ?? string.Empty;
                    break;

                case NavigationData.ViewMode.Copy:
                    DialogTitle = SharedStrings.Common_Copy;
                    // Copy seeds the name from the source list plus a lower-cased suffix: for
                    // example, "Tools" becomes "Tools - " followed by the lowered copy string.
                    QuickListName = (quicklist?.Name ?? string.Empty) + " - " + SharedStrings.Common_Copy.ToLower();
                    break;
            }

            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(QuickListName));

            return Task.FromResult(false);
        }

        private async Task SubmitCommandHandler()
        {
            Save();
            // In Add and Copy mode, Save has already replaced Context.Id with the new list's id,
            // so the caller receives that id and true. Edit returns the unchanged id and false.
            await Navigation.NavigateBackAsync(new ScreenResult(Context.Id, Context.Mode != NavigationData.ViewMode.Edit));
        }

        private void Save()
        {
            IsBusy = true;
            // Edit targets the existing id; Add and Copy send 0 in the model.
            var model = new Bll.Models.QuicklistModel {
                IdQuickList = Context.Mode == NavigationData.ViewMode.Edit ? Context.Id : 0,
                Name = QuickListName
            };

            if (Context.Mode == NavigationData.ViewMode.Add || Context.Mode == NavigationData.ViewMode.Copy)
            {
                // For Copy, the source list's id is passed as the second argument; Add passes 0.
                // The returned id overwrites Context.Id, which the submit handler then sends back.
                Context.Id = _quicklistManager.CreateQuicklist(model, Context.Mode == NavigationData.ViewMode.Copy ? Context.Id : 0);
            }
            else{
                _quicklistManager.UpdateQuicklist(model);
            }

            // Raised after both create and update.
            _settingsManager.SetQuicklistChangedFlag();
            IsBusy = false;
        }

        public class NavigationData
        {
            public NavigationData(ViewMode mode, int id)
            {
                Mode = mode;
                Id = id;
            }

            public enum ViewMode
            {
                Add,
                Edit,
                Copy
            }

            public ViewMode Mode { get; set; }
            public int Id { get; set; }
        }

        public class ScreenResult
        {
            public ScreenResult(int quicklistId, bool newQuicklistCreated)
            {
                QuicklistId = quicklistId;
                NewQuicklistCreated = newQuicklistCreated;
            }

            public int QuicklistId { get; }
            public bool NewQuicklistCreated { get; }
        }
    }
}
