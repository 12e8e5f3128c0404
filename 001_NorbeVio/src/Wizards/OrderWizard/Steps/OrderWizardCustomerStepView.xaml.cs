/*
 * Code-behind for an order wizard step view whose XAML markup is compiled at build time.
 */
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWizardCustomerStepView
    {
        public OrderWizardCustomerStepView()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
