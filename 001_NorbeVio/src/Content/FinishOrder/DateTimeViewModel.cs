/*
 * A selectable date/time option for a view, with a label, a date, a checked state, a radio icon
 * and visibility flags derived from them. Checking it through CheckIt or the Checked setter raises
 * ItemChecked, and also raises ShowDateEditor when the date may be changed. Checking an item that
 * is already checked and changeable opens the picker instead. Date assignments are ignored while
 * IsValueInvalid is set. Unsubscribe detaches the ShowDateEditor handlers.
 */
using System;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.FinishOrder
{
    public class DateTimeViewModel : ViewModelBase
    {
        private bool _isPickerOpened;
        private bool _checked;
        private DateTime? _minimumDate;
        private DateTime _date;
        private bool _isTextVisible = true;
        private string _icon;
        private string _text;
        private bool _isValueInvalid;

        public bool CanChangeDateTime { get; }

        public event EventHandler ItemChecked;

        public event EventHandler ShowDateEditor;

        public bool IsPickerOpened
        {
            get => _isPickerOpened;
            set => SetField(ref _isPickerOpened, value);
        }

        public bool IsTextVisible
        {
            get => _isTextVisible;
            set => SetField(ref _isTextVisible, value);
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                // This runs before SetField, so `_checked` still holds the old state: it is true
                // only when an already checked item is selected again.
                if (CanChangeDateTime && _checked && value)
                    IsPickerOpened = true;

                // Icon and the dependent flags are refreshed only when the value actually changes.
                if (SetField(ref _checked, value))
                {
                    RefreshIcon();
                    OnPropertyChanged(nameof(TimeChangeAvailable));
                    OnPropertyChanged(nameof(IsValidationWarningVisible));
                }
                    
                // ItemChecked fires on every assignment of true, even when the item was already
                // checked, so listeners also hear repeated selections.
                if (_checked)
                    OnItemChecked();
            }
        }


        public DateTime? MinimumDate
        {
            get => _minimumDate;
            set => SetField(ref _minimumDate, value);
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                // While IsValueInvalid is true, assignments are dropped and the previous date is
                // kept. Once an assignment is accepted, DateText is notified even if the date did
                // not change.
                if (!IsValueInvalid)
                {
                    SetField(ref _date, value);
                    OnPropertyChanged(nameof(DateText));
                }
            }
        }

        public string Icon
        {
            get => _icon;
            set => SetField(ref _icon, value);
        }

        public string Text
        {
            get => _text;
            set => SetField(ref _text, value);
        }

        public bool IsValueInvalid
        {
            get => _isValueInvalid;
            set
            {
                if (SetField(ref _isValueInvalid, value))
                {
                    OnPropertyChanged(nameof(IsValidationWarningVisible));
                }
            }
        }
        
        /// <summary>
        /// The warning needs both conditions: an invalid value on an unchecked item stays hidden.
        /// </summary>
        public bool IsValidationWarningVisible => IsValueInvalid && Checked;

        public ICommand CheckIt { get; protected set; }

        public bool TimeChangeAvailable => CanChangeDateTime && Checked;

        public DateTimeViewModel(string text, DateTime date) : this(text, date, false, null)
        {
        }

        public DateTimeViewModel(string text, DateTime date, bool canChangeDateTime, DateTime? minimumDate = null)
        {
            Text = text;
            Date = date;
            MinimumDate = minimumDate;
            // CanChangeDateTime is get-only and can only be set here. It is assigned after Date,
            // so the Date setter does not depend on it.
            CanChangeDateTime = canChangeDateTime;
            // The command only sets Checked to true, so checking, the events and opening the
            // picker all go through the Checked setter.
            CheckIt = new CustomCommand(() =>
            {
                Checked = true;
                return System.Threading.Tasks.Task.CompletedTask;
            });
            // Checked starts false without its setter running, so without this call Icon would
            // stay null until the first change.
            RefreshIcon();
        }

        public void RefreshIcon()
        {
            Icon = Checked ?
                Resource.Graphics.Controls.RadioOnEnabled :
                Resource.Graphics.Controls.RadioOffEnabled;
        }

        public string DateText
        {
            // "g" is the current culture's general short date and short time pattern.
            get { return Date.ToString("g"); }
        }

        protected virtual void OnItemChecked()
        {
            ItemChecked?.Invoke(this, EventArgs.Empty);
            if (CanChangeDateTime)
                ShowDateEditor?.Invoke(this, EventArgs.Empty);
        }

        public void Unsubscribe()
        {
            if (ShowDateEditor != null)
            {
                // Each handler in the invocation list is removed, leaving the event empty.
                // ItemChecked subscribers are left attached.
                foreach (var del in ShowDateEditor.GetInvocationList())
                {
                    if (del is EventHandler eh)
                        ShowDateEditor -= eh;
                }
            }
        }
    }
}
