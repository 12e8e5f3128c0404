/*
 * Holds the state of one radio option: its label, enabled and visible flags, two icon strings, and
 * a command that sets Checked. Each property setter goes through SetField, but the constructor
 * writes the label straight to its field. CheckIt has a protected setter so derived models can
 * swap it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls
{
    public class RadioButtonModel : RadioItemModel
    {
        private string _text;
        private bool _isEnabled;
        /// <summary>
        /// Visible and IsEnabled start false here, and only the derived model sets them true.
        /// </summary>
        private bool _visible;
        private string _customIcon;
        private string _icon;

        public string Text
        {
            get => _text;
            set => SetField(ref _text, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField(ref _isEnabled, value);

        }

        public bool Visible
        {
            get => _visible;
            set => SetField(ref _visible, value);

        }

        public string CustomIcon
        {
            get => _customIcon;
            set => SetField(ref _customIcon, value);
        }
        public ICommand CheckIt { get; protected set; }

        public string Icon
        {
            get => _icon;
            set => SetField(ref _icon, value);
        }

        public RadioButtonModel(string text)
        {
            // No can-execute delegate is passed, so this command ignores IsEnabled.
            CheckIt = new CustomCommand(() =>
            {
                Checked = true;
                return Task.CompletedTask;
            });
            _text = text;
        }

        public RadioButtonModel(string text, object tag) : this(text)
        {
            Tag = tag;
        }
    }
}
