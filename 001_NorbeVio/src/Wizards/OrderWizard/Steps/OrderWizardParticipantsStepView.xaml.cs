/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWizardParticipantsStepView
    {
        public OrderWizardParticipantsStepView()
        {
            // Builds the elements declared in this class's XAML.
            InitializeComponent();
        }
    }
}
