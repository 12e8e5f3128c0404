/*
 * Screen for editing a grouping value. On initialization it copies the model from the context into
 * a clone, and all edits go to that clone. OK writes the clone into the context result, marks the
 * result successful, navigates back and then invokes the result callback. Back only navigates and
 * sets no result. The default values command swaps in a new clone filled from the settings' level
 * defaults.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingSubformViewModel : ContentViewModel<GroupingSubformParams>
    {
        private GroupingsEditorPropertyModel _bindableModel;
        private bool _isGroupingValid;
        private string _defaultValueImage;
        private bool _isDefaultValuesButtonVisible;
        private bool _isEnabled;
        private string _headerLabelText;

        public ICommand BackCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand DefaultValueCommand { get; }

        public GroupingsEditorPropertyModel BindableModel
        {
            get => _bindableModel;
            set => SetField(ref _bindableModel, value);
        }

        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            // Unlike the other properties this one bypasses SetField: it stores the value and
            // makes OkCommand re-check whether it can run.
            set
            {
                _isGroupingValid = value;
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string DefaultValueImage
        {
            get => _defaultValueImage;
            set => SetField(ref _defaultValueImage, value);
        }

        public bool IsDefaultValuesButtonVisible
        {
            get => _isDefaultValuesButtonVisible;
            set => SetField(ref _isDefaultValuesButtonVisible, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField(ref _isEnabled, value);
        }

        public string HeaderLabelText
        {
            get => _headerLabelText;
            set => SetField(ref _headerLabelText, value);
        }

        public GroupingSubformViewModel()
        {
            BackCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            OkCommand = new CustomCommand(async () =>
            {
                Context.Result.BindableModel = BindableModel;
                Context.Result.Successed = true;

                // Navigation completes before the callback runs, so the caller gets the result
                // after this screen has closed.
                await Navigation.NavigateBackAsync();
                Context.ResultCallback?.Invoke(Context.Result);
            });

            DefaultValueCommand = new CustomCommand(SetDefaultValues);
        }

        private Task SetDefaultValues()
        {
            // A level whose default is null or empty keeps its current value. For example, with
            // only a level 1 default set, only Level1Value changes. Assigning the new clone to
            // BindableModel replaces the whole bound model at once.
            var model = BindableModel.Clone();
            if (!String.IsNullOrEmpty(BindableModel.GroupingsSettings.Level1DefaultValue))
                model.Level1Value = BindableModel.GroupingsSettings.Level1DefaultValue;
            if (!String.IsNullOrEmpty(BindableModel.GroupingsSettings.Level2DefaultValue))
                model.Level2Value = BindableModel.GroupingsSettings.Level2DefaultValue;
            if (!String.IsNullOrEmpty(BindableModel.GroupingsSettings.Level3DefaultValue))
                model.Level3Value = BindableModel.GroupingsSettings.Level3DefaultValue;

            BindableModel = model;
            return Task.CompletedTask;
        }

        protected override Task OnInitializeAsync()
        {
            BindableModel = Context.BindableModel.Clone();

            // The button shows only when defaults exist and the form is editable.
            IsDefaultValuesButtonVisible = Context.BindableModel.GroupingsSettings.IsDefaultValueExists && Context.IsEnabled;
            IsEnabled = Context.IsEnabled;
            HeaderLabelText = Context.BindableModel.GroupingsSettings.LabelHeader;

            return Task.FromResult(false);
        }
    }
}
