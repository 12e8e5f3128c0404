/*
 * Code-behind that loads this view's build-time-compiled XAML markup on construction.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalculateDistanceView
	{
		public CalculateDistanceView()
		{
			InitializeComponent();
		}
	}
}
