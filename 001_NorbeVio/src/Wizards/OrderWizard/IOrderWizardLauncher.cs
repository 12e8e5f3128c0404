/*
 * Declares two async entry points, one for a new order and one for a new quote, each taking
 * launcher parameters and the owning ContentViewModel.
 */
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;

namespace NorbeVio.Wizards.OrderWizard
{
    public interface IOrderWizardLauncher
    {
        Task RunWizardNewOrderFlow(OrderWizardLauncherParameters parameters, ContentViewModel wizardOwner);
        Task RunWizardNewQuoteFlow(OrderWizardLauncherParameters orderWizardLauncherParameters, ContentViewModel wizardOwner);
    }
}
