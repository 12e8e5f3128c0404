/*
 * Two bindable view-model types for a status bar: one holds a left and a right item, the other
 * builds display text from a description and a value. Changing Value or Description raises change
 * notifications for both Text and HasValue.
 */
using Xamarin.Forms;

namespace NorbeVio.Content.StatusBar
{
    public class PairedStatusItems : BindableObject
    {
        private StatustItem _left;
        /// <summary>
        /// Unlike Value and Description, this setter raises PropertyChanged on every assignment,
        /// even when the same item is assigned again.
        /// </summary>
        public StatustItem Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
                OnPropertyChanged("Left");
            }
        }

        private StatustItem _right;
        public StatustItem Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
                OnPropertyChanged("Right");
            }
        }
    }

    public class StatustItem : BindableObject
    {
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Strings are compared by value, so assigning the same text again raises no
                // notification.
                if (_value != value)
                {
                    _value = value;
                    Refresh();
                }
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    Refresh();
                }
            }
        }

        private bool _hasValue = false;

        public bool HasValue
        {
            get
            {
                return _hasValue;
            }
            set
            {
                _hasValue = value;
                OnPropertyChanged("HasValue");
            }
        }


        public string Text
        {
            get
            {
                // C# treats null strings as empty in concatenation, so a Description of "Qty" with
                // a null Value gives "Qty ".
                return Description + " " + Value;
            }
        }

        /// <summary>
        /// Text has no setter, so raising its change here is the only way bindings learn to re-read
        /// it.
        /// </summary>
        private void Refresh()
        {
            OnPropertyChanged("Text");
            OnPropertyChanged("HasValue");
        }
    }
}
