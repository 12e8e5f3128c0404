/*
 * Code-behind for an AbsoluteLayout view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HoursAndCostDetailsInfoView : Xamarin.Forms.AbsoluteLayout
	{
		public HoursAndCostDetailsInfoView()
		{
			// Creates the child elements declared in the XAML.
			InitializeComponent();
		}
	}
}
