/*
 * Code-behind for a compiled XAML stack layout; its constructor only loads the XAML-defined
 * elements.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerWizardMainStepView : StackLayout
	{
		public CustomerWizardMainStepView()
		{
      InitializeComponent();
		}
	}
}
