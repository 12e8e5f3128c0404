/*
 * Pairs a button icon and an optional disabled-state icon with its command. One constructor wraps
 * an async delegate in a CustomCommand, and the other takes a ready-made ICommand.
 */
using System;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Shared
{
    public class CustomButtonInfo
    {
        public string Icon { get; set; }

        public string IconInDisabledState { get; set; }

        public ICommand Command { get; set; }

        public CustomButtonInfo(string icon, Func<System.Threading.Tasks.Task> commandAction, string iconInDisabledState = null)
        {
            Icon = icon;
            Command = new CustomCommand(commandAction);
            IconInDisabledState = iconInDisabledState;
        }

        public CustomButtonInfo(string icon, ICommand command, string iconInDisabledState = null)
        {
            Icon = icon;
            Command = command;
            IconInDisabledState = iconInDisabledState;
        }
    }
}
