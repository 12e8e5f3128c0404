/*
 * Base for one wizard page. It exposes Cancel, Previous and Next commands that delegate to its
 * controller, and captions that switch at the ends of the flow. The page registers with the
 * controller on initialization, so its validity changes feed CanExecuteNext, and it unregisters on
 * dispose.
 */
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Validation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SharedStrings = NorbeVio.Resource.LocalizedStrings.SharedStrings;

namespace NorbeVio.Core.ViewModels
{
	public abstract class WizardStepViewModel<TWizardController> : ContentViewModel<TWizardController>, IWizardStepViewModel, IValidity
		where TWizardController : WizardControllerBase
	{

		public abstract void SaveDataToContext();

		/// <summary>
		/// On the last step Next reads as Save, and on the first step Prev reads as Cancel. Without
		/// a controller, the ordinary captions are shown.
		/// </summary>
		public string NextButtonCaption => ((WizardControllerBase)Context)?.IsLastStep(GetType()) == true ? SharedStrings.WizardStep_Save : SharedStrings.WizardStep_Next;
		public string PrevButtonCaption => ((WizardControllerBase)Context)?.IsFirstStep(GetType()) == true ? SharedStrings.Common_Cancel : SharedStrings.WizardStep_Prev;

		public ICommand CancelCommand { get; }
		public ICommand PrevCommand { get; }
		public ICommand NextCommand { get; }

		protected WizardStepViewModel()
		{
			CancelCommand = new CustomCommand(OnCancel);
			PrevCommand = new CustomCommand(OnPrevious);
			// Enabled only while the controller reports every step valid. The controller refreshes
			// this through RaiseCanExecuteChanged.
			NextCommand = new CustomCommand(OnNext, () => ((WizardControllerBase)Context)?.CanExecuteNext == true);
		}

		/// <summary>
		/// The captions depend on the controller's flow, so they are re-announced once the page has
		/// registered.
		/// </summary>
		protected override Task OnInitializeAsync()
		{
			Context.RegisterWizardStep(this);
			OnPropertyChanged(nameof(PrevButtonCaption));
			OnPropertyChanged(nameof(NextButtonCaption));
			return Task.FromResult(false);
		}

		protected virtual async Task OnCancel()
		{
			await Context.Cancel();
		}

		protected virtual async Task OnPrevious()
		{
			await Context.Previous();
		}

		/// <summary>
		/// Next(false) returns true only at the end of a fully valid, unsaved flow. The PreSave
		/// hook can then veto the save.
		/// </summary>
		protected virtual async Task OnNext()
		{
            if (await Context.Next(false))
            {
                if(await PreSave())
                    await Context.Save();
            }
		}

        public virtual Task<bool> PreSave()
        {
            return Task.FromResult(true);
        }

		/// <summary>
		/// Unregistering first stops a disposed page from still updating CanExecuteNext.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Context.UnregisterWizardStep(this);
			base.Dispose(disposing);
		}
	}
}
