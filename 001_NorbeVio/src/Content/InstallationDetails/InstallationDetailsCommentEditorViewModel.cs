/*
 * Lets the user edit an installation's comment as a working copy and then keep or discard it. The
 * caller passes the installation model and an edit-mode flag as navigation data. Initialization
 * copies the model's comment into Comment and refreshes the properties and Save state that depend
 * on that data. Save writes the copy back onto the model before navigating back, while Cancel
 * navigates back and leaves the model unchanged.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;

namespace NorbeVio.Content.InstallationDetails
{
    public class InstallationDetailsCommentEditorViewModel : ContentViewModel<InstallationDetailsCommentEditorViewModel.NavigationData>
    {
        #region Fields

        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        private string _comment;

        #endregion

        #region Properties

        public string Comment
        {
            get => _comment;
            set => SetField(ref _comment, value);
        }

        public bool IsInEditMode => Context?.IsInEditMode == true;

        /// <summary>
        /// True only when edit mode is on and the settings rule allows comment changes; the
        /// settings are read again on each get.
        /// </summary>
        public bool IsAllowChangeComments => IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeComments;

        #endregion

        #region Commands

        public CustomCommand CancelCommand { get; }

        public CustomCommand SaveCommand { get; }

        #endregion

        #region Constructors

        public InstallationDetailsCommentEditorViewModel(ISettingsManager settingsManager)
        {
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            // Save is enabled only in edit mode. Its state is raised again in OnInitializeAsync,
            // after Context is set.
            SaveCommand = new CustomCommand(OnSaveExecute, parameter => IsInEditMode);
            _settingsManager = settingsManager;
        }

        #endregion
        
        #region Methods
        
        protected override Task OnInitializeAsync()
        {
            Comment = Context.Model.Comment;
            // Both properties are computed from Context, so bindings must be told they changed
            // once Context is available.
            OnPropertyChanged(nameof(IsInEditMode));
            OnPropertyChanged(nameof(IsAllowChangeComments));
            SaveCommand.RaiseCanExecuteChanged();
            return Task.FromResult(false);
        }

        private async Task OnSaveExecute(object parameter)
        {
            // Assigns straight onto the model passed in, so the caller sees the new comment after
            // navigating back.
            Context.Model.Comment = Comment;
            await Navigation.NavigateBackAsync();
        }
        
        #endregion
        
        public class NavigationData
        {
            public InstallationModel Model { get; }

            public bool IsInEditMode { get; }

            public NavigationData(InstallationModel model, bool isInEditMode)
            {
                Model = model;
                IsInEditMode = isInEditMode;
            }
        }
    }
}
