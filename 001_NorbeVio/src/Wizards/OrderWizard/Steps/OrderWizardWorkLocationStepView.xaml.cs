/*
 * Code-behind for the order wizard's work location step, an AbsoluteLayout whose XAML is compiled
 * at build time and loaded by InitializeComponent.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Controls.Form;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWizardWorkLocationStepView : AbsoluteLayout
    {
        public OrderWizardWorkLocationStepView()
        {
            InitializeComponent();
        }
    }
}
