/*
 * Grid subclass whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessagePopupView : Grid
	{
		public MessagePopupView()
		{
			// Without this call, none of the XAML-declared children are created.
			InitializeComponent();
		}
	}
}
