/*
 * Extends IValidity with a next command, a method that saves data to a context, and an
 * asynchronous PreSave that returns a bool.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Validation;

namespace NorbeVio.Core.ViewModels
{
	public interface IWizardStepViewModel : IValidity
	{
		ICommand NextCommand { get; }

		void SaveDataToContext();

		Task<bool> PreSave();
	}
}
