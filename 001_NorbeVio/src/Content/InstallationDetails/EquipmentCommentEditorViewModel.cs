/*
 * Backs a popup that creates or edits one equipment comment. OnInitializeAsync fills the text, the
 * internal flag and editability from the comment passed in the navigation data, or uses defaults
 * for a new comment. The validity of Text feeds IsValid, and each change of IsValid refreshes
 * whether SubmitCommand can run. SaveAsync fetches the stored model or creates one, copies the
 * form values and the current employee onto it, saves it, and closes the popup either way.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Core.Validation;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using NorbeVio.Bll.Constants;

namespace NorbeVio.Content.InstallationDetails
{
    public class EquipmentCommentEditorViewModel : ContentViewModel<EquipmentCommentEditorViewModel.NavigationData>
    {
        private readonly IInstallationManager _installationManager;
        private readonly ISettingsManager _settingsManager;
        private bool _isEditable;
        private bool _isInternal;

        public bool IsEditable
        {
            get => _isEditable;
            private set => SetField(ref _isEditable, value);
        }

        public bool IsInternal
        {
            get => _isInternal;
            set => SetField(ref _isInternal, value);
        }

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }

        public IDictionarySupport DictionarySupport { get; set; }
        public Validatable<string> Text { get; }


        public EquipmentCommentEditorViewModel(IInstallationManager installationManager,
            ISettingsManager settingsManager)
        {
            _installationManager = installationManager;
            _settingsManager = settingsManager;

            // The text must be non-empty and at most MaxLength.EquipmentCommentText characters;
            // the same limit is formatted into the error message.
            Text = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>(SharedStrings.EquipmentCommentEditor_TextRequiredValidation))
                .AddRule(
                    new MaxLengthValidationRule(MaxLength.EquipmentCommentText,
                        string.Format(SharedStrings.Common_Validations_CharacterLimit_Exceeded,
                            MaxLength.EquipmentCommentText)));
            Text.SubscribeValidityChange(EvaluateIsValid);

            // Re-queries SubmitCommand's CanExecute, so the submit button follows IsValid.
            IsValidChanged += (sender, args) =>
            {
                SubmitCommand.RaiseCanExecuteChanged();
            };

            // Submit is enabled only while IsValid is true.
            SubmitCommand = new CustomCommand(async () => await  SaveAsync(), () => IsValid);
            CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
        }

        protected override async Task OnInitializeAsync()
        {
            DictionarySupport = new DictionarySupport(Dialog);

            if (Context.CommentToEdit != null)
            {
                Text.Value = Context.CommentToEdit.CommentMessage.Value;
                IsInternal = Context.CommentToEdit.IsInternal;
                // A comment written by someone else opens read-only, and SaveAsync then skips
                // saving.
                IsEditable =
                    Context.CommentToEdit
                        .IsOwnComment /* Users can edit only his own comments */;
            }
            else
            {
                Text.Value = string.Empty;
                IsInternal = false;
                IsEditable = true;
            }


            // Computes IsValid once after the values are loaded, so Submit starts out matching the
            // initial text.
            EvaluateIsValid();

            await Task.CompletedTask;
        }

        private void EvaluateIsValid()
        {
            IsValid = Text.IsValid;
        }

        private async Task SaveAsync()
        {
            // An invalid or read-only form saves nothing, but the popup still closes below.
            if (IsValid && IsEditable)
            {
                EquipmentCommentModel model;

                if (Context.CommentToEdit != null)
                {
                    // An edited comment is fetched by key, so any fields this form doesn't set
                    // keep their stored values; only a new comment gets a CreationDate.
                    model = _installationManager.GetEquipmentCommentModel(Context.CommentToEdit.Key);
                }
                else
                {
                    model = new EquipmentCommentModel { CreationDate = DateTime.Now };
                }
                model.Text = Text.Value;
                // The employee id is overwritten with the current user's id on every save.
                model.EmployeeId = _settingsManager.GetSettings().IdAns;
                model.InstallationId = Context.EquipmentId;
                model.IsInternal = IsInternal;

                _installationManager.SaveEquipmentCommentModel(model);
            }

            await Dialog.ClosePopupAsync();
        }

        public class NavigationData
        {
            /// <summary>
            /// Excluded from JSON, so EquipmentId is the only property here that is serialized.
            /// </summary>
            [JsonIgnore]
            public EquipmentCommentListItemViewModel CommentToEdit { get; set; }


            public int EquipmentId { get; set; }
            
        }
    }
}
