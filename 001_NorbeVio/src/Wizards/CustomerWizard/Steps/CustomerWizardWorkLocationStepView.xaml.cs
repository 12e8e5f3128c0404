/*
 * Code-behind for the work location wizard step, a StackLayout built from compiled XAML.
 */
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerWizardWorkLocationStepView : StackLayout
    {
        public CustomerWizardWorkLocationStepView()
        {
            InitializeComponent();
        }
    }
}
