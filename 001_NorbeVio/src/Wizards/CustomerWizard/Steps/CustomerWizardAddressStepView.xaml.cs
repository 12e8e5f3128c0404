/*
 * Code-behind for the address step's layout; its constructor only loads the compiled XAML content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Core.Composition;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerWizardAddressStepView : StackLayout
    {
        public CustomerWizardAddressStepView()
        {
            InitializeComponent();
        }
    }
}
