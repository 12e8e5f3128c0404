using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.Groupings
{
    /// <summary>
    /// Represents the custom control "GroupingsEditor" in which the data, the grouping settings and the didDefaultValueApplied remains and holds.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingsEditor : StackLayout
    {

        /// <summary>
        /// BindableProperty BindableModelProperty
        /// </summary>
        public static readonly BindableProperty BindableModelProperty = BindableProperty.Create("BindableModel", typeof(GroupingsEditorPropertyModel), typeof(GroupingsEditor), null, propertyChanged: (bindable, oldValue, newValue) => ((GroupingsEditor)bindable).BindableModelChanged((GroupingsEditorPropertyModel)oldValue, (GroupingsEditorPropertyModel)newValue));

        /// <summary>
        /// BindableProperty IsValidProperty
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create("IsValid", typeof(bool), typeof(GroupingsEditor), true, BindingMode.OneWayToSource);

        /// <summary>
        /// BindableProperty IsSubformProperty
        /// </summary>
        public static readonly BindableProperty IsSubformProperty = BindableProperty.Create("IsSubform", typeof(bool), typeof(GroupingsEditor), false);

        /// <summary>
        /// BindableProperty OpenGroupingSubformCommandProperty
        /// </summary>
        public static readonly BindableProperty OpenGroupingSubformCommandProperty = BindableProperty.Create("OpenGroupingSubformCommand", typeof(CustomCommand<GroupingSubformParams>), typeof(GroupingsEditor), null);

        /// <summary>
        /// BindableProperty IsEnabledProperty
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(GroupingsEditor), false);

        /// <summary>
        /// BindableProperty GroupingsLevel1Property
        /// </summary>
        private static readonly BindableProperty GroupingsLevel1Property = BindableProperty.Create("GroupingsLevel1", typeof(GroupingsLevelViewModel), typeof(GroupingsEditor), null);
        
        /// <summary>
        /// BindableProperty GroupingsLevel2Property
        /// </summary>
        private static readonly BindableProperty GroupingsLevel2Property = BindableProperty.Create("GroupingsLevel2", typeof(GroupingsLevelViewModel), typeof(GroupingsEditor), null);
        
        /// <summary>
        /// BindableProperty GroupingsLevel3Property
        /// </summary>
        private static readonly BindableProperty GroupingsLevel3Property = BindableProperty.Create("GroupingsLevel3", typeof(GroupingsLevelViewModel), typeof(GroupingsEditor), null);

        /// <summary>
        /// The header label text.
        /// </summary>
        public string HeaderLabelText { get; set; }

        /// <summary>
        /// The level1label text.
        /// </summary>
        public string Level1LabelText { get; set; }

        /// <summary>
        /// The level2label text.
        /// </summary>
        public string Level2LabelText { get; set; }

        /// <summary>
        /// The level3label text.
        /// </summary>
        public string Level3LabelText { get; set; }

        /// <summary>
        /// BindableModel.
        /// </summary>
        public GroupingsEditorPropertyModel BindableModel
        {
            get => (GroupingsEditorPropertyModel)GetValue(BindableModelProperty);
            set => SetValue(BindableModelProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GroupingsEditor"/> default value button visible.
        /// </summary>
        /// <value><c>true</c> if default value button visible; otherwise, <c>false</c>.</value>
        public bool IsButtonDefaultValueVisible => BindableModel?.GroupingsSettings != null
            && !IsSubform
            && BindableModel.GroupingsSettings.IsOnlyOneGroupEnabled
            && BindableModel.GroupingsSettings.IsDefaultValueExists;

        /// <summary>
        /// decides wether the GroupingImage is visible or not
        /// </summary>
        public bool IsGroupingImageVisible => BindableModel?.GroupingsSettings != null && !IsSubform;

        /// <summary>
        /// Gets a value indicating whether this instance is subform.
        /// </summary>
        /// <value><c>true</c> if this instance is subform; otherwise, <c>false</c>.</value>
        public bool IsSubform
        {
            get => (bool)GetValue(IsSubformProperty);
            set => SetValue(IsSubformProperty, value);
        }

        /// <summary>
        /// OpenGroupingSubformCommand
        /// </summary>
        public CustomCommand<GroupingSubformParams> OpenGroupingSubformCommand
        {
            get => (CustomCommand<GroupingSubformParams>)GetValue(OpenGroupingSubformCommandProperty);
            set => SetValue(OpenGroupingSubformCommandProperty, value);
        }

        /// <summary>
        /// OpenSubformCommand
        /// </summary>
        public ICommand OpenSubformCommand => new CustomCommand(async () => await this.OpenSubform());

        /// <summary>
        /// OpenSubform Command that opens the subform and sets the method for the result callback.
        /// </summary>
        /// <returns>A Task.</returns>
        private async Task OpenSubform()
        {
            // The subform gets the current model and the enabled state. Its result replaces the
            // whole model, which runs the full refresh in BindableModelChanged.
            var param = new GroupingSubformParams(this.BindableModel, this.IsEnabled)
            {
                ResultCallback = result =>
                {
                    this.BindableModel = result.BindableModel;
                }
            };

            await this.RetrieveNavigation().NavigateToAsync<GroupingSubformViewModel, GroupingSubformParams>(param);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GroupingsEditor"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GroupingsEditor"/> open subform button visible.
        /// </summary>
        /// <value><c>true</c> if open subform button visible; otherwise, <c>false</c>.</value>
        public bool IsOpenSubformBtnVisible => BindableModel?.GroupingsSettings != null
            && !IsSubform
            && !BindableModel.GroupingsSettings.IsOnlyOneGroupEnabled
            && BindableModel.GroupingsSettings.IsGroupingsEnabled;

        /// <summary>
        /// Gets a value indicating whether this <see cref="GroupingsEditor"/> open subform button is invalid.
        /// </summary>
        /// <value><c>true</c> if open subform button invalid; otherwise, <c>false</c>.</value>
        public bool IsOpenSubformBtnInvalid
        {
            get
            {
                // When groupings are off or there are no settings, nothing can be invalid, so the
                // editor reports valid.
                if (BindableModel?.GroupingsSettings != null && BindableModel.GroupingsSettings.IsGroupingsEnabled)
                {
                    // A level counts as missing only when it is required, enabled and empty.
                    // Emptiness depends on whether that level shows a numeric input, so the level
                    // view models must already exist when this runs.
                    if ((BindableModel.GroupingsSettings.Grouping1Required
                        && BindableModel.GroupingsSettings.Level1Enabled
                        && GroupingsLevelViewModel.GroupingValueIsEmpty(BindableModel.Level1Value, GroupingsLevel1.IsNumericVisible))
                    || (BindableModel.GroupingsSettings.Grouping2Required
                        && BindableModel.GroupingsSettings.Level2Enabled
                        && GroupingsLevelViewModel.GroupingValueIsEmpty(BindableModel.Level2Value, GroupingsLevel2.IsNumericVisible))
                    || (BindableModel.GroupingsSettings.Grouping3Required
                        && BindableModel.GroupingsSettings.Level3Enabled
                        && GroupingsLevelViewModel.GroupingValueIsEmpty(BindableModel.Level3Value, GroupingsLevel3.IsNumericVisible)))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the groupings level1.
        /// </summary>
        /// <value>The groupings level1.</value>
        public GroupingsLevelViewModel GroupingsLevel1
        {
            get => (GroupingsLevelViewModel)GetValue(GroupingsLevel1Property);
            set => SetValue(GroupingsLevel1Property, value);
        }

        /// <summary>
        /// Gets or sets the groupings level2.
        /// </summary>
        /// <value>The groupings level2.</value>
        public GroupingsLevelViewModel GroupingsLevel2
        {
            get => (GroupingsLevelViewModel)GetValue(GroupingsLevel2Property);
            set => SetValue(GroupingsLevel2Property, value);
        }


        /// <summary>
        /// Gets or sets the groupings level3.
        /// </summary>
        /// <value>The groupings level3.</value>
        public GroupingsLevelViewModel GroupingsLevel3
        {
            get => (GroupingsLevelViewModel)GetValue(GroupingsLevel3Property);
            set => SetValue(GroupingsLevel3Property, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingsEditor"/> class.
        /// </summary>
        public GroupingsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Method that fires if the value of BindableModel is changed.
        /// </summary>
        /// <param name="oldValue">Old value of BindableModel.</param>
        /// <param name="newValue">New value of BindableModel.</param>
        private void BindableModelChanged(GroupingsEditorPropertyModel oldValue, GroupingsEditorPropertyModel newValue)
        {
            if (newValue == null)
            {
                // A null model hides the control and skips all setup, so the level view models
                // keep whatever they held before.
                IsVisible = false;
                return;
            }
            // Equals decides whether the rest runs; if a clone that changes one level compares
            // equal to the previous model, labels, level view models and validation are not
            // rebuilt for that change.
            if (newValue.Equals(oldValue))
            {
                return;
            }

            // A model with groupings enabled but forced off still fills labels and levels; only
            // the control is hidden.
            IsVisible = newValue.GroupingsSettings.IsGroupingsEnabled && !newValue.GroupingsSettings.ForceDisableGroupings;

            // Labels must be filled before the levels are built, because the level view models
            // take the label text when they are created.
            FillLabels();
            // Levels must exist before Validate, because IsOpenSubformBtnInvalid reads
            // IsNumericVisible from each of them.
            InitializeGroupingLevels();
            Validate();

            // Default values are tried on the first model assigned, or later only while the model
            // says no default was applied yet. This avoids re-filling after the user changed a
            // level, since every edit assigns a new model here.
            if (oldValue == null || !newValue.DefaultValueApplied)
            {
                AutomaticallyFillDefaultValues();
            }
        }


        /// <summary>
        /// Validate.
        /// </summary>
        private void Validate()
        {
            // IsValid is OneWayToSource, so this pushes the result out to the bound consumer;
            // nothing the consumer sets flows back in.
            IsValid = !IsOpenSubformBtnInvalid;
            // The computed properties have no bindable backing, so bindings in the layout only
            // refresh when they are raised here.
            OnPropertyChanged("IsButtonDefaultValueVisible");
            OnPropertyChanged("IsGroupingImageVisible");
            OnPropertyChanged("IsOpenSubformBtnVisible");
            OnPropertyChanged("IsOpenSubformBtnInvalid");
        }

        /// <summary>
        /// Automatically fills in the Default Value.
        /// </summary>
        private void AutomaticallyFillDefaultValues()
        {
            // Defaults are filled only in add mode, with the setting on and all three levels
            // empty. A record that already has any level value is left untouched.
            if (BindableModel.GroupingsSettings.SettingKBBrukDefault
             && BindableModel.GroupingsSettings.IsAddMode
             && string.IsNullOrEmpty(BindableModel.Level1Value)
             && string.IsNullOrEmpty(BindableModel.Level2Value)
             && string.IsNullOrEmpty(BindableModel.Level3Value))
            {
                // The automatic path passes true, and the button tap passes false. The model
                // receives this flag in SetDefaultValue.
                SetDefaultValue(automaticallyFilled: true);
            }
        }

        /// <summary>
        /// Manually or automatically sets the default value.
        /// </summary>
        /// <param name="automaticallyFilled">If set to <c>true</c> automatically filled, if set to false manually fill.</param>
        private void SetDefaultValue(bool automaticallyFilled)
        {
            var newBindableModel = BindableModel.Clone();
            newBindableModel.SetDefaultValue(automaticallyFilled);
            // This is a reference comparison, and the clone is always a new object, so the
            // assignment always runs. BindableModelChanged then compares with Equals and stops
            // early if setting the default changed nothing.
            if (newBindableModel != BindableModel)
            {
                // Assigning re-enters BindableModelChanged, which rebuilds the levels from the
                // updated model. The level values therefore come from the model, not from the
                // existing level view models.
                BindableModel = newBindableModel;
            }
        }

        /// <summary>
        /// Fills the labels.
        /// </summary>
        private void FillLabels()
        {
            HeaderLabelText = BindableModel.GroupingsSettings.LabelHeader;
            OnPropertyChanged("HeaderLabelText");
                      
            Level1LabelText = BindableModel.GroupingsSettings.LabelLevel1;
            OnPropertyChanged("Level1LabelText");

            Level2LabelText = BindableModel.GroupingsSettings.LabelLevel2;
            OnPropertyChanged("Level2LabelText");

            Level3LabelText = BindableModel.GroupingsSettings.LabelLevel3;
            OnPropertyChanged("Level3LabelText");
        }

        /// <summary>
        /// Create a new list of GroupingValuePickerItems based on the possible values from the settings. 
        /// If groupingRequired == false, an additional item GroupingValuePickerItem (empty string, None text) is added.
        /// </summary>
        /// <returns>The possible values list.</returns>
        /// <param name="possibleValuesFromSettings">Possible values list fro the settings.</param>
        /// <param name="groupingRequired">If set to <c>true</c> grouping required.</param>
        private List<GroupingValuePickerItem> NewPossibleValuesList(List<GroupingValueModel> possibleValuesFromSettings, bool groupingRequired)
        {
            var noneGroupingValuePickerItem = new GroupingValuePickerItem(new GroupingValueModel(new GroupingValue(String.Empty, null, SharedStrings.Common_OptionNone, null)));

            var allPossibleValues = possibleValuesFromSettings.Select(gvm =>
            {
                return new GroupingValuePickerItem(gvm);

            }).ToList();

            // Optional levels get an extra empty-value choice with the "None" text at the end of
            // the list, so the user can clear the level. Required levels offer only the configured
            // values.
            if (groupingRequired == false)
            {
                allPossibleValues.Add(noneGroupingValuePickerItem);
            }

            return allPossibleValues;
        }

        /// <summary>
        /// Initializes the grouping levels.
        /// </summary>
        private void InitializeGroupingLevels()
        {
            GroupingsLevel1 = BuildGroupingsLevelViewModel(Level1LabelText, BindableModel.Level1Value, null, BindableModel.GroupingsSettings.PossibleValuesListLevel1, BindableModel.GroupingsSettings.Level1Enabled, BindableModel.GroupingsSettings.Grouping1Required, grouping3: false);
            GroupingsLevel2 = BuildGroupingsLevelViewModel(Level2LabelText, BindableModel.Level2Value, BindableModel.Level1Value, BindableModel.GroupingsSettings.PossibleValuesListLevel2, BindableModel.GroupingsSettings.Level2Enabled, BindableModel.GroupingsSettings.Grouping2Required, grouping3: false);
            GroupingsLevel3 = BuildGroupingsLevelViewModel(Level3LabelText, BindableModel.Level3Value, BindableModel.Level2Value, BindableModel.GroupingsSettings.PossibleValuesListLevel3, BindableModel.GroupingsSettings.Level3Enabled, BindableModel.GroupingsSettings.Grouping3Required, grouping3: true);

            // The listeners are attached before the lists are assigned and before Initialize runs,
            // so any Value change raised during setup already reaches the handlers and replaces
            // the model.
            GroupingsLevel1.ListenTo<string>(this, "Value", OnLevel1ValueChanged);
            GroupingsLevel2.ListenTo<string>(this, "Value", OnLevel2ValueChanged);
            GroupingsLevel3.ListenTo<string>(this, "Value", OnLevel3ValueChanged);

            // The lists are assigned after the view models are built; the constructor only
            // receives the label, value, required flag and parent value.
            GroupingsLevel1.AllPossibleValuesList = NewPossibleValuesList(BindableModel.GroupingsSettings.PossibleValuesListLevel1, BindableModel.GroupingsSettings.Grouping1Required);
            GroupingsLevel2.AllPossibleValuesList = NewPossibleValuesList(BindableModel.GroupingsSettings.PossibleValuesListLevel2, BindableModel.GroupingsSettings.Grouping2Required);
            GroupingsLevel3.AllPossibleValuesList = NewPossibleValuesList(BindableModel.GroupingsSettings.PossibleValuesListLevel3, BindableModel.GroupingsSettings.Grouping3Required);

            GroupingsLevel1.Initialize();
            GroupingsLevel2.Initialize();
            GroupingsLevel3.Initialize();
        }

        /// <summary>
        /// Fires when Level1's Value was changed.
        /// </summary>
        /// <param name="newvalue">New value or Level1's Value.</param>
        private void OnLevel1ValueChanged(string newvalue)
        {
            // Each level edit swaps in a clone instead of mutating the current model. This lets
            // the bindable property raise propertyChanged and pushes a new object to whoever bound
            // BindableModel.
            BindableModel = CloneBindableModelAndUpdateLevel1(newvalue);
            GroupingsLevel1.Value = newvalue;
            // Level 2 is filtered by its parent, so the parent value must follow level 1 at once.
            // Level 3 is not updated here, so it keeps its parent value until level 2 changes.
            GroupingsLevel2.ParentValue = newvalue;

            Validate();
        }

        /// <summary>
        /// Fires when Level2's Value was changed.
        /// </summary>
        /// <param name="newvalue">New value of Leve2's Value.</param>
        private void OnLevel2ValueChanged(string newvalue)
        {
            BindableModel = CloneBindableModelAndUpdateLevel2(newvalue);
            GroupingsLevel2.Value = newvalue;
            // Level 3's parent is level 2's value; level 1 does not reach level 3 directly.
            GroupingsLevel3.ParentValue = newvalue;

            Validate();
        }

        /// <summary>
        /// Fires when Level3's Value was changed.
        /// </summary>
        /// <param name="newvalue">New value of Level3's Value.</param>
        private void OnLevel3ValueChanged(string newvalue)
        {
            BindableModel = CloneBindableModelAndUpdateLevel3(newvalue);
            GroupingsLevel3.Value = newvalue;

            Validate();
        }

        /// <summary>
        /// Builds GroupingsLevelViewModel depended on the groupingsSettings.
        /// </summary>
        /// <returns>The groupings level view model.</returns>
        /// <param name="labelText">Label text.</param>
        /// <param name="value">Value.</param>
        /// <param name="parentValue">Parent value.</param>
        /// <param name="possibleValuesList">Possible values list.</param>
        /// <param name="levelEnabled">If set to <c>true</c> level enabled.</param>
        /// <param name="groupingRequired">If set to <c>true</c> grouping required.</param>
        private GroupingsLevelViewModel BuildGroupingsLevelViewModel(string labelText, string value, string parentValue, List<GroupingValueModel> possibleValuesList, bool levelEnabled, bool groupingRequired, bool grouping3)
        {
            var result = new GroupingsLevelViewModel(labelText, value, groupingRequired, parentValue);
            
            // we ensure that if a Grouping-Subform button is shown, there is no additional control shown.
            if (!IsOpenSubformBtnVisible)
            {
                if (levelEnabled)
                {
                    // A non-empty list from the settings always wins over free text or numeric
                    // entry.
                    if (possibleValuesList.Count > 0)
                    {
                        result.IsPickerVisible = true;
                    }
                    else // free text or numeric
                    {
                        // Numeric entry applies to all levels for the first two settings, but only
                        // to level 3 for the last two; all other cases get free text.
                        if (BindableModel.GroupingsSettings.SettingIsBSUniMicro
                            || BindableModel.GroupingsSettings.SettingIsBSUniMicroDemo
                            || (grouping3 && (BindableModel.GroupingsSettings.SettingIsBSEMData
                                || BindableModel.GroupingsSettings.SettingIsBSEMDataDemo)))
                        {
                            result.IsNumericVisible = true;
                        }
                        else
                        {
                            result.IsFreeTextVisible = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clone BindableModel and update Level1's Value.
        /// </summary>
        /// <returns>The clone bindable model and update level1.</returns>
        /// <param name="newValue">New value for Level1's Value.</param>
        public GroupingsEditorPropertyModel CloneBindableModelAndUpdateLevel1(string newValue)
        {
            // The clone keeps the current model instance unchanged, so the earlier value stays
            // visible to anyone holding the old reference.
            var newBindableModel = BindableModel.Clone();
            newBindableModel.Level1Value = newValue;

            return newBindableModel;
        }

        /// <summary>
        /// Clone BindableModel and update Level2's Value.
        /// </summary>
        /// <returns>The clone bindable model and update level2.</returns>
        /// <param name="newValue">New valuw for Level2's Value.</param>
        public GroupingsEditorPropertyModel CloneBindableModelAndUpdateLevel2(string newValue)
        {
            var newBindableModel = BindableModel.Clone();
            newBindableModel.Level2Value = newValue;

            return newBindableModel;
        }

        /// <summary>
        /// Clone BindableModel and update Level3's Value.
        /// </summary>
        /// <returns>The clone bindable model and update level3.</returns>
        /// <param name="newValue">New valuw for Level3's Value.</param>
        public GroupingsEditorPropertyModel CloneBindableModelAndUpdateLevel3(string newValue)
        {
            var newBindableModel = BindableModel.Clone();
            newBindableModel.Level3Value = newValue;

            return newBindableModel;
        }

        /// <summary>
        /// Called when user taps the default value button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void OnDefaultValueButtonTapped(object sender, EventArgs e)
        {
            SetDefaultValue(automaticallyFilled: false);
        }
    }
}
