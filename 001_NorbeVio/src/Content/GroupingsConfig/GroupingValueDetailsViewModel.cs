/*
 * A screen for adding, editing or viewing a single grouping value, driven by NavigationData built
 * through its Add, Edit or View factories. OnInitializeAsync copies the passed model into editable
 * fields and sets the title and enablement for the mode. Only in Add mode does it attach
 * validation that the value is non-empty and not already present. Submit builds a fresh
 * GroupingValueModel and returns it to the previous screen as a ScreenResult. Scan opens the
 * barcode screen, whose result arrives through ReactivateAsync and overwrites Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Test;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using static NorbeVio.Content.GroupingsConfig.GroupingValueDetailsViewModel.NavigationData;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingValueDetailsViewModel : ContentViewModel<GroupingValueDetailsViewModel.NavigationData>, IAcceptsResult<ScanResult>
    {
        private Validatable<string> _value;
        private string _description;
        private double _fixedPrice;
        private GroupingValuePickerItem _selectedParentModel;
        private IEnumerable<GroupingValuePickerItem> _parentGroupingItems;
        private bool _addNewMode;
        /// <summary>
        /// Starts true; only View mode turns it off.
        /// </summary>
        private bool _isEnabled = true;

        public bool IsEnabled { get => _isEnabled; private set => SetField(ref _isEnabled, value); }

        public Validatable<string> Value { get => _value; set => SetField(ref _value, value); }

        public string Description { get => _description; set => SetField(ref _description, value); }

        public double FixedPrice { get => _fixedPrice; set => SetField(ref _fixedPrice, value); }

        public GroupingValuePickerItem SelectedParentModel
        {
            get => _selectedParentModel;
            set => SetField(ref _selectedParentModel, value);
        }

        public IEnumerable<GroupingValuePickerItem> ParentGroupingItems
        {
            get => _parentGroupingItems;
            set => SetField(ref _parentGroupingItems, value);
        }

        public GroupingValuePickerItem NoneParentModel { get; set; }

        public bool AddNewMode { get => _addNewMode; private set => SetField(ref _addNewMode, value); }

        public ICommand CancelCommand { get; }

        public ICommand SubmitCommand { get; }

        public ICommand ScanCommand { get; }

        /// <summary>
        /// A new DictionarySupport instance is created on every read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public GroupingValueDetailsViewModel()
        {
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            // Submit is enabled by IsValid. Only Add mode wires IsValidChanged to re-query this,
            // so other modes keep their initial enablement.
            SubmitCommand = new CustomCommand(SubmitCommandHandler, () => IsValid);
            ScanCommand = new CustomCommand(ScanCommandHandler);
        }

        private async Task SubmitCommandHandler()
        {
            // This guard also blocks submission in View mode, even if the command is executed
            // directly.
            if (!IsValid || !IsEnabled)
                return;

            // A new model is built instead of mutating Context.Model, so the calling screen
            // decides how to apply it.
            var groupingValueModel = new GroupingValueModel(_value.Value, _description)
            {
                FixedPrice = _fixedPrice,
                DependOnValue = _selectedParentModel?.Value,
            };

            await Navigation.NavigateBackAsync(new ScreenResult(groupingValueModel));
        }

        private async Task ScanCommandHandler()
        {
            // No context is passed; the scanned text comes back later through ReactivateAsync.
            await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>();
        }

        public Task ReactivateAsync(ScanResult result)
        {
            OnBarcodeScanned(result);
            return Task.FromResult(false);
        }

        private void OnBarcodeScanned(ScanResult result)
        {
            // A null result clears the value, which in Add mode fails the non-empty rule.
            Value.Value = result?.Text;
        }

        protected override Task OnInitializeAsync()
        {
            // With no model, the fields start with empty value and description.
            var valueModel = Context.Model ?? new GroupingValueModel("", "");
            AddNewMode = Context.ScreenMode == Mode.Add;
            // A fresh Validatable is created on each initialization. Rules are added to it before
            // the model's value is copied in below, so that value is checked against them.
            Value = new Validatable<string>();
            switch (Context.ScreenMode)
            {
                case Mode.View:
                    IsEnabled = false;
                    Title = SharedStrings.Common_View;
                    break;
                case Mode.Edit:
                    Title = SharedStrings.Common_Edit;
                    break;
                case Mode.Add:
                    Title = SharedStrings.Common_Add;
                    IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();
                    Value.AddRule(new IsNotNullOrEmptyRule<string>());
                    // The duplicate check ignores case, so an existing "abc" rejects "ABC". It
                    // reads CurrentGroupingValue, which only the Add and Edit factories supply.
                    Value.AddRule(new CustomValidationRule<string>(s => !Context.CurrentGroupingValue.Contains(s, StringComparer.OrdinalIgnoreCase)));
                    // The screen's IsValid mirrors Value's validity, and that in turn drives the
                    // Submit command.
                    Value.SubscribeValidityChange(() => IsValid = Value.IsValid);
                    break;
            }
            Value.Value = valueModel.Value;
            Description = valueModel.Description;
            FixedPrice = valueModel.FixedPrice;

            // The parent picker is only built when parent values exist; otherwise
            // SelectedParentModel stays null and the submitted DependOnValue is null.
            if (Context.ParentGroupingItems != null && Context.ParentGroupingItems.Any())
            {
                NoneParentModel = new GroupingValuePickerItem(
                    new GroupingValueModel("", SharedStrings.Common_OptionNone));
                // The None entry is placed first, ahead of one picker item per parent value.
                ParentGroupingItems = new[] { NoneParentModel }
                    .Union(Context.ParentGroupingItems.Select(item => new GroupingValuePickerItem(item)))
                    .ToList();
                // The saved parent is matched by Value. When DependOnValue matches no item, None
                // is selected.
                SelectedParentModel =
                    ParentGroupingItems.FirstOrDefault(i => i.Value == valueModel.DependOnValue) ??
                    NoneParentModel;
            }
            
            return Task.FromResult(false);
        }

        /// <summary>
        /// Carries the model, the parent candidates, the existing values and the mode. The setters
        /// are private, so instances come only from the factories below.
        /// </summary>
        public class NavigationData
        {
            public enum Mode
            {
                Add,
                Edit,
                View
            }

            public GroupingValueModel Model { get; private set; }
            public IEnumerable<GroupingValueModel> ParentGroupingItems { get; private set; }
            public IEnumerable<string> CurrentGroupingValue { get; private set; }
            public Mode ScreenMode { get; private set; }

            public static NavigationData Add(GroupingValueModel model,
                                             IEnumerable<GroupingValueModel> parentGroupingItems,
                                             IEnumerable<string> currentGroupingValue)
            {
                return new NavigationData
                {
                    Model = model,
                    ParentGroupingItems = parentGroupingItems,
                    CurrentGroupingValue = currentGroupingValue,
                    ScreenMode = Mode.Add,
                };
            }

            public static NavigationData Edit(GroupingValueModel model,
                                              IEnumerable<GroupingValueModel> parentGroupingItems,
                                              IEnumerable<string> currentGroupingValue)
            {
                return new NavigationData
                {
                    Model = model,
                    ParentGroupingItems = parentGroupingItems,
                    CurrentGroupingValue = currentGroupingValue,
                    ScreenMode = Mode.Edit,
                };
            }

            /// <summary>
            /// View supplies no existing values because no validation runs in that mode.
            /// </summary>
            public static NavigationData View(GroupingValueModel model, IEnumerable<GroupingValueModel> parentGroupingItems)
            {
                return new NavigationData
                {
                    Model = model,
                    ScreenMode = Mode.View,
                    ParentGroupingItems = parentGroupingItems,
                };
            }
        }

        /// <summary>
        /// Wraps the model returned to the previous screen on submit.
        /// </summary>
        public class ScreenResult
        {
            /// <summary>
            /// Item of the grouping to update an existing record or add a new one.
            /// </summary>
            public GroupingValueModel Model { get; }

            public ScreenResult(GroupingValueModel model)
            {
                Model = model;
            }
        }
    }
}
