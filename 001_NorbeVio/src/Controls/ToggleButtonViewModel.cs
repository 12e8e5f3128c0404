/*
 * Holds the state of one button in a toggle group: its text, style, toggled flag and the parameter
 * passed to the group's selection command. Setters go through SetField from the base view model.
 */
using System;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public class ToggleButtonViewModel : ViewModelBase, IRadioItemModel
    {
        private string _text;
        private Style _buttonStyle;
        private bool _isToggled;
        private object _onClickCommandParameter;

        public event EventHandler IsToggledChanged;

        public string Text
        {
            get => _text;
            set => SetField(ref _text, value);
        }

        public Style ButtonStyle
        {
            get => _buttonStyle;
            set => SetField(ref _buttonStyle, value);
        }

        public bool IsToggled
        {
            get => _isToggled;
            set
            {
                // The event fires only when SetField returns true, after the field holds the new
                // value.
                if (SetField(ref _isToggled, value))
                {
                    IsToggledChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public object OnClickCommandParameter
        {
            get => _onClickCommandParameter;
            set => SetField(ref _onClickCommandParameter, value);
        }

        /// <summary>
        /// Tag is a plain auto-property and raises no change notification.
        /// </summary>
        public object Tag { get; set; }
    }
}
