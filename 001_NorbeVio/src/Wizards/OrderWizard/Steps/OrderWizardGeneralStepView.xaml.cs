/*
 * Code-behind for the order wizard's general step view, an AbsoluteLayout compiled from XAML whose
 * constructor only loads its markup.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWizardGeneralStepView : AbsoluteLayout
    {
        public OrderWizardGeneralStepView()
        {
            InitializeComponent();
        }
    }
}
