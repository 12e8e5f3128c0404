/*
 * Drives a multi-step wizard whose steps are view models located on the navigation stack by exact
 * type. A subclass supplies the ordered CurrentFlow of step types, refreshes it in
 * OnUpdateCurrentFlow, and performs the moves in OnNavigateToStep. Next and Previous first write
 * the current step into the shared context if it is valid, then move along the flow.
 * CanExecuteNext reflects whether every step on the stack is valid; it is recomputed after each
 * navigation and whenever a registered step raises IsValidChanged. The _currentStep and
 * _navigationCallerStep pair records where the last move came from.
 */
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Core.ViewModels
{
	public abstract class WizardControllerBase
	{
		private NavigationServiceWrapper _navigationWrapper;
		private readonly INavigationService _navigation;
		private readonly ContentViewModel _wizardOwner;
		private Type _currentStep;
		private Type _navigationCallerStep;
		private bool _wizardSaved;

		protected abstract Task OnSave();
		protected abstract void OnUpdateCurrentFlow();
		protected abstract Task OnNavigateToStep(Type stepType);

		protected INavigationService NavigationService
		{
			// Created lazily. The caller delegate is evaluated per use and resolves to the step
			// recorded in _navigationCallerStep, or to the wizard owner when that step is not on
			// the stack.
			get { return _navigationWrapper ?? (_navigationWrapper = new NavigationServiceWrapper(_navigation, () => (ContentViewModel)GetWizardStep(_navigationCallerStep) ?? _wizardOwner)); }
		}

		public ObservableCollection<Type> CurrentFlow { get; set; }
		public bool CanExecuteNext { get; private set; }

		protected WizardControllerBase(INavigationService navigationService, ContentViewModel wizardOwner)
		{
			_navigation = navigationService;
			_wizardOwner = wizardOwner;
		}

		/// <summary>
		/// Records the current step as the caller before cancelling, so the wrapper resolves the
		/// caller to the step being left.
		/// </summary>
		public async Task Cancel()
		{
			_navigationCallerStep = _currentStep;
			await OnCancel();
		}

		protected virtual async Task OnCancel()
		{
			// Passes the earliest flow step found on the stack, or null if none, as withCleanupTo.
			var viewModel = GetWizardStepHistory().FirstOrDefault() as ContentViewModel;
			await NavigationService.NavigateBackAsync(withCleanupTo: viewModel);
		}

		/// <summary>
		/// The flag is set before OnSave runs and reset only if OnSave throws, so a successful save
		/// blocks any further save through Next.
		/// </summary>
		public async Task Save()
		{
			// Set before OnSave runs and cleared again if it fails. While set, Next never reaches
			// the save branch.
			_wizardSaved = true;
			try
			{
				await OnSave();
			}
			catch
			{
				_wizardSaved = false;
				throw;
			}
		}

		/// <summary>
		/// Steps are saved and the flow refreshed before the index is computed, since the flow may
		/// depend on saved data. With flow [A,B,C], calling from B moves to C. Calling from C
		/// reaches the end, which acts only when all steps are valid and not yet saved: with save
		/// true it saves and returns false; with save false it returns true so the caller can save
		/// itself. Every other path returns false. A current step missing from the flow gives
		/// IndexOf -1, so navigation goes to the first step.
		/// </summary>
		public async Task<bool> Next(bool save)
		{
			SaveCurrentStep();
			OnUpdateCurrentFlow();
			var nextIndex = CurrentFlow.IndexOf(_currentStep) + 1;
			if (nextIndex < CurrentFlow.Count)
				await NavigateToStepInternal(CurrentFlow[nextIndex], true);
			else if (!_wizardSaved && CanExecuteNext)
			{
                if (save)
                    await Save();
                else
                    return true;
            }
            return false;
		}

		public async Task Previous()
		{
			SaveCurrentStep();
			OnUpdateCurrentFlow();
			// Going back from the first step gives -1 and cancels the wizard. A step missing from
			// the flow gives -2, which cancels as well.
			var prevIndex = CurrentFlow.IndexOf(_currentStep) - 1;
			if(prevIndex >= 0)
				await NavigateToStepInternal(CurrentFlow[prevIndex], true);
			else
				await Cancel();
		}

		public bool IsFirstStep(Type stepType)
		{
			return CurrentFlow.FirstOrDefault() == stepType;
		}

		public bool IsLastStep(Type stepType)
		{
			return CurrentFlow.LastOrDefault() == stepType;
		}

		/// <summary>
		/// This is meaningful while OnNavigateToStep runs, when the caller is still the previous
		/// step. Once navigation finishes, the caller equals the current step, so the result is
		/// false. With no caller yet, as on the first navigation, the result is true.
		/// </summary>
		public bool IsNavigatingForward()
		{
			if (_currentStep != null)
			{
				if (_navigationCallerStep == null)
				{
					return true;
				}

				if (CurrentFlow != null && CurrentFlow.IndexOf(_currentStep) > CurrentFlow.IndexOf(_navigationCallerStep))
				{
					return true;
				}
			}

			return false;
		}

		protected async Task NavigateToStep(Type stepType)
		{
			await NavigateToStepInternal(stepType);
		}

		/// <summary>
		/// Moving to a later step requires CanExecuteNext as last computed, while moving back is
		/// always allowed. isContextSavedAlready lets Next and Previous skip a second save. When
		/// the move is refused, nothing changes and no navigation happens.
		/// </summary>
		private async Task NavigateToStepInternal(Type stepType, bool isContextSavedAlready = false)
		{
			var isOk = true;
			if (_currentStep != null)
			{
				if (!isContextSavedAlready)
					SaveCurrentStep();
				if (CurrentFlow.IndexOf(stepType) > CurrentFlow.IndexOf(_currentStep))
					isOk = CanExecuteNext;
			}

			if (isOk)
			{
				_navigationCallerStep = _currentStep;
				_currentStep = stepType;
				await OnNavigateToStep(stepType);
				_navigationCallerStep = _currentStep;
				EvaluateCanExecuteNext();
			}
		}

		/// <summary>
		/// An invalid step keeps its data out of the context without any signal. A step missing
		/// from the stack is logged with the stack's type names instead of throwing.
		/// </summary>
		private void SaveCurrentStep()
		{
			var currentStep = GetWizardStep(_currentStep);
			if (currentStep != null)
			{
				if (currentStep.IsValid)
				{
					currentStep.SaveDataToContext();
				}
			}
			else
			{
				var viewModels = NavigationService.NavigationStack.Select(x => x?.GetType()?.Name ?? "null");
				var path = string.Join(Environment.NewLine, viewModels);
				Logger.Error($"Wizard step is null: {_currentStep} {Environment.NewLine} {path} {Environment.NewLine} {Environment.StackTrace}");
			}
		}

		/// <summary>
		/// Returned in flow order, with flow steps absent from the stack left out.
		/// </summary>
		protected IEnumerable<IWizardStepViewModel> GetWizardStepHistory()
		{
			var history = new List<IWizardStepViewModel>();

			foreach (var stepType in CurrentFlow)
			{
				var viewModel = GetWizardStep(stepType);
				if (viewModel != null)
					history.Add(viewModel);
			}

			return history;
		}

		/// <summary>
		/// Matches the exact runtime type, not subclasses, and takes the first match. A null
		/// stepType matches nothing and is only logged.
		/// </summary>
		private IWizardStepViewModel GetWizardStep(Type stepType)
		{
			var viewModel = (ContentViewModel)NavigationService.NavigationStack.FirstOrDefault(x => x.GetType() == stepType);
			if (viewModel != null)
				return (IWizardStepViewModel)viewModel;
			Logger.Info("Step not in stack: " + (stepType?.Name ?? String.Empty));
			return null;
		}

		internal void RegisterWizardStep<TWizardController>(WizardStepViewModel<TWizardController> wizardStep) where TWizardController : WizardControllerBase
		{
			wizardStep.IsValidChanged += WizardStepOnIsValidChanged;
			EvaluateCanExecuteNext();
		}

		internal void UnregisterWizardStep<TWizardController>(WizardStepViewModel<TWizardController> wizardStep) where TWizardController : WizardControllerBase
		{
			wizardStep.IsValidChanged -= WizardStepOnIsValidChanged;
		}

		private void WizardStepOnIsValidChanged(object sender, EventArgs eventArgs)
		{
			EvaluateCanExecuteNext();
		}

		/// <summary>
		/// The current step's NextCommand is told to re-query, so its Next button picks up the new
		/// CanExecuteNext.
		/// </summary>
		private void EvaluateCanExecuteNext()
		{
            CanExecuteNext = ValidateAllSteps();
			
			var viewModel = GetWizardStep(_currentStep);
			viewModel?.NextCommand?.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Steps not on the stack are ignored, so an empty or fully absent flow counts as valid.
		/// </summary>
		private bool ValidateAllSteps()
		{
			return CurrentFlow
				.Select(stepType => GetWizardStep(stepType))
				.Where(step => step != null)
				.All(step => step.IsValid);
		}
	}
}
