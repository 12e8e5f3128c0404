/*
 * Holds the value of one grouping level and keeps it in step with whichever editor is shown: a
 * picker, a numeric field or free text. Value is the shared string. The setters of Value,
 * PickerSelectedItem, NumericValue and FreeTextValue write into each other and stop when SetField
 * returns false, and each editor setter then reruns its own required-check. The picker's choices
 * are AllPossibleValuesList narrowed by ParentValue, and a Value not among them is cleared.
 * Initialize syncs the shown editor from Value once the visibility flags and lists are set.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingsLevelViewModel : ViewModelBase
    {
        #region Private Variables

        /// <summary>
        /// A parsed numeric value equal to this counts as empty, so 0 fails the required check.
        /// </summary>
        private const double defaultNumericValue = 0;
        private string _value;
        private string _freeTextValue;
        private bool _isFreeTextInvalid;
        private bool _isFreeTextVisible;
        private GroupingValuePickerItem _pickerSelectedItem;
        private List<GroupingValuePickerItem> _possibleValuesList;
        private List<GroupingValuePickerItem> _allPossibleValuesList;
        private bool _isPickerVisible;
        private bool _isPickerInvalid;
        private double _numericValue;
        private bool _isNumericVisible;
        private bool _isNumericInvalid;
        private string _parentValue;

        #endregion

        #region Public Variables

        public string Title { get; }

        /// <summary>
        /// Routes the new string only to the visible editor. With the picker shown, a string
        /// matching no item in PossibleValuesList clears Value to empty, which re-enters this
        /// setter once more. With the numeric field shown, an unparseable string leaves
        /// NumericValue as it was while Value keeps the string.
        /// </summary>
        public string Value {
            get => _value;
            set {
                if (!SetField(ref _value, value))
                    return;

                if (IsPickerVisible)
                {
                    PickerSelectedItem = PossibleValuesList.Find(i => i.Value.Equals(value));
                    if (PickerSelectedItem == null)
                        Value = string.Empty;
                }
                else if (IsNumericVisible)
                {
                    var val = NumberHelper.GetDouble(value);
                    if (val != null)
                        NumericValue = val.Value;
                }
                else if (IsFreeTextVisible) 
                    FreeTextValue = value;
            }
        }

        /// <summary>
        /// Writing Value back can re-enter this setter with the same string when free text is
        /// shown; the early return on a false SetField result ends that loop.
        /// </summary>
        public string FreeTextValue {
            get => _freeTextValue;
            set {
                if (!SetField(ref _freeTextValue, value))
                    return;

                Value = value;
                ValidateText();
            }
        }

        public bool IsFreeTextInvalid {
            get => _isFreeTextInvalid;
            set => SetField(ref _isFreeTextInvalid, value);
        }

        public bool IsFreeTextVisible {
            get => _isFreeTextVisible;
            set => SetField(ref _isFreeTextVisible, value);
        }

        /// <summary>
        /// A null item sets Value to empty; otherwise Value takes the item's Value, and the Value
        /// setter then looks that string up in PossibleValuesList again.
        /// </summary>
        public GroupingValuePickerItem PickerSelectedItem {
            get => _pickerSelectedItem;
            set {
                if (!SetField(ref _pickerSelectedItem, value))
                    return;

                Value = value != null ? value.Value : string.Empty;
                ValidatePicker();
            }
        }

        public List<GroupingValuePickerItem> PossibleValuesList {
            get => _possibleValuesList;
            set => SetField(ref _possibleValuesList, value);
        }

        /// <summary>
        /// Setting the full list refilters PossibleValuesList only if IsPickerVisible is already
        /// true, since IsPickerVisible's own setter does not refilter.
        /// </summary>
        public List<GroupingValuePickerItem> AllPossibleValuesList {
            get => _allPossibleValuesList;
            set {
                if (!SetField(ref _allPossibleValuesList, value))
                    return;

                UpdatePickerItems();
            }
        }

        public bool IsPickerVisible {
            get => _isPickerVisible;
            set => SetField(ref _isPickerVisible, value);
        }

        public bool IsPickerInvalid {
            get => _isPickerInvalid;
            set => SetField(ref _isPickerInvalid, value);
        }

        /// <summary>
        /// Value gets the double's ToString form in the current culture, so Value ends up in that
        /// form rather than as typed.
        /// </summary>
        public double NumericValue {
            get => _numericValue;
            set {
                if (!SetField(ref _numericValue, value))
                    return;

                Value = value.ToString();
                ValidateNumeric();
            }
        }

        public bool IsNumericVisible {
            get => _isNumericVisible;
            set => SetField(ref _isNumericVisible, value);
        }

        public bool IsNumericInvalid {
            get => _isNumericInvalid;
            set => SetField(ref _isNumericInvalid, value);
        }

        /// <summary>
        /// A new parent value reruns the filter, which can clear Value when the selected item
        /// belongs to another parent.
        /// </summary>
        public string ParentValue {
            get => _parentValue;
            set {
                if (!SetField(ref _parentValue, value))
                    return;

                UpdatePickerItems();
            }
        }

        private bool GroupingsRequired { get; }

        #endregion

        #region Ctor

        /// <summary>
        /// Stores value and parentValue in the backing fields, bypassing the setters, so no syncing
        /// or filtering runs here. The picker starts marked invalid exactly when groupings are
        /// required, before anything is selected.
        /// </summary>
        public GroupingsLevelViewModel(string title, string value, bool groupingsRequired, string parentValue = null)
        {
            Title = title;
            _value = value;
            _parentValue = parentValue;
            GroupingsRequired = groupingsRequired;
            IsPickerInvalid = GroupingsRequired;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Acts only on the first visible editor in the order picker, numeric, free text, and does
        /// nothing when none is visible, so it must run after the visibility flags and, for the
        /// picker, PossibleValuesList are set.
        /// </summary>
        public void Initialize()
        {
            if (IsPickerVisible)
            {
                PickerSelectedItem = PossibleValuesList.Find(i => i.Value.Equals(Value));
                if (PickerSelectedItem == null)
                    Value = string.Empty;
                // Validates explicitly because the setter above skips validation when the selected
                // item did not change.
                ValidatePicker();
            }
            else if (IsNumericVisible)
            {
                var val = NumberHelper.GetDouble(Value);
                if (val != null)
                    NumericValue = val.Value;
                ValidateNumeric();
            }
            else if (IsFreeTextVisible)
            {
                FreeTextValue = Value;
                ValidateText();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each check marks its editor invalid only when groupings are required and its value is
        /// empty; NumericValue becomes its string form, which counts as empty when it parses to 0.
        /// </summary>
        private void ValidatePicker() => IsPickerInvalid =
            GroupingsRequired && GroupingValueIsEmpty(PickerSelectedItem != null ? PickerSelectedItem.Value : string.Empty, false);

        private void ValidateNumeric() => IsNumericInvalid =
            GroupingsRequired && GroupingValueIsEmpty(NumericValue.ToString(), true);

        private void ValidateText() => IsFreeTextInvalid =
            GroupingsRequired && GroupingValueIsEmpty(FreeTextValue, false);

        /// <summary>
        /// Null or empty strings are empty. With numeric set, a string that parses to
        /// defaultNumericValue is also empty, while an unparseable non-empty string counts as
        /// filled.
        /// </summary>
        public static bool GroupingValueIsEmpty(string value, bool numeric)
        {
            if (string.IsNullOrEmpty(value))
                return true;

            if (numeric)
            {
                var val = NumberHelper.GetDouble(value);
                if (val != null && val.Value == defaultNumericValue)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds PossibleValuesList from a copy of AllPossibleValuesList. It keeps items with no
        /// Parent plus those whose Parent equals ParentValue ignoring case, and when ParentValue is
        /// empty only parentless items remain. For example, with ParentValue "a", items with
        /// parents "", "A" and "b" leave the first two. The Any test only skips RemoveAll when
        /// nothing would be removed.
        /// </summary>
        private void UpdatePickerItems()
        {
            if (!IsPickerVisible)
                return;

            if (AllPossibleValuesList == null)
                return;

            var items = new List<GroupingValuePickerItem>(AllPossibleValuesList);
            if (items.Any(v =>
                !string.IsNullOrEmpty(v.Model.Parent) && (string.IsNullOrEmpty(ParentValue) ||
                                                           !string.Equals(v.Model.Parent, ParentValue,
                                                               System.StringComparison.OrdinalIgnoreCase))))
                items.RemoveAll(v =>
                    !string.IsNullOrEmpty(v.Model.Parent) && (string.IsNullOrEmpty(ParentValue) ||
                                                              !string.Equals(v.Model.Parent, ParentValue,
                                                                  System.StringComparison.OrdinalIgnoreCase)));
            PossibleValuesList = items;

            // Value is compared ordinally and case-sensitively here, unlike the parent match, and
            // a value missing from the narrowed list is cleared.
            if (!string.IsNullOrEmpty(Value) && items.FirstOrDefault(v => string.Equals(v.Value, Value)) == null)
                Value = string.Empty;
        }

        #endregion
    }
}
