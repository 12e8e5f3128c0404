/*
 * Code-behind for an AbsoluteLayout view whose content is declared in compiled XAML and built when
 * constructed.
 */
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SignLaterItems
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignLaterListView : AbsoluteLayout
	{
		public SignLaterListView ()
		{
			// Builds the XAML-declared children, so any named elements stay unset until this call
			// runs.
			InitializeComponent();
		}
	}
}
