/*
 * Makes either the app's CustomCommand or a Xamarin.Forms Command query CanExecute again; any
 * other ICommand is left as it is.
 */
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Extensions
{
	public static class CommandExtensions
	{
		public static void RaiseCanExecuteChanged(this ICommand command)
		{
			if (command is CustomCommand customCommand)
			{
				customCommand.ChangeCanExecute();
			}
			else if (command is Command formsCommand)
			{
				formsCommand.ChangeCanExecute();
			}
		}
	}
}
