/*
 * Code-behind for a StackLayout whose children come from its paired XAML, which is compiled into
 * the assembly at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorbeVio.Wizards.EquipmentSite.Site.Steps
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SiteWizardAddStepView : global::Xamarin.Forms.StackLayout
	{
		public SiteWizardAddStepView ()
		{
			// Builds the children from that XAML; skipping this call leaves the layout empty.
			InitializeComponent ();
		}
	}
}
