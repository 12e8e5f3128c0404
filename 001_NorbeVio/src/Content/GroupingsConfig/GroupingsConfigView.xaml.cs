/*
 * Code-behind for an AbsoluteLayout whose content is declared in compiled XAML.
 */
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.GroupingsConfig
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GroupingsConfigView : AbsoluteLayout
	{
		public GroupingsConfigView()
		{
			// Builds the XAML-declared children, which don't exist before this call.
			InitializeComponent ();
		}
	}
}
