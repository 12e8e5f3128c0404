/*
 * Code-behind for a stack layout whose content is defined in compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TimeInputNotification.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeInputNotificationView : Xamarin.Forms.StackLayout
	{
		public TimeInputNotificationView ()
		{
			// Loads the paired XAML's child views into this layout.
			InitializeComponent ();
		}
	}
}
