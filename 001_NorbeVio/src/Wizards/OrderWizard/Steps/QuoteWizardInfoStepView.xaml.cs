/*
 * Code-behind for the quote info step layout; it only loads the XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteWizardInfoStepView : AbsoluteLayout
    {
        public QuoteWizardInfoStepView()
        {
            InitializeComponent();
        }
    }
}
