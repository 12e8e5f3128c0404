/*
 * Code-behind for a StackLayout whose XAML markup is compiled at build time and loaded when the
 * layout is constructed.
 */
#pragma warning disable

namespace NorbeVio.Wizards.EquipmentSite.Site.Steps {
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SiteWizardCustomerStepView : global::Xamarin.Forms.StackLayout {
		
		public SiteWizardCustomerStepView() {
			// Builds the children declared in the XAML; named elements stay null until this call
			// runs.
			this.InitializeComponent();
		}
	}
}
