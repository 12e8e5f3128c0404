/*
 * Code-behind for an absolute layout whose content comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SimpleTimers {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimpleTimersStartStopView : AbsoluteLayout {
		public SimpleTimersStartStopView() {
			// Builds the children declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
