/*
 * An AbsoluteLayout view built from compiled XAML; its constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SimpleTimers
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StopOdometerView : AbsoluteLayout
	{
		public StopOdometerView ()
		{
			// Builds the child elements declared in XAML; they don't exist until this runs.
			InitializeComponent ();
		}
	}
}
